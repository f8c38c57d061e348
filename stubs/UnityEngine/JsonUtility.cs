// Stand-in for UnityEngine.JsonUtility, handing on to Newtonsoft.Json
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static T FromJson<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
		}
	}
}
