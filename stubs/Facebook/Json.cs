// Stand-in for the Facebook SDK's JSON reader and writer (Facebook.MiniJSON), handing on to
// System.Text.Json: objects read as Dictionary<string, object>, arrays as List<object>.
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			// Null text throws in this stub, while MiniJSON's Deserialize returns null for it.
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				return Read(document.RootElement);
			}
		}

		public static string Serialize(object value) { return JsonSerializer.Serialize(value); }

		static object Read(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
					{
						dict[p.Name] = Read(p.Value);
					}
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray())
					{
						list.Add(Read(item));
					}
					return list;
				case JsonValueKind.Number:
					long number;
					return e.TryGetInt64(out number) ? (object)number : e.GetDouble();
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.True:
				case JsonValueKind.False:
					return e.GetBoolean();
				default:
					return null;
			}
		}
	}
}
