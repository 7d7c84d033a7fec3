// Stand-in for the Boomlagoon JSON library: JSONObject / JSONArray / JSONValue, with the members the
// game's scripts call. Parsing is handed to System.Text.Json; ToString writes compact JSON text.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public enum JSONValueType { String, Number, Object, Array, Boolean, Null }

    public class JSONValue
    {
        public JSONValueType Type { get; private set; }
        public string Str { get; private set; }
        public double Number { get; private set; }
        public JSONObject Obj { get; private set; }
        public JSONArray Array { get; private set; }
        /// <summary>
        /// The truth value is kept with no public getter, unlike Boomlagoon, whose JSONValue
        /// exposes it as a Boolean property; here only Write reads it.
        /// </summary>
        private readonly bool _boolean;

        /// <summary>
        /// These constructors are internal here, while Boomlagoon's are public, so scripts can
        /// build values only through the two implicit conversions below.
        /// </summary>
        internal JSONValue(JSONValueType type) { Type = type; }
        internal JSONValue(string str) { if (str == null) Type = JSONValueType.Null; else { Type = JSONValueType.String; Str = str; } }
        internal JSONValue(double number) { Type = JSONValueType.Number; Number = number; }
        internal JSONValue(bool boolean) { Type = JSONValueType.Boolean; _boolean = boolean; }
        internal JSONValue(JSONObject obj) { if (obj == null) Type = JSONValueType.Null; else { Type = JSONValueType.Object; Obj = obj; } }
        internal JSONValue(JSONArray array) { if (array == null) Type = JSONValueType.Null; else { Type = JSONValueType.Array; Array = array; } }

        /// <summary>
        /// Only string and JSONObject convert implicitly; Boomlagoon also converts double, bool and
        /// JSONArray, so assigning those to a key compiles only against the library.
        /// </summary>
        public static implicit operator JSONValue(string str) => new JSONValue(str);
        public static implicit operator JSONValue(JSONObject obj) => new JSONValue(obj);

        internal static JSONValue From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return new JSONValue(JSONObject.From(e));
                case JsonValueKind.Array:
                    var a = new JSONArray();
                    foreach (var item in e.EnumerateArray()) a.Add(From(item));
                    return new JSONValue(a);
                case JsonValueKind.String: return new JSONValue(e.GetString());
                case JsonValueKind.Number: return new JSONValue(e.GetDouble());
                case JsonValueKind.True: return new JSONValue(true);
                case JsonValueKind.False: return new JSONValue(false);
                default: return new JSONValue(JSONValueType.Null);
            }
        }

        internal void Write(Utf8JsonWriter w)
        {
            switch (Type)
            {
                case JSONValueType.String: w.WriteStringValue(Str); break;
                case JSONValueType.Number: w.WriteNumberValue(Number); break;
                case JSONValueType.Object: Obj.Write(w); break;
                case JSONValueType.Array: Array.Write(w); break;
                case JSONValueType.Boolean: w.WriteBooleanValue(_boolean); break;
                default: w.WriteNullValue(); break;
            }
        }

        internal static string Text(System.Action<Utf8JsonWriter> write)
        {
            var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                write(w);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        public override string ToString() => Text(Write);
    }

    public class JSONArray : IEnumerable<JSONValue>
    {
        private readonly List<JSONValue> _values = new List<JSONValue>();

        public int Length => _values.Count;
        public JSONValue this[int index] => _values[index];
        public void Add(JSONValue value) => _values.Add(value);

        public IEnumerator<JSONValue> GetEnumerator() => _values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal void Write(Utf8JsonWriter w)
        {
            w.WriteStartArray();
            foreach (var v in _values) (v ?? new JSONValue(JSONValueType.Null)).Write(w);
            w.WriteEndArray();
        }

        public override string ToString() => JSONValue.Text(Write);
    }

    public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>>
    {
        // Keys keep their insertion order; adding an existing key replaces its value.
        private readonly OrderedDictionary<string, JSONValue> _values = new OrderedDictionary<string, JSONValue>();

        public JSONValue this[string key]
        {
            get => _values.TryGetValue(key, out var v) ? v : null;
            set => _values[key] = value;
        }

        public bool ContainsKey(string key) => _values.ContainsKey(key);
        public void Add(string key, JSONValue value) => _values[key] = value;

        public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator() => _values.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>Parses JSON text whose root is an object; null for empty, invalid or non-object text.</summary>
        public static JSONObject Parse(string text)
        {
            if (string.IsNullOrEmpty(text)) return null;
            try
            {
                using (var doc = JsonDocument.Parse(text))
                    return doc.RootElement.ValueKind == JsonValueKind.Object ? From(doc.RootElement) : null;
            }
            catch (JsonException) { return null; }
        }

        internal static JSONObject From(JsonElement e)
        {
            var o = new JSONObject();
            foreach (var p in e.EnumerateObject()) o._values[p.Name] = JSONValue.From(p.Value);
            return o;
        }

        internal void Write(Utf8JsonWriter w)
        {
            w.WriteStartObject();
            foreach (var p in _values)
            {
                w.WritePropertyName(p.Key);
                (p.Value ?? new JSONValue(JSONValueType.Null)).Write(w);
            }
            w.WriteEndObject();
        }

        public override string ToString() => JSONValue.Text(Write);
    }
}
