using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// 深拷贝(二进制序列化, 类型须可序列化)
/// </summary>
public static class ObjectCopierExtensions
{
    public static T DeepClone<T>(this T source)
    {
        if (ReferenceEquals(source, null)) return default(T);
        BinaryFormatter formatter = new BinaryFormatter();
        using (MemoryStream stream = new MemoryStream())
        {
            formatter.Serialize(stream, source);
            stream.Position = 0;
            return (T)formatter.Deserialize(stream);
        }
    }
}
