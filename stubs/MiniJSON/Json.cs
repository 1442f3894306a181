// Stand-in for MiniJSON: parses JSON text to Dictionary<string,object>, List<object>, string, double, long, bool or null.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			int i = 0;
			try { return Parse(json, ref i); }
			catch (System.Exception) { return null; }
		}

		static void Skip(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
		}

		static object Parse(string s, ref int i)
		{
			Skip(s, ref i);
			char c = s[i];
			if (c == '{')
			{
				var d = new Dictionary<string, object>();
				i++; Skip(s, ref i);
				if (s[i] == '}') { i++; return d; }
				while (true)
				{
					Skip(s, ref i);
					string key = ParseString(s, ref i);
					Skip(s, ref i);
					if (s[i++] != ':') throw new System.FormatException();
					d[key] = Parse(s, ref i);
					Skip(s, ref i);
					if (s[i] == ',') { i++; continue; }
					if (s[i++] == '}') return d;
					throw new System.FormatException();
				}
			}
			if (c == '[')
			{
				var l = new List<object>();
				i++; Skip(s, ref i);
				if (s[i] == ']') { i++; return l; }
				while (true)
				{
					l.Add(Parse(s, ref i));
					Skip(s, ref i);
					if (s[i] == ',') { i++; continue; }
					if (s[i++] == ']') return l;
					throw new System.FormatException();
				}
			}
			if (c == '"') return ParseString(s, ref i);
			if (s.Length - i >= 4 && string.CompareOrdinal(s, i, "true", 0, 4) == 0) { i += 4; return true; }
			if (s.Length - i >= 5 && string.CompareOrdinal(s, i, "false", 0, 5) == 0) { i += 5; return false; }
			if (s.Length - i >= 4 && string.CompareOrdinal(s, i, "null", 0, 4) == 0) { i += 4; return null; }
			int start = i;
			while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
			string num = s.Substring(start, i - start);
			// Here 1e5 gives the double 100000, and a lone minus sign makes Deserialize return
			// null. MiniJSON checks only for a point and uses TryParse, so it gives 0 for both.
			if (num.IndexOfAny(new[] { '.', 'e', 'E' }) < 0) return long.Parse(num, CultureInfo.InvariantCulture);
			return double.Parse(num, CultureInfo.InvariantCulture);
		}

		static string ParseString(string s, ref int i)
		{
			if (s[i] != '"') throw new System.FormatException();
			i++;
			var sb = new StringBuilder();
			while (true)
			{
				char c = s[i++];
				if (c == '"') return sb.ToString();
				if (c != '\\') { sb.Append(c); continue; }
				c = s[i++];
				switch (c)
				{
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'u': sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber)); i += 4; break;
					default: sb.Append(c); break;
				}
			}
		}
	}
}
