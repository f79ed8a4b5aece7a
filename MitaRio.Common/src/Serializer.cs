/*
 * Converts objects to and from Base64 text using BinaryFormatter, so a SerializeToString result
 * can be passed back to DeserializeFromString.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace MitaRio.Common
{
    public static class Serializer
    {
        public static T DeserializeFromString<T>(string data)
        {
            var binaryFormatter = new BinaryFormatter();
            // Spaces are turned back into '+', since form or URL decoding can change '+' into a
            // space; a null data throws here.
            var memoryStream = new MemoryStream(Convert.FromBase64String(data.Replace(" ", "+")));

            // Throws InvalidCastException if the stored object is not a T.
            return (T)binaryFormatter.Deserialize(memoryStream);
        }

        public static string SerializeToString(object obj)
        {
            var memoryStream = new MemoryStream();

            var binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(memoryStream, obj);

            memoryStream.Flush();
            memoryStream.Position = 0;

            return Convert.ToBase64String(memoryStream.ToArray());
        }
    }
}
