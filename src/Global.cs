using System.IO;

/// <summary>
/// 全局工具
/// </summary>
public static class Global
{
    /// <summary>
    /// protobuf 反序列化
    /// </summary>
    public static T Deserialize<T>(byte[] bytes)
    {
        using (MemoryStream stream = new MemoryStream(bytes))
        {
            return ProtoBuf.Serializer.Deserialize<T>(stream);
        }
    }
}
