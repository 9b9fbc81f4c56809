// Stand-in for SimpleJSON: JSON.Parse, JSONNode and JSONArray with the members the scripts call,
// read over System.Text.Json. (JSONTextMode and JSONNodeType come from the game's own file.)
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        /// <summary>
        /// Throws on a text that is not JSON.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            using (JsonDocument document = JsonDocument.Parse(aJSON))
            {
                return JSONNode.From(document.RootElement.Clone());
            }
        }
    }

    /// <summary>
    /// A parsed value. A missing key gives an empty node, as SimpleJSON's lazy creator does: its
    /// Value is "", its AsInt 0 and its AsArray null.
    /// </summary>
    public class JSONNode
    {
        private readonly JsonElement element;
        private readonly bool exists;

        internal JSONNode()
        {
        }

        internal JSONNode(JsonElement element)
        {
            this.element = element;
            exists = true;
        }

        internal static JSONNode From(JsonElement element)
        {
            if (element.ValueKind == JsonValueKind.Array)
            {
                return new JSONArray(element);
            }
            return new JSONNode(element);
        }

        public JSONNode this[string aKey]
        {
            get
            {
                JsonElement child;
                if (exists && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out child))
                {
                    return From(child);
                }
                return new JSONNode();
            }
        }

        public string Value
        {
            get
            {
                if (!exists)
                {
                    return "";
                }
                switch (element.ValueKind)
                {
                    case JsonValueKind.String:
                        return element.GetString();
                    case JsonValueKind.Number:
                        return element.GetRawText();
                    case JsonValueKind.True:
                        return "true";
                    case JsonValueKind.False:
                        return "false";
                    case JsonValueKind.Null:
                        return "null";
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// A number, or a string holding one, truncated to int; anything else is 0.
        /// </summary>
        public int AsInt
        {
            get
            {
                double d;
                if (exists && element.ValueKind == JsonValueKind.Number && element.TryGetDouble(out d))
                {
                    return (int)d;
                }
                if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    return (int)d;
                }
                return 0;
            }
        }

        public JSONArray AsArray
        {
            get { return this as JSONArray; }
        }
    }

    public class JSONArray : JSONNode, IEnumerable<JSONNode>
    {
        private readonly List<JSONNode> items = new List<JSONNode>();

        internal JSONArray(JsonElement element) : base(element)
        {
            foreach (JsonElement item in element.EnumerateArray())
            {
                items.Add(From(item));
            }
        }

        public IEnumerator<JSONNode> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
