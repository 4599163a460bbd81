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
        public JsonData this[string key] =>
            mData != null && mData.IsObject && mData.ContainsKey(key) && mData[key] != null ? new JsonData(mData[key]) : null;

        public JsonData this[int index] => new JsonData(mData[index]);

        public int Count => mData.Count;

        // Conversions as the SDK's callers use them; a number or bool read as a string gives its text.
        public static explicit operator string(JsonData d) =>
            d?.mData == null ? null : d.mData.IsString ? (string)d.mData : d.mData.ToJson();

        public static explicit operator int(JsonData d) =>
            d.mData.IsInt ? (int)d.mData : d.mData.IsLong ? (int)(long)d.mData : d.mData.IsDouble ? (int)(double)d.mData : int.Parse((string)d.mData);

        public static explicit operator long(JsonData d) =>
            d.mData.IsLong ? (long)d.mData : d.mData.IsInt ? (int)d.mData : long.Parse((string)d.mData);

        public static explicit operator bool(JsonData d) =>
            d.mData.IsBoolean ? (bool)d.mData : bool.Parse((string)d.mData);

        public override string ToString() => mData?.ToString();
    }
}
