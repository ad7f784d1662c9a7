// 替身：LitJSON 的 JsonMapper（包源中没有 LitJSON），只有本程序调用的两个成员，交给 Newtonsoft.Json 完成。
using Newtonsoft.Json;

namespace LitJson
{
    public static class JsonMapper
    {
        public static T ToObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// Unlike LitJSON, this writes non-ASCII characters unescaped.
        /// </summary>
        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
