using SelbeRix.Utils.SimpleJSON;

namespace SelbeRix.Utils
{
    public static class JsonUtils
    {
        /// <summary>The JSON array in text; null when text is not a JSON array.</summary>
        public static JSONArray GetJsonArray(string text)
        {
            return JSONNode.Parse(text, true) as JSONArray;
        }
    }
}
