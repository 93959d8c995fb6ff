// Stand-in for the SimpleJSON library (namespace SimpleJSON): a JSON node tree parsed and written with System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
    /// <summary>
    /// A JSON value. A missing key answers a <see cref="JSONLazyCreator"/>, which compares equal to null
    /// (so <c>node["x"] != null</c> checks work) and converts to a null string, 0, false and an empty array.
    /// </summary>
    public abstract class JSONNode
    {
        /// <summary>
        /// On any node but a JSONClass a key also answers a detached JSONLazyCreator, and setting a
        /// key does nothing, so node["a"]["b"] = x on a missing "a" is lost; SimpleJSON's lazy
        /// creator instead adds itself to its parent when assigned.
        /// </summary>
        public virtual JSONNode this[string key] { get { return new JSONLazyCreator(); } set { } }
        public virtual string Value { get { return ""; } }

        /// <summary>
        /// Truncates the double, so "2.7" gives 2, where SimpleJSON's int.TryParse fails on it and
        /// gives 0.
        /// </summary>
        public virtual int AsInt { get { return (int)AsDouble; } }
        public virtual float AsFloat { get { return (float)AsDouble; } }
        public virtual double AsDouble { get { return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0; } }
        /// <summary>
        /// Text that is neither true nor false counts as true only when it parses as a non-zero
        /// number ("yes" gives false), where SimpleJSON gives true for any non-empty text.
        /// </summary>
        public virtual bool AsBool { get { return bool.TryParse(Value, out bool b) ? b : AsDouble != 0; } }
        public virtual JSONArray AsArray { get { return this as JSONArray; } }
        public virtual JSONClass AsObject { get { return this as JSONClass; } }

        /// <summary>The node written as compact JSON (a string node gives its quoted form).</summary>
        public abstract override string ToString();

        /// <summary>The node written as JSON, indented when asked.</summary>
        public string SaveToJSON(bool indented)
        {
            using (JsonDocument doc = JsonDocument.Parse(ToString()))
            {
                return JsonSerializer.Serialize(doc.RootElement, new JsonSerializerOptions { WriteIndented = indented, Encoder = JSONData.Encoder });
            }
        }

        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
        public static implicit operator JSONNode(string s) { return s == null ? new JSONNull() : new JSONData(s); }
        public static implicit operator JSONNode(int n) { return new JSONData(n.ToString(CultureInfo.InvariantCulture), JSONData.Kind.Number); }
        public static implicit operator JSONNode(double n) { return new JSONData(n.ToString("R", CultureInfo.InvariantCulture), JSONData.Kind.Number); }
        public static implicit operator JSONNode(bool b) { return new JSONData(b ? "true" : "false", JSONData.Kind.Bool); }

        private static bool IsNullish(object o) { return o is null || o is JSONNull; }

        public static bool operator ==(JSONNode a, object b)
        {
            if (IsNullish(a) || IsNullish(b))
            {
                return IsNullish(a) && IsNullish(b);
            }
            return a.Equals(b);
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj);
        }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    /// <summary>A string, number or boolean.</summary>
    public class JSONData : JSONNode
    {
        public enum Kind { String, Number, Bool }

        internal static readonly JavaScriptEncoder Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
        private readonly string m_Data;
        private readonly Kind m_Kind;

        public JSONData(string value, Kind kind = Kind.String)
        {
            m_Data = value;
            m_Kind = kind;
        }

        public override string Value { get { return m_Data; } }

        public override string ToString()
        {
            // Numbers and booleans are written bare, so a parsed 3 writes back as 3, where
            // SimpleJSON's JSONData quotes every value it writes.
            return m_Kind == Kind.String ? JsonSerializer.Serialize(m_Data, new JsonSerializerOptions { Encoder = Encoder }) : m_Data;
        }
    }

    /// <summary>JSON null.</summary>
    public class JSONNull : JSONNode
    {
        public override string ToString() { return "null"; }
    }

    /// <summary>What a missing key answers: null, but AsArray/AsObject give an empty (detached) node.</summary>
    public class JSONLazyCreator : JSONNull
    {
        public override JSONArray AsArray { get { return new JSONArray(); } }
        public override JSONClass AsObject { get { return new JSONClass(); } }
    }

    public class JSONArray : JSONNode, IEnumerable<JSONNode>
    {
        private readonly List<JSONNode> m_List = new List<JSONNode>();

        public int Count { get { return m_List.Count; } }

        public void Add(JSONNode item) { m_List.Add(item ?? new JSONNull()); }

        public IEnumerator<JSONNode> GetEnumerator() { return m_List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public override string ToString() { return "[" + string.Join(",", m_List.Select(n => n.ToString())) + "]"; }
    }

    /// <summary>A JSON object; keys keep their order.</summary>
    public class JSONClass : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
    {
        private readonly OrderedDictionary<string, JSONNode> m_Dict = new OrderedDictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get { return key != null && m_Dict.TryGetValue(key, out JSONNode node) ? node : new JSONLazyCreator(); }
            set { m_Dict[key] = value ?? new JSONNull(); }
        }

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator() { return m_Dict.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public override string ToString()
        {
            return "{" + string.Join(",", m_Dict.Select(kv => new JSONData(kv.Key).ToString() + ":" + kv.Value.ToString())) + "}";
        }
    }

    public static class JSON
    {
        /// <summary>Parses JSON text into a node tree; throws on malformed text.</summary>
        public static JSONNode Parse(string text)
        {
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (JsonDocument doc = JsonDocument.Parse(text, options))
            {
                return Convert(doc.RootElement);
            }
        }

        private static JSONNode Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var obj = new JSONClass();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        obj[p.Name] = Convert(p.Value);
                    }
                    return obj;
                case JsonValueKind.Array:
                    var arr = new JSONArray();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        arr.Add(Convert(item));
                    }
                    return arr;
                case JsonValueKind.String:
                    return new JSONData(e.GetString());
                case JsonValueKind.Number:
                    return new JSONData(e.GetRawText(), JSONData.Kind.Number);
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return new JSONData(e.GetRawText(), JSONData.Kind.Bool);
                default:
                    return new JSONNull();
            }
        }
    }
}
