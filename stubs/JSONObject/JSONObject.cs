// Replacement for JSONObject (not available): a JSON tree parsed with Newtonsoft.Json and written back as JSON text.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL, BAKED }
	public delegate void FieldNotFound(string name);

	public List<JSONObject> list;
	Type type;
	List<string> keys;
	string str; // string value, or the number's text
	bool b;

	public JSONObject(Type t)
	{
		type = t;
		if (t == Type.OBJECT || t == Type.ARRAY) list = new List<JSONObject>();
		if (t == Type.OBJECT) keys = new List<string>();
	}

	public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false) : this(Type.NULL)
	{
		if (string.IsNullOrWhiteSpace(str)) return;
		JsonTextReader r = new JsonTextReader(new StringReader(str)) { DateParseHandling = DateParseHandling.None };
		try { Read(JToken.ReadFrom(r)); }
		catch (JsonReaderException) { }
	}

	void Read(JToken t)
	{
		switch (t.Type)
		{
			case JTokenType.Object:
				type = Type.OBJECT; list = new List<JSONObject>(); keys = new List<string>();
				foreach (JProperty p in ((JObject)t).Properties())
				{
					JSONObject v = new JSONObject(Type.NULL);
					v.Read(p.Value);
					keys.Add(p.Name);
					list.Add(v);
				}
				break;
			case JTokenType.Array:
				type = Type.ARRAY; list = new List<JSONObject>();
				foreach (JToken e in (JArray)t)
				{
					JSONObject v = new JSONObject(Type.NULL);
					v.Read(e);
					list.Add(v);
				}
				break;
			case JTokenType.String: type = Type.STRING; str = (string)t; break;
			case JTokenType.Integer:
			case JTokenType.Float: type = Type.NUMBER; str = t.ToString(Formatting.None); break;
			case JTokenType.Boolean: type = Type.BOOL; b = (bool)t; break;
			default: type = Type.NULL; break;
		}
	}

	public JSONObject GetField(string name)
	{
		if (type != Type.OBJECT) return null;
		int i = keys.IndexOf(name);
		return i < 0 ? null : list[i];
	}

	public bool GetField(ref int field, string name, FieldNotFound fail = null)
	{
		JSONObject o = GetField(name);
		if (o != null && o.type == Type.NUMBER)
		{
			field = (int)double.Parse(o.str, CultureInfo.InvariantCulture);
			return true;
		}
		if (fail != null) fail(name);
		return false;
	}

	public bool GetField(ref string field, string name, FieldNotFound fail = null)
	{
		JSONObject o = GetField(name);
		if (o != null && o.type == Type.STRING)
		{
			field = o.str;
			return true;
		}
		if (fail != null) fail(name);
		return false;
	}

	public void SetField(string name, JSONObject obj)
	{
		int i = keys.IndexOf(name);
		if (i >= 0) list[i] = obj;
		else { keys.Add(name); list.Add(obj); }
	}

	public JSONObject this[string name] { get { return GetField(name); } }

	public static implicit operator bool(JSONObject o) { return (object)o != null; }

	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		Write(sb);
		return sb.ToString();
	}

	void Write(StringBuilder sb)
	{
		switch (type)
		{
			case Type.STRING: sb.Append(JsonConvert.ToString(str)); break;
			case Type.NUMBER: sb.Append(str); break;
			case Type.BOOL: sb.Append(b ? "true" : "false"); break;
			case Type.OBJECT:
			case Type.ARRAY:
				sb.Append(type == Type.OBJECT ? '{' : '[');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0) sb.Append(',');
					if (type == Type.OBJECT) sb.Append(JsonConvert.ToString(keys[i])).Append(':');
					list[i].Write(sb);
				}
				sb.Append(type == Type.OBJECT ? '}' : ']');
				break;
			default: sb.Append("null"); break;
		}
	}
}
