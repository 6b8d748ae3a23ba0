/*
 * Concrete nodes built by the parser. JSONObject and JSONArray hold children and override the
 * indexers, Keys and Count. JSONValue holds a leaf's text, and JSONNone stands for null and for
 * missing entries. Each ToString writes compact JSON back, with objects in key order.
 */
using System.Collections.Generic;
using System.Text;

namespace SelbeRix.Utils.SimpleJSON
{
    /// <summary>A JSON object: keys in the order read.</summary>
    public class JSONObject : JSONNode
    {
        /// <summary>
        /// keys gives Keys and ToString their order and values gives lookup; Set updates both, so
        /// every name in keys has an entry in values.
        /// </summary>
        private readonly List<string> keys = new List<string>();
        private readonly Dictionary<string, JSONNode> values = new Dictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get
            {
                JSONNode node;
                // A null key gives JSONNone instead of letting the dictionary throw.
                return key != null && values.TryGetValue(key, out node) ? node : new JSONNone();
            }
        }

        public override IEnumerable<string> Keys { get { return keys; } }

        public override int Count { get { return keys.Count; } }

        /// <summary>Adds or replaces a member (a repeated key keeps its first place).</summary>
        internal void Set(string key, JSONNode node)
        {
            // {"a":1,"b":2,"a":3} gives the keys a, b, and a reads 3.
            if (!values.ContainsKey(key)) keys.Add(key);
            values[key] = node;
        }

        public override string ToString()
        {
            var sb = new StringBuilder("{");
            for (int i = 0; i < keys.Count; i++)
            {
                if (i > 0) sb.Append(',');
                // Each child writes itself recursively, so a parsed tree prints back as JSON with
                // no whitespace.
                sb.Append(Quote(keys[i])).Append(':').Append(values[keys[i]].ToString());
            }
            return sb.Append('}').ToString();
        }
    }

    /// <summary>A JSON array.</summary>
    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> items = new List<JSONNode>();

        public override JSONNode this[int index]
        {
            // An index out of range, negative included, gives JSONNone rather than an exception.
            get { return index >= 0 && index < items.Count ? items[index] : new JSONNone(); }
        }

        public override int Count { get { return items.Count; } }

        internal void Add(JSONNode node)
        {
            items.Add(node);
        }

        public override string ToString()
        {
            var sb = new StringBuilder("[");
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                sb.Append(items[i].ToString());
            }
            return sb.Append(']').ToString();
        }
    }

    /// <summary>A string, number or true/false leaf; Value is its text.</summary>
    public class JSONValue : JSONNode
    {
        private readonly string text;
        private readonly bool isString;

        internal JSONValue(string text, bool isString)
        {
            this.text = text;
            this.isString = isString;
        }

        public override string Value { get { return text; } }

        public override string ToString()
        {
            // Strings are quoted again, while numbers and true/false print as their raw text.
            return isString ? Quote(text) : text;
        }
    }

    /// <summary>JSON null, and what a missing key or index reads as: equal to null, yet readable.</summary>
    public class JSONNone : JSONNode
    {
        public override string ToString()
        {
            // A JSON null and a missing entry both print as null.
            return "null";
        }
    }
}
