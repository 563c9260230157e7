/*
 * Converts objects of type T to and from JSON text with Newtonsoft Json.NET. Settings are left at
 * their defaults apart from indentation.
 */
using Newtonsoft.Json;

namespace RaldaNo.TelreVio.Tools
{
    /// <summary>
    /// Helpers for json deserialization
    /// </summary>
    public class MapJSonSerializer<T> where T : class
    {
        //--------------------------------------------------------------------------------------------------------------

        public string Serialize(T obj)
        {
            // Indented output adds line breaks and spaces, so the text is larger but easier to
            // read.
            return JsonConvert.SerializeObject(obj, Formatting.Indented);
        }

        public T Deserialize(string value)
        {
            return JsonConvert.DeserializeObject<T>(value);
        }

        //--------------------------------------------------------------------------------------------------------------
    }
}
