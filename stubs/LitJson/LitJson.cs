// A small replacement for LitJson, written from its callers and handing on to Newtonsoft.Json.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    /// <summary>A parsed JSON value: an object read by key, or a string or number read by a cast.</summary>
    [JsonConverter(typeof(JsonDataConverter))]
    public class JsonData
    {
        readonly JToken token;
        public JsonData(JToken token) { this.token = token; }

        /// <summary>
        /// A missing key gives a JsonData over null here; LitJson throws KeyNotFoundException.
        /// </summary>
        public JsonData this[string key] { get { return new JsonData(token[key]); } }
        public static explicit operator string(JsonData data) { return data.token.Value<string>(); }
        public static explicit operator int(JsonData data) { return data.token.Value<int>(); }
        public override string ToString() { return token.ToString(Formatting.None); }
    }

    class JsonDataConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) { return objectType == typeof(JsonData); }
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) { return new JsonData(JToken.Load(reader)); }
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { writer.WriteRawValue(value.ToString()); }
    }

    public static class JsonMapper
    {
        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj); }
        public static T ToObject<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }
        public static JsonData ToObject(string json) { return new JsonData(JToken.Parse(json)); }
    }
}
