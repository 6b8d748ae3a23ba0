namespace SelbeRix.Word
{
    /// <summary>
    /// Content kind: a word's first letter is its Entrance, every other letter is Normal.
    /// </summary>
    public enum TypeContent
    {
        Normal = 0,
        Entrance = 1
    }
}
