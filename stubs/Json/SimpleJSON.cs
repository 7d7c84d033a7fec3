// Stand-in for the SimpleJSON library: JSON.Parse and a single JSONNode type with the members the
// game's scripts call. Parsing is handed to System.Text.Json; ToString writes compact JSON text.
// A missing key or index gives an empty node (Count 0, Value "", AsInt 0) that joins its parent
// only when something is assigned to it. No type here is named JSONObject, JSONArray or JSONValue,
// so this namespace can be imported next to Boomlagoon.JSON.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        /// <summary>Parses JSON text. Empty or invalid text gives an empty node, like a missing key.</summary>
        public static JSONNode Parse(string text)
        {
            try
            {
                using (var doc = JsonDocument.Parse(text ?? ""))
                    return JSONNode.From(doc.RootElement);
            }
            catch (JsonException) { return JSONNode.From(default); }
        }
    }

    public class JSONNode
    {
        private enum Kind { Missing, Null, String, Number, Bool, Object, Array }

        private Kind _kind;
        private string _value = "";                       // text of a scalar (numbers keep their JSON text)
        private OrderedDictionary<string, JSONNode> _fields;
        private List<JSONNode> _items;
        private JSONNode _parent;                         // only for a missing node: where it attaches
        private string _parentKey;
        private int _parentIndex;

        private JSONNode(Kind kind) { _kind = kind; }

        public JSONNode this[string key]
        {
            get => _kind == Kind.Object && _fields.TryGetValue(key, out var n) ? n
                : new JSONNode(Kind.Missing) { _parent = this, _parentKey = key };
            set { Become(Kind.Object); _fields[key] = value ?? new JSONNode(Kind.Null); }
        }

        public JSONNode this[int index]
        {
            get => _kind == Kind.Array && index >= 0 && index < _items.Count ? _items[index]
                : _kind == Kind.Object && index >= 0 && index < _fields.Count ? _fields.GetAt(index).Value // an object's fields by position
                : new JSONNode(Kind.Missing) { _parent = this, _parentIndex = index };
            set
            {
                Become(Kind.Array);
                value ??= new JSONNode(Kind.Null);
                if (index >= 0 && index < _items.Count) _items[index] = value; else _items.Add(value);
            }
        }

        public int Count => _kind == Kind.Object ? _fields.Count : _kind == Kind.Array ? _items.Count : 0;

        public string Value
        {
            get => _value;
            set => SetScalar(Kind.String, value ?? "");
        }

        private double AsDouble => double.TryParse(_value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;
        public float AsFloat => (float)AsDouble;

        public int AsInt
        {
            get => (int)AsDouble;
            set => SetScalar(Kind.Number, value.ToString(CultureInfo.InvariantCulture));
        }

        public bool AsBool
        {
            get => bool.TryParse(_value, out var b) ? b : AsDouble != 0;
            set => SetScalar(Kind.Bool, value ? "true" : "false");
        }

        public static implicit operator string(JSONNode node) => node?.Value;
        public static implicit operator JSONNode(string value) => value == null ? new JSONNode(Kind.Null) : new JSONNode(Kind.String) { _value = value };

        private void SetScalar(Kind kind, string value)
        {
            Attach();
            _kind = kind; _value = value; _fields = null; _items = null;
        }

        // Turns this node into a container of the given kind (keeping it if it already is one).
        private void Become(Kind kind)
        {
            if (_kind == kind) return;
            Attach();
            _kind = kind; _value = "";
            _fields = kind == Kind.Object ? new OrderedDictionary<string, JSONNode>() : null;
            _items = kind == Kind.Array ? new List<JSONNode>() : null;
        }

        // A missing node joins its parent (which may itself be missing) the first time it is set.
        private void Attach()
        {
            if (_kind != Kind.Missing || _parent == null) return;
            var parent = _parent; _parent = null;
            _kind = Kind.Null;
            if (_parentKey != null) parent[_parentKey] = this; else parent[_parentIndex] = this;
        }

        internal static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var o = new JSONNode(Kind.Object) { _fields = new OrderedDictionary<string, JSONNode>() };
                    foreach (var p in e.EnumerateObject()) o._fields[p.Name] = From(p.Value);
                    return o;
                case JsonValueKind.Array:
                    var a = new JSONNode(Kind.Array) { _items = new List<JSONNode>() };
                    foreach (var item in e.EnumerateArray()) a._items.Add(From(item));
                    return a;
                case JsonValueKind.String: return new JSONNode(Kind.String) { _value = e.GetString() };
                case JsonValueKind.Number: return new JSONNode(Kind.Number) { _value = e.GetRawText() };
                case JsonValueKind.True: return new JSONNode(Kind.Bool) { _value = "true" };
                case JsonValueKind.False: return new JSONNode(Kind.Bool) { _value = "false" };
                case JsonValueKind.Null: return new JSONNode(Kind.Null);
                default: return new JSONNode(Kind.Missing);   // no value (the result of invalid text)
            }
        }

        private void Write(Utf8JsonWriter w)
        {
            switch (_kind)
            {
                case Kind.Object:
                    w.WriteStartObject();
                    foreach (var p in _fields) { w.WritePropertyName(p.Key); p.Value.Write(w); }
                    w.WriteEndObject();
                    break;
                case Kind.Array:
                    w.WriteStartArray();
                    foreach (var n in _items) n.Write(w);
                    w.WriteEndArray();
                    break;
                case Kind.String: w.WriteStringValue(_value); break;
                case Kind.Number: w.WriteRawValue(_value); break;
                case Kind.Bool: w.WriteBooleanValue(_value == "true"); break;
                default: w.WriteNullValue(); break;
            }
        }

        public override string ToString()
        {
            var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Write(w);
            return Encoding.UTF8.GetString(ms.ToArray());
        }
    }
}
