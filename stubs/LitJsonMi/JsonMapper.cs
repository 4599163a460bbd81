// Stand-in for the XiaoMi SDK's copy of LitJson (namespace LitJsonMi): hands on to the LitJson package.
namespace LitJsonMi
{
    public static class JsonMapper
    {
        public static JsonData ToObject(string json) => new JsonData(LitJson.JsonMapper.ToObject(json));
    }

    public class JsonData
    {
        readonly LitJson.JsonData mData;

        internal JsonData(LitJson.JsonData data) { mData = data; }

        /// <summary>The member of that name, or null when the object lacks it.</summary>
        public JsonData this[string key] => mData.ContainsKey(key) ? new JsonData(mData[key]) : null;

        public static explicit operator string(JsonData d) => d == null ? null : (string)d.mData;

        public static explicit operator int(JsonData d) => (int)d.mData;
    }
}
