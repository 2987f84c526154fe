// Stand-in for the Json.Net wrapper: hands on to the Newtonsoft.Json package.
using Newtonsoft.Json;

namespace Json.Net {
    public static class JsonNet {
        public static string Serialize(object obj) => JsonConvert.SerializeObject(obj);
        public static T Deserialize<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }
}
