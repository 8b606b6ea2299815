using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SimpleJSON
{
	/// <summary>
	/// Base of every node: JSONClass (object), JSONArray (array), JSONData (one value) and
	/// JSONLazyCreator (what a lookup of a missing entry returns). The base is an empty node: no
	/// children, an empty value, and writes that do nothing.
	/// </summary>
	public class JSONNode
	{
		public virtual JSONNode this[int aIndex]
		{
			get { return null; }
			set { }
		}

		public virtual JSONNode this[string aKey]
		{
			get { return null; }
			set { }
		}

		/// <summary>
		/// The text of a value node; an object or array has none and reads "".
		/// </summary>
		public virtual string Value
		{
			get { return ""; }
		}

		public virtual int Count
		{
			get { return 0; }
		}

		public virtual void Add(string aKey, JSONNode aItem)
		{
		}

		public virtual JSONNode Remove(string aKey)
		{
			return null;
		}

		public virtual JSONNode Remove(int aIndex)
		{
			return null;
		}

		public virtual JSONNode Remove(JSONNode aNode)
		{
			return null;
		}

		public virtual IEnumerable<JSONNode> Children
		{
			get { yield break; }
		}

		/// <summary>
		/// The value as a 32-bit integer; text that is not an integer (or is missing) reads 0.
		/// </summary>
		public virtual int AsInt
		{
			get
			{
				int result;
				if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
					return result;
				return 0;
			}
		}

		public override string ToString()
		{
			return "";
		}

		public virtual string ToString(string aPrefix)
		{
			return ToString();
		}

		public virtual string ToJSON(int prefix)
		{
			return ToString();
		}

		public virtual void Serialize(BinaryWriter aWriter)
		{
		}

		/// <summary>
		/// A missing node (null or a JSONLazyCreator) reads as a null string.
		/// </summary>
		public static implicit operator string(JSONNode aNode)
		{
			return aNode == null ? null : aNode.Value;
		}

		/// <summary>
		/// A JSONLazyCreator, or a JSON null, compares equal to null, so "node["x"] == null" tells a
		/// missing entry.
		/// </summary>
		public static bool operator ==(JSONNode a, object b)
		{
			if (ReferenceEquals(a, b))
				return true;
			if (ReferenceEquals(a, null))
				return b.Equals(null);
			return a.Equals(b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return ReferenceEquals(this, obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Escapes text for a JSON string: quote, backslash and control characters.
		/// </summary>
		public static string Escape(string aText)
		{
			StringBuilder result = new StringBuilder();
			foreach (char c in aText)
			{
				switch (c)
				{
					case '\\': result.Append("\\\\"); break;
					case '\"': result.Append("\\\""); break;
					case '\n': result.Append("\\n"); break;
					case '\r': result.Append("\\r"); break;
					case '\t': result.Append("\\t"); break;
					case '\b': result.Append("\\b"); break;
					case '\f': result.Append("\\f"); break;
					default:
						if (c < ' ')
							result.Append("\\u").Append(((int)c).ToString("x4"));
						else
							result.Append(c);
						break;
				}
			}
			return result.ToString();
		}

		/// <summary>
		/// Parses JSON text into JSONClass, JSONArray and JSONData nodes. Returns null when the
		/// text is null, empty or not well-formed JSON.
		/// </summary>
		public static JSONNode Parse(string aJSON)
		{
			if (aJSON == null)
				return null;
			int pos = 0;
			try
			{
				JSONNode node = ParseValue(aJSON, ref pos);
				SkipSpace(aJSON, ref pos);
				return pos == aJSON.Length ? node : null;
			}
			catch (FormatException)
			{
				return null;
			}
		}

		private static void SkipSpace(string aJSON, ref int pos)
		{
			while (pos < aJSON.Length && char.IsWhiteSpace(aJSON[pos]))
				pos++;
		}

		private static char Next(string aJSON, ref int pos)
		{
			SkipSpace(aJSON, ref pos);
			if (pos >= aJSON.Length)
				throw new FormatException("Unexpected end of JSON.");
			return aJSON[pos];
		}

		private static JSONNode ParseValue(string aJSON, ref int pos)
		{
			char c = Next(aJSON, ref pos);
			if (c == '{')
			{
				JSONClass obj = new JSONClass();
				pos++;
				if (Next(aJSON, ref pos) == '}')
				{
					pos++;
					return obj;
				}
				while (true)
				{
					if (Next(aJSON, ref pos) != '\"')
						throw new FormatException("Expected a key at " + pos);
					string key = ParseString(aJSON, ref pos);
					if (Next(aJSON, ref pos) != ':')
						throw new FormatException("Expected ':' at " + pos);
					pos++;
					// The indexer, not Add, so an empty key stays "" and a repeated key keeps the
					// last value.
					obj[key] = ParseValue(aJSON, ref pos);
					c = Next(aJSON, ref pos);
					pos++;
					if (c == '}')
						return obj;
					if (c != ',')
						throw new FormatException("Expected ',' or '}' at " + pos);
				}
			}
			if (c == '[')
			{
				JSONArray arr = new JSONArray();
				pos++;
				if (Next(aJSON, ref pos) == ']')
				{
					pos++;
					return arr;
				}
				while (true)
				{
					arr.Add(null, ParseValue(aJSON, ref pos));
					c = Next(aJSON, ref pos);
					pos++;
					if (c == ']')
						return arr;
					if (c != ',')
						throw new FormatException("Expected ',' or ']' at " + pos);
				}
			}
			if (c == '\"')
				return new JSONData(ParseString(aJSON, ref pos), true);

			// A bare literal: true, false, null or a number.
			int start = pos;
			while (pos < aJSON.Length && ",:]} \t\r\n".IndexOf(aJSON[pos]) < 0)
				pos++;
			string token = aJSON.Substring(start, pos - start);
			if (token == "null")
				return new JSONData(null, false);
			double number;
			if (token == "true" || token == "false"
				|| double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				return new JSONData(token, false);
			throw new FormatException("Unexpected '" + token + "' at " + start);
		}

		/// <summary>
		/// Reads a quoted string starting at its opening quote and leaves pos after the closing one.
		/// </summary>
		private static string ParseString(string aJSON, ref int pos)
		{
			StringBuilder result = new StringBuilder();
			pos++;
			while (pos < aJSON.Length)
			{
				char c = aJSON[pos++];
				if (c == '\"')
					return result.ToString();
				if (c != '\\')
				{
					result.Append(c);
					continue;
				}
				if (pos >= aJSON.Length)
					break;
				c = aJSON[pos++];
				switch (c)
				{
					case 'b': result.Append('\b'); break;
					case 'f': result.Append('\f'); break;
					case 'n': result.Append('\n'); break;
					case 'r': result.Append('\r'); break;
					case 't': result.Append('\t'); break;
					case 'u':
						int code;
						if (pos + 4 > aJSON.Length
							|| !int.TryParse(aJSON.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
							throw new FormatException("Bad \\u escape at " + pos);
						result.Append((char)code);
						pos += 4;
						break;
					default:
						// \" \\ \/ stand for the character itself.
						result.Append(c);
						break;
				}
			}
			throw new FormatException("Unterminated string.");
		}
	}
}
