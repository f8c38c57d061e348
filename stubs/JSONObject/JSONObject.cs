// Stand-in for the JSONObject asset script (building JSON and printing it), over Newtonsoft.Json.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
	public enum Type { OBJECT, ARRAY }

	JContainer container;

	public JSONObject(JSONObject.Type t)
	{
		if (t == Type.ARRAY)
			container = new JArray();
		else
			container = new JObject();
	}

	public void Add(JSONObject obj)
	{
		((JArray)container).Add(obj.container);
	}

	public void AddField(string name, JSONObject obj)
	{
		((JObject)container)[name] = obj.container;
	}

	public void AddField(string name, string val)
	{
		((JObject)container)[name] = val;
	}

	public void AddField(string name, float val)
	{
		((JObject)container)[name] = val;
	}

	public void AddField(string name, int val)
	{
		((JObject)container)[name] = val;
	}

	public string Print(bool pretty = false)
	{
		return container.ToString(pretty ? Formatting.Indented : Formatting.None);
	}
}
