/*
 * Round-trips objects through JSON text with DataContractJsonSerializer. Serialize writes the
 * object as its static type T into a memory buffer and decodes the bytes as UTF-8, and
 * CreateInstance encodes the string as UTF-8 and reads a T back.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace EasyStamper
{
    /// <summary>
    /// DataContract オブジェクトと JSON 文字列の相互変換
    /// </summary>
    static class JsonExtensions
    {
        internal static string Serialize<T>(this T obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new DataContractJsonSerializer(typeof(T)).WriteObject(stream, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        internal static T CreateInstance<T>(this string json)
        {
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
            }
        }
    }
}
