/*
 * Parses JSON text into a tree of JSONNode subclasses and quotes strings for output. Parse runs
 * the nested Parser, whose ReadValue looks at the first non-space character and hands off to the
 * object, array, string, literal or number reader. All readers move one shared Pos cursor and
 * throw FormatException on bad input, which Parse turns into a null result. The base class gives
 * the empty answers (JSONNone from indexers, no keys, Count 0, Value "") that containers and
 * leaves override, and == treats a null reference and a JSONNone alike.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace SelbeRix.Utils.SimpleJSON
{
    /// <summary>
    /// A parsed JSON value. Reading a missing key or index gives a JSONNone, which compares equal to
    /// null but can still be read (Value "", AsInt 0) and indexed further, so chained reads never throw.
    /// </summary>
    public abstract class JSONNode
    {
        /// <summary>
        /// Each base indexer returns a new JSONNone, so indexing a leaf or a missing entry gives
        /// another JSONNone and a["a"]["b"][0] runs without throwing.
        /// </summary>
        public virtual JSONNode this[string key] { get { return new JSONNone(); } }

        public virtual JSONNode this[int index] { get { return new JSONNone(); } }

        public virtual IEnumerable<string> Keys { get { return new string[0]; } }

        public virtual int Count { get { return 0; } }

        /// <summary>The text of a string or number leaf; "" for anything else.</summary>
        public virtual string Value { get { return ""; } }

        /// <summary>A number or numeric string as int (fractions cut off); 0 otherwise.</summary>
        public int AsInt
        {
            get
            {
                double d;
                // Value is parsed as an invariant-culture double and then cast, which cuts toward
                // zero: "3.9" gives 3, "-2.5" gives -2, and "true" or "" gives 0.
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
            }
        }

        public static bool operator ==(JSONNode a, object b)
        {
            // On each side a null reference or a JSONNone counts as none; two nones are equal, and
            // otherwise only the same instance is. A missing key therefore == null, while two
            // separate JSONValues with the same text are not equal.
            bool aNone = ReferenceEquals(a, null) || a is JSONNone;
            bool bNone = b == null || b is JSONNone;
            return aNone && bNone || ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // Equals uses the == rule above: both sides none, or the same instance.
            return this == obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Parses JSON text; returns null when it is empty or not valid JSON. Unless silent, the
        /// failure is logged.
        /// </summary>
        public static JSONNode Parse(string text, bool silent)
        {
            try
            {
                // Null text is read as "", which ReadValue rejects with "no value", so Parse
                // returns null for it.
                var parser = new Parser(text ?? "");
                JSONNode node = parser.ReadValue();
                // Only whitespace may follow the first value: "1 2" or "{}x" throws here, and
                // Parse then returns null.
                parser.SkipSpace();
                if (!parser.AtEnd)
                    throw new FormatException("extra text at " + parser.Pos);
                return node;
            }
            catch (FormatException e)
            {
                // silent only stops the warning; the result is null either way.
                if (!silent)
                    Debug.LogWarning("[json] parse failed: " + e.Message);
                return null;
            }
        }

        /// <summary>The string as a quoted JSON string literal.</summary>
        internal static string Quote(string s)
        {
            var sb = new StringBuilder("\"");
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            return sb.Append('"').ToString();
        }

        /// <summary>Recursive-descent reader over the text; throws FormatException on bad input.</summary>
        private class Parser
        {
            private readonly string s;
            /// <summary>
            /// Each reader starts at its opening character and leaves Pos just past what it
            /// consumed; Parse reads Pos to find trailing text and to report positions.
            /// </summary>
            public int Pos;

            public Parser(string text) { s = text; }

            public bool AtEnd { get { return Pos >= s.Length; } }

            public void SkipSpace()
            {
                while (!AtEnd && char.IsWhiteSpace(s[Pos])) Pos++;
            }

            private char Next()
            {
                // Truncated input such as "[1," or an unclosed string fails here.
                if (AtEnd) throw new FormatException("unexpected end");
                return s[Pos++];
            }

            private void Expect(char c)
            {
                SkipSpace();
                // Whitespace is skipped first, so "key" : value is accepted.
                if (Next() != c) throw new FormatException("expected '" + c + "' at " + (Pos - 1));
            }

            public JSONNode ReadValue()
            {
                SkipSpace();
                if (AtEnd) throw new FormatException("no value");
                // The first character is only looked at, not consumed; each reader steps past it
                // itself.
                char c = s[Pos];
                if (c == '{') return ReadObject();
                if (c == '[') return ReadArray();
                if (c == '"') return new JSONValue(ReadString(), true);
                // Word matches the literal without checking what follows, so "truex" reads true
                // and then fails at top level as extra text. true and false become non-string
                // JSONValues, and null becomes a JSONNone.
                if (Word("true")) return new JSONValue("true", false);
                if (Word("false")) return new JSONValue("false", false);
                if (Word("null")) return new JSONNone();
                return ReadNumber();
            }

            private bool Word(string w)
            {
                // Pos moves only on a match; "tru" at the end of the text does not match, falls
                // through to ReadNumber and fails there.
                if (string.CompareOrdinal(s, Pos, w, 0, w.Length) != 0) return false;
                Pos += w.Length;
                return true;
            }

            private JSONObject ReadObject()
            {
                var obj = new JSONObject();
                // Steps past the '{' that ReadValue saw.
                Pos++;
                SkipSpace();
                // {} (with any whitespace inside) returns at once; otherwise a key must come next,
                // so a trailing comma as in {"a":1,} fails with "expected key".
                if (!AtEnd && s[Pos] == '}') { Pos++; return obj; }
                while (true)
                {
                    SkipSpace();
                    if (AtEnd || s[Pos] != '"') throw new FormatException("expected key at " + Pos);
                    string key = ReadString();
                    Expect(':');
                    // A repeated key keeps its first place, and its last value wins.
                    obj.Set(key, ReadValue());
                    SkipSpace();
                    char c = Next();
                    if (c == '}') return obj;
                    if (c != ',') throw new FormatException("expected ',' or '}' at " + (Pos - 1));
                }
            }

            private JSONArray ReadArray()
            {
                var arr = new JSONArray();
                Pos++;
                SkipSpace();
                // [] returns at once; in [1,] the value read after the comma finds ']', which
                // ReadNumber rejects as "bad value".
                if (!AtEnd && s[Pos] == ']') { Pos++; return arr; }
                while (true)
                {
                    arr.Add(ReadValue());
                    SkipSpace();
                    char c = Next();
                    if (c == ']') return arr;
                    if (c != ',') throw new FormatException("expected ',' or ']' at " + (Pos - 1));
                }
            }

            private string ReadString()
            {
                var sb = new StringBuilder();
                // Steps past the opening quote.
                Pos++;
                while (true)
                {
                    char c = Next();
                    if (c == '"') return sb.ToString();
                    // Unescaped characters, newlines and control characters included, are taken as
                    // they are.
                    if (c != '\\') { sb.Append(c); continue; }
                    c = Next();
                    switch (c)
                    {
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'u':
                            if (Pos + 4 > s.Length) throw new FormatException("bad \\u escape");
                            int code;
                            if (!int.TryParse(s.Substring(Pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                                throw new FormatException("bad \\u escape at " + Pos);
                            sb.Append((char)code);
                            Pos += 4;
                            break;
                        // Any other escaped character is kept as itself, so \q reads as q.
                        default: sb.Append(c); break; // \" \\ \/
                    }
                }
            }

            private JSONValue ReadNumber()
            {
                int start = Pos;
                while (!AtEnd && "+-0123456789.eE".IndexOf(s[Pos]) >= 0) Pos++;
                string text = s.Substring(start, Pos - start);
                double d;
                if (text.Length == 0 || !double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    throw new FormatException("bad value at " + start);
                // The number keeps its source text rather than the parsed double, so Value and
                // ToString give back exactly what was read.
                return new JSONValue(text, false);
            }
        }
    }
}
