// Stand-in for the JsonFx library's reader and writer, handing on to System.Text.Json: objects read as
// IDictionary, arrays as IList, whole numbers as int, true/false as bool.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonReader
	{
		public static object Deserialize(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				case JsonValueKind.Number:
					int i;
					return e.TryGetInt32(out i) ? (object)i : e.GetDouble();
				default: return null;
			}
		}
	}

	public class JsonWriter
	{
		public static string Serialize(object value) { return JsonSerializer.Serialize(value, value.GetType()); }
	}
}
