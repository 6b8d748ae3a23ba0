namespace SelbeRix.Common
{
    /// <summary>Parameter names of an analytics event.</summary>
    public enum ParamKey
    {
        param_1,
        param_2,
        param_3,
        param_4,
        param_5,
        param_6,
        param_7,
        param_8,
        val_1,
        val_2,
        SUCCESS,
        LEVEL,
    }
}
