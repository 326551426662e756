// Stand-in for JsonFx's JsonWriter: hands on to System.Text.Json, reading and writing public fields and
// properties, enums by name, untyped values as plain objects, as JsonFx does.
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace JsonFx.Json
{
	public class JsonWriter
	{
		internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions
		{
			IncludeFields = true,
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
			NumberHandling = JsonNumberHandling.AllowReadingFromString,
			Converters = { new JsonStringEnumConverter(), new PlainObjectConverter() }
		};

		public static string Serialize(object value)
		{
			return JsonSerializer.Serialize(value, value == null ? typeof(object) : value.GetType(), Options);
		}

		/// <summary>Untyped values read as JsonFx gives them: string, int/long/double, bool, null,
		/// Dictionary&lt;string, object&gt; and object[].</summary>
		class PlainObjectConverter : JsonConverter<object>
		{
			public override object Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
			{
				switch (reader.TokenType)
				{
					case JsonTokenType.String: return reader.GetString();
					case JsonTokenType.True: return true;
					case JsonTokenType.False: return false;
					case JsonTokenType.Null: return null;
					case JsonTokenType.Number:
						if (reader.TryGetInt32(out int i)) return i;
						if (reader.TryGetInt64(out long l)) return l;
						return reader.GetDouble();
					case JsonTokenType.StartArray:
						var list = new List<object>();
						while (reader.Read() && reader.TokenType != JsonTokenType.EndArray) list.Add(Read(ref reader, typeToConvert, options));
						return list.ToArray();
					default:
						var dic = new Dictionary<string, object>();
						while (reader.Read() && reader.TokenType == JsonTokenType.PropertyName)
						{
							string key = reader.GetString();
							reader.Read();
							dic[key] = Read(ref reader, typeToConvert, options);
						}
						return dic;
				}
			}

			public override void Write(Utf8JsonWriter writer, object value, JsonSerializerOptions options)
			{
				JsonSerializer.Serialize(writer, value, value == null ? typeof(object) : value.GetType(), options);
			}
		}
	}
}
