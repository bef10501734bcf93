/*
 * Wraps a System.Text.Json JsonNode, where a null node is JSON null. The field members go through
 * Fields, a cast to JsonObject, so they throw InvalidCastException on arrays or values and
 * NullReferenceException on null. Numbers are read by writing the node out as JSON text and
 * parsing that as a double.
 */
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace DraneTro.Serialization.Json {
    /// <summary>
    /// A JSON value of any kind. Numbers convert to int and float whichever way they were
    /// stored; an int conversion truncates.
    /// </summary>
    public class JSONObject {
        public enum Type { NULL, OBJECT, ARRAY, STRING, NUMBER, BOOL }

        JSONObject(JsonNode node) {
            m_node = node;
        }

        public static JSONObject Parse(string json) {
            try {
                return new JSONObject(JsonNode.Parse(json));
            } catch(JsonException) {
                // Malformed JSON gives a NULL object rather than an exception, and so does the
                // text null.
                return new JSONObject(null);
            }
        }

        public static JSONObject CreateObject() => new JSONObject(new JsonObject());

        public Type type => m_node switch {
            null => Type.NULL,
            JsonObject => Type.OBJECT,
            JsonArray => Type.ARRAY,
            _ => m_node.GetValueKind() switch { JsonValueKind.String => Type.STRING, JsonValueKind.Number => Type.NUMBER, _ => Type.BOOL }
        };

        /// <summary>
        /// A missing key gives a NULL object, the same as a field that holds null.
        /// </summary>
        public JSONObject this[string key] => new JSONObject(Fields[key]);

        public bool HasField(string key) => Fields.ContainsKey(key);

        /// <summary>
        /// Stores the value's own node, so a node that already sits inside another object makes
        /// JsonObject throw InvalidOperationException.
        /// </summary>
        public void SetField(string key, JSONObject value) => Fields[key] = value.m_node;

        public void RemoveField(string key) => Fields.Remove(key);

        public void Clear() => Fields.Clear();

        public string Stringify() => m_node?.ToJsonString() ?? "null";

        public static implicit operator JSONObject(int value) => new JSONObject(JsonValue.Create(value));

        public static implicit operator JSONObject(float value) => new JSONObject(JsonValue.Create(value));

        public static implicit operator JSONObject(string value) => new JSONObject(JsonValue.Create(value));

        /// <summary>
        /// Truncates toward zero, so 2.9 gives 2; a string or bool node is not a number and throws.
        /// </summary>
        public static explicit operator int(JSONObject value) => (int)value.Number;

        public static explicit operator float(JSONObject value) => (float)value.Number;

        public static explicit operator string(JSONObject value) => value.m_node?.GetValue<string>();

        double Number => double.Parse(m_node.ToJsonString(), CultureInfo.InvariantCulture);

        JsonObject Fields => (JsonObject)m_node;

        readonly JsonNode m_node;
    }
}
