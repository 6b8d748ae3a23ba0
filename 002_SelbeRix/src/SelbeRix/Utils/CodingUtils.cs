using System;
using System.Text;

namespace SelbeRix.Utils
{
    public static class CodingUtils
    {
        /// <summary>Keeps only the hex digits of s ("" for null).</summary>
        public static string ReplaceNoneHex(string s)
        {
            var sb = new StringBuilder();
            if (s != null)
                foreach (char c in s)
                    if (Uri.IsHexDigit(c))
                        sb.Append(c);
            return sb.ToString();
        }

        /// <summary>True for null, "" or a string of '0' only.</summary>
        public static bool IsStringNullEmptyOrAllZero(string s)
        {
            return string.IsNullOrEmpty(s) || s.Trim('0').Length == 0;
        }

        /// <summary>A new random id: 32 hex digits.</summary>
        public static string GenerateRandomId()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
