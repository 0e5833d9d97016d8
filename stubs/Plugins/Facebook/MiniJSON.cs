// Stands in for Facebook.MiniJSON (the JSON reader shipped with the Facebook SDK). Parsing is handed
// on to LitJson; the result is turned into Dictionary<string, object> / List<object> / string /
// long / double / bool / null, as the game's FBUtil expects.
using System.Collections.Generic;
using LitJson;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		/// <summary>The parsed value, or null when the text is not JSON.</summary>
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try { return Convert(JsonMapper.ToObject(json)); }
			catch (JsonException) { return null; }
		}

		static object Convert(JsonData d)
		{
			if (d == null) return null;
			if (d.IsObject)
			{
				Dictionary<string, object> o = new Dictionary<string, object>();
				foreach (string key in d.Keys) o[key] = Convert(d[key]);
				return o;
			}
			if (d.IsArray)
			{
				List<object> list = new List<object>();
				for (int i = 0; i < d.Count; i++) list.Add(Convert(d[i]));
				return list;
			}
			if (d.IsString) return (string)d;
			if (d.IsBoolean) return (bool)d;
			if (d.IsInt) return (long)(int)d;
			if (d.IsLong) return (long)d;
			if (d.IsDouble) return (double)d;
			return null;
		}
	}
}
