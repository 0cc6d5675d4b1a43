/*
 * Deserializes a JSON object to T, and treats an array token, such as an empty [] sent in place of
 * an object, as default(T).
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MideNex.Shared.Converters
{
    public class JsonObjectOrEmptyArrayConverter<T> : JsonConverter<T>
    {
        public override T ReadJson(JsonReader reader, Type objectType, T existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            var token = JToken.Load(reader);

            // Any array gives default(T), not only an empty one, so this is null for a reference
            // type.
            if (token.Type == JTokenType.Array)
            {
                return default(T);
            }
            else
            {
                return token.ToObject<T>();
            }
        }

        public override void WriteJson(JsonWriter writer, T value, JsonSerializer serializer)
        {
            throw new NotImplementedException("This converter can only be used for deserializing JSON");
        }
    }
}
