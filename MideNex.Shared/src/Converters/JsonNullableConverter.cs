/*
 * Reads a nullable T from a JSON object shaped like {"is_set": ..., "value": ...}, returning null
 * when the token is not an object, is empty, is unset or holds a value that does not convert.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MideNex.Shared.Converters
{
    public class JsonNullableConverter<T> : JsonConverter<T> {

		public override T ReadJson(JsonReader reader, Type objectType, T existingValue, bool hasExistingValue, JsonSerializer serializer)
		{
			// Only Nullable<T> types are accepted, because default(T) must mean "no value" here.
			if (Nullable.GetUnderlyingType(typeof(T)) == null)
			{
				throw new Exception("This converter can only be used on nullable types");
			}

			JObject item;

			try
			{
				item = JObject.Load(reader);
			}
			catch
			{
				return default(T);
			}

			if (item == null || item.Count == 0)
			{
				return default(T);
			}

			if (item["is_set"] == null || !item["is_set"].Value<bool>())
			{
				return default(T);
			}

			if (item["value"] == null)
			{
				// A set flag with no value reads as 0, so {"is_set": true} yields 0 for an int?
				// target.
				item["value"] = 0;
			}

			try
			{
				return item["value"].Value<T>();
			}
			catch
			{
				return default(T);
			}
		}

		public override void WriteJson(JsonWriter writer, T value, JsonSerializer serializer)
		{
			throw new NotImplementedException();
		}
	}
}
