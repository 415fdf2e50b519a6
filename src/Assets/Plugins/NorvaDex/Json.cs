using Newtonsoft.Json;

namespace NorvaDex.Json
{
    // 带类型信息的JSON, 读回时还原为原来的类型
    public sealed class JSON
    {
        private static readonly JSON instance = new JSON();
        private readonly JsonSerializerSettings settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Objects };

        public static JSON Instance
        {
            get { return instance; }
        }

        public string ToJSON(object obj)
        {
            return JsonConvert.SerializeObject(obj, settings);
        }

        public object ToObject(string json)
        {
            return JsonConvert.DeserializeObject(json, settings);
        }
    }
}
