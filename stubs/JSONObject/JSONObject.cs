// Stand-in for JSONObject (JSON library): a small JSON model that parses, builds and prints compact JSON.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public List<JSONObject> list = new List<JSONObject>();
	public List<string> keys = new List<string>();
	public string str;
	public float n;
	public bool b;

	public JSONObject() { }

	public JSONObject(Type t)
	{
		type = t;
	}

	public JSONObject(string json)
	{
		if (string.IsNullOrEmpty(json))
			return;
		try
		{
			int pos = 0;
			JSONObject parsed = Parse(json, ref pos);
			SkipSpace(json, ref pos);
			if (pos != json.Length)
				return;
			type = parsed.type;
			list = parsed.list;
			keys = parsed.keys;
			str = parsed.str;
			n = parsed.n;
			b = parsed.b;
		}
		catch (System.SystemException) { }
	}

	static JSONObject Value(Type t, string s, float f, bool v)
	{
		JSONObject o = new JSONObject(t);
		o.str = s;
		o.n = f;
		o.b = v;
		return o;
	}

	public void Add(JSONObject obj)
	{
		if (type == Type.NULL)
			type = Type.ARRAY;
		list.Add(obj ?? new JSONObject());
	}

	public void AddField(string name, JSONObject obj)
	{
		if (type == Type.NULL)
			type = Type.OBJECT;
		keys.Add(name);
		list.Add(obj ?? new JSONObject());
	}

	public void AddField(string name, string val)
	{
		AddField(name, val == null ? new JSONObject() : Value(Type.STRING, val, 0, false));
	}

	public void AddField(string name, float val)
	{
		AddField(name, Value(Type.NUMBER, null, val, false));
	}

	public void AddField(string name, int val)
	{
		AddField(name, Value(Type.NUMBER, null, val, false));
	}

	public void AddField(string name, bool val)
	{
		AddField(name, Value(Type.BOOL, null, 0, val));
	}

	public JSONObject GetField(string name)
	{
		return GetField(name, null);
	}

	public JSONObject GetField(string name, JSONObject fallback)
	{
		if (type == Type.OBJECT)
		{
			int i = keys.IndexOf(name);
			if (i >= 0)
				return list[i];
		}
		return fallback;
	}

	public bool HasField(string name)
	{
		return type == Type.OBJECT && keys.Contains(name);
	}

	public string print()
	{
		StringBuilder sb = new StringBuilder();
		Print(sb);
		return sb.ToString();
	}

	void Print(StringBuilder sb)
	{
		switch (type)
		{
			case Type.STRING: Quote(sb, str ?? string.Empty); break;
			case Type.NUMBER: sb.Append(n.ToString("R", CultureInfo.InvariantCulture)); break;
			case Type.BOOL: sb.Append(b ? "true" : "false"); break;
			case Type.OBJECT:
				sb.Append('{');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0) sb.Append(',');
					Quote(sb, keys[i]);
					sb.Append(':');
					list[i].Print(sb);
				}
				sb.Append('}');
				break;
			case Type.ARRAY:
				sb.Append('[');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0) sb.Append(',');
					list[i].Print(sb);
				}
				sb.Append(']');
				break;
			default: sb.Append("null"); break;
		}
	}

	static void Quote(StringBuilder sb, string s)
	{
		sb.Append('"');
		foreach (char c in s)
		{
			switch (c)
			{
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				default:
					if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
					else sb.Append(c);
					break;
			}
		}
		sb.Append('"');
	}

	static void SkipSpace(string s, ref int pos)
	{
		while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
	}

	static JSONObject Parse(string s, ref int pos)
	{
		SkipSpace(s, ref pos);
		char c = s[pos];
		if (c == '{')
		{
			JSONObject o = new JSONObject(Type.OBJECT);
			pos++;
			SkipSpace(s, ref pos);
			if (s[pos] == '}') { pos++; return o; }
			while (true)
			{
				SkipSpace(s, ref pos);
				if (s[pos] != '"') throw new System.FormatException();
				string key = ParseString(s, ref pos);
				SkipSpace(s, ref pos);
				if (s[pos++] != ':') throw new System.FormatException();
				o.keys.Add(key);
				o.list.Add(Parse(s, ref pos));
				SkipSpace(s, ref pos);
				c = s[pos++];
				if (c == '}') return o;
				if (c != ',') throw new System.FormatException();
			}
		}
		if (c == '[')
		{
			JSONObject a = new JSONObject(Type.ARRAY);
			pos++;
			SkipSpace(s, ref pos);
			if (s[pos] == ']') { pos++; return a; }
			while (true)
			{
				a.list.Add(Parse(s, ref pos));
				SkipSpace(s, ref pos);
				c = s[pos++];
				if (c == ']') return a;
				if (c != ',') throw new System.FormatException();
			}
		}
		if (c == '"')
			return Value(Type.STRING, ParseString(s, ref pos), 0, false);
		if (Word(s, ref pos, "true")) return Value(Type.BOOL, null, 0, true);
		if (Word(s, ref pos, "false")) return Value(Type.BOOL, null, 0, false);
		if (Word(s, ref pos, "null")) return new JSONObject();
		int start = pos;
		while (pos < s.Length && "+-0123456789.eE".IndexOf(s[pos]) >= 0) pos++;
		float f = float.Parse(s.Substring(start, pos - start), NumberStyles.Float, CultureInfo.InvariantCulture);
		return Value(Type.NUMBER, null, f, false);
	}

	static bool Word(string s, ref int pos, string word)
	{
		if (string.CompareOrdinal(s, pos, word, 0, word.Length) != 0)
			return false;
		pos += word.Length;
		return true;
	}

	static string ParseString(string s, ref int pos)
	{
		StringBuilder sb = new StringBuilder();
		pos++;
		while (true)
		{
			char c = s[pos++];
			if (c == '"') return sb.ToString();
			if (c != '\\') { sb.Append(c); continue; }
			c = s[pos++];
			switch (c)
			{
				case 'n': sb.Append('\n'); break;
				case 'r': sb.Append('\r'); break;
				case 't': sb.Append('\t'); break;
				case 'b': sb.Append('\b'); break;
				case 'f': sb.Append('\f'); break;
				case 'u':
					sb.Append((char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
					pos += 4;
					break;
				default: sb.Append(c); break;
			}
		}
	}
}
