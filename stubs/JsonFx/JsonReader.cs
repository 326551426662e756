// Stand-in for JsonFx's JsonReader: hands on to System.Text.Json with JsonFx's rules (JsonWriter.Options).
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonReader
	{
		public static T Deserialize<T>(string value)
		{
			return JsonSerializer.Deserialize<T>(value, JsonWriter.Options);
		}
	}
}
