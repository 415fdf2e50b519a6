/*
 * Turns objects into JSON that carries each object's type name, and turns such JSON back into
 * objects of those types. One shared settings object serves both directions. When reading, the
 * binder accepts only [Serializable] types from this same assembly.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace NorvaDex.Json
{
    // 带类型信息的JSON, 读回时还原为原来的类型 (只还原本程序集中标记为 [Serializable] 的类型)
    public sealed class JSON
    {
        private static readonly JSON instance = new JSON();
        /// <summary>
        /// TypeNameHandling.Objects writes a $type entry on each JSON object, and ToObject uses
        /// that entry to rebuild the original classes.
        /// </summary>
        private readonly JsonSerializerSettings settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Objects, SerializationBinder = new GameTypesBinder() };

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

        private sealed class GameTypesBinder : DefaultSerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Only reading calls BindToType, so these checks guard ToObject and not ToJSON. A
                // type from any other assembly is refused before it is even looked up.
                if (assemblyName != typeof(JSON).Assembly.GetName().Name)
                    throw new JsonSerializationException("Type not allowed: " + typeName + ", " + assemblyName);
                Type type = base.BindToType(assemblyName, typeName);
                if (!type.IsSerializable)
                    throw new JsonSerializationException("Type not allowed: " + typeName);
                return type;
            }
        }
    }
}
