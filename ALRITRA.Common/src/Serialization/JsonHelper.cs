using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ALRITRA.Common.Serialization
{
    /// <summary>
    /// JSON 读写（Newtonsoft.Json）
    /// </summary>
    public class JsonHelper
    {
        /// <summary>
        /// Parses the text into a JToken: a JObject, a JArray or a JValue.
        /// </summary>
        public static object DeserializeObject(string json)
        {
            return JsonConvert.DeserializeObject(json);
        }

        public static object DeserializeObject(string json, Type type)
        {
            return JsonConvert.DeserializeObject(json, type);
        }

        public static string SerializeObject(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static bool ContainsKey(JObject obj, string key)
        {
            return obj != null && obj[key] != null;
        }

        public static string GetString(JObject obj, string key, string defaultValue)
        {
            return ContainsKey(obj, key) ? obj[key].ToString() : defaultValue;
        }

        public static decimal GetDecimal(JObject obj, string key, decimal defaultValue)
        {
            decimal value;
            if (ContainsKey(obj, key) && decimal.TryParse(Convert.ToString(obj[key], System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Number,
                System.Globalization.CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return defaultValue;
        }
    }
}
