// Stand-in for SimpleJSON (JSON.Parse, JSONNode), over Newtonsoft.Json's JToken.
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			JsonTextReader reader = new JsonTextReader(new StringReader(aJSON));
			reader.DateParseHandling = DateParseHandling.None;
			return new JSONNode(JToken.Load(reader));
		}
	}

	public class JSONNode
	{
		JToken token;

		public JSONNode(JToken token)
		{
			this.token = token;
		}

		public JSONNode this[string aKey]
		{
			get
			{
				JObject obj = token as JObject;
				return new JSONNode(obj == null ? null : obj[aKey]);
			}
		}

		public JSONNode this[int aIndex]
		{
			get
			{
				JArray array = token as JArray;
				if (array != null)
					return new JSONNode(aIndex >= 0 && aIndex < array.Count ? array[aIndex] : null);
				JObject obj = token as JObject;
				if (obj != null && aIndex >= 0 && aIndex < obj.Count)
					return new JSONNode(obj.Properties().ElementAt(aIndex).Value);
				return new JSONNode(null);
			}
		}

		public int Count
		{
			get
			{
				if (token is JArray || token is JObject)
					return ((JContainer)token).Count;
				return 0;
			}
		}

		public string Value
		{
			get
			{
				if (token == null || token is JContainer)
					return "";
				if (token.Type == JTokenType.String)
					return (string)token;
				return token.ToString(Formatting.None);
			}
		}

		public int AsInt
		{
			get { return (int)AsDouble; }
		}

		public float AsFloat
		{
			get { return (float)AsDouble; }
		}

		double AsDouble
		{
			get
			{
				double v;
				if (double.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v))
					return v;
				return 0;
			}
		}

		public override string ToString()
		{
			if (token == null)
				return "";
			return token.ToString(Formatting.None);
		}

		public static implicit operator string(JSONNode d)
		{
			if (d == null || d.token == null || d.token.Type == JTokenType.Null)
				return null;
			return d.Value;
		}
	}
}
