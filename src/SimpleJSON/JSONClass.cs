/*
 * Represents a JSON object as a Dictionary from key to child node. A read through the string
 * indexer returns the stored child, or a JSONLazyCreator built from this object and the key when
 * the key is missing. A write inserts a new entry or replaces an existing one. Integer-index
 * access walks the dictionary with ElementAt, so it costs linear time and follows the dictionary's
 * enumeration order. The object can be written as compact text, as prefixed text, as indented text
 * through ToJSON, or in binary. The static JSON class forwards Parse to JSONNode.Parse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SimpleJSON
{
	public class JSONClass : JSONNode, IEnumerable
	{
		private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

		public override JSONNode this[string aKey]
		{
			get
			{
				// A read of a missing key adds nothing to m_Dict here.
				if (m_Dict.ContainsKey(aKey))
					return m_Dict[aKey];
				else
					return new JSONLazyCreator(this, aKey);
			}
			set
			{
				if (m_Dict.ContainsKey(aKey))
					m_Dict[aKey] = value;
				else
					m_Dict.Add(aKey, value);
			}
		}

		public override JSONNode this[int aIndex]
		{
			get
			{
				// An index outside 0..Count−1 reads as null, not as a lazy creator, and a write to
				// such an index is ignored.
				if (aIndex < 0 || aIndex >= m_Dict.Count)
					return null;
				return m_Dict.ElementAt(aIndex).Value;
			}
			set
			{
				if (aIndex < 0 || aIndex >= m_Dict.Count)
					return;
				string key = m_Dict.ElementAt(aIndex).Key;
				m_Dict[key] = value;
			}
		}

		public override int Count
		{
			get { return m_Dict.Count; }
		}

		/// <summary>
		/// A non-empty key replaces any existing entry. A null or empty key is stored under a fresh
		/// GUID string, so keyless adds never collide.
		/// </summary>
		public override void Add(string aKey, JSONNode aItem)
		{
			if (!string.IsNullOrEmpty(aKey))
			{
				if (m_Dict.ContainsKey(aKey))
					m_Dict[aKey] = aItem;
				else
					m_Dict.Add(aKey, aItem);
			}
			else
				m_Dict.Add(Guid.NewGuid().ToString(), aItem);
		}

		public override JSONNode Remove(string aKey)
		{
			if (!m_Dict.ContainsKey(aKey))
				return null;
			JSONNode tmp = m_Dict[aKey];
			m_Dict.Remove(aKey);
			return tmp;
		}

		public override JSONNode Remove(int aIndex)
		{
			if (aIndex < 0 || aIndex >= m_Dict.Count)
				return null;
			var item = m_Dict.ElementAt(aIndex);
			m_Dict.Remove(item.Key);
			return item.Value;
		}

		public override JSONNode Remove(JSONNode aNode)
		{
			try
			{
				// First throws when no value matches, and the catch turns that into a null return.
				var item = m_Dict.Where(k => k.Value == aNode).First();
				m_Dict.Remove(item.Key);
				return aNode;
			}
			catch
			{
				return null;
			}
		}

		public override IEnumerable<JSONNode> Children
		{
			get
			{
				foreach (KeyValuePair<string, JSONNode> N in m_Dict)
					yield return N.Value;
			}
		}

		public IEnumerator GetEnumerator()
		{
			foreach (KeyValuePair<string, JSONNode> N in m_Dict)
				yield return N;
		}

		public override string ToString()
		{
			string result = "{";
			foreach (KeyValuePair<string, JSONNode> N in m_Dict)
			{
				// result starts as "{", which has length 1. After the first entry it is longer
				// than 2, so ", " goes before every later entry.
				if (result.Length > 2)
					result += ", ";
				result += "\"" + JSONNode.Escape(N.Key) + "\":" + N.Value.ToString();
			}
			result += "}";
			return result;
		}

		public override string ToString(string aPrefix)
		{
			string result = "{ ";
			foreach (KeyValuePair<string, JSONNode> N in m_Dict)
			{
				// The same separator test as above, but "{ " starts at length 2, so the threshold
				// is 3.
				if (result.Length > 3)
					result += ", ";
				result += "\n" + aPrefix + "   ";
				result += "\"" + JSONNode.Escape(N.Key) + "\" : " + N.Value.ToString(aPrefix + "   ");
			}
			result += "\n" + aPrefix + "}";
			return result;
		}

		public override string ToJSON(int prefix)
		{
			// An indent of (prefix+1)·2 spaces: prefix 0 gives 2. Children are rendered with
			// prefix+1, and the closing brace shares the entries' indent.
			string indent = new string(' ', (prefix + 1) * 2);
			string result = "{ ";
			foreach (KeyValuePair<string, JSONNode> N in m_Dict)
			{
				if (result.Length > 3)
					result += ", ";
				result += "\n" + indent;
				result += string.Format("\"{0}\": {1}", JSONNode.Escape(N.Key), N.Value.ToJSON(prefix + 1));
			}
			result += "\n" + indent + "}";
			return result;
		}

		public override void Serialize(System.IO.BinaryWriter aWriter)
		{
			// Binary layout: a tag byte, an Int32 count, then for each key a length-prefixed
			// BinaryWriter string followed by the child's own serialization.
			aWriter.Write((byte)JSONBinaryTag.Class);
			aWriter.Write(m_Dict.Count);
			foreach (string K in m_Dict.Keys)
			{
				aWriter.Write(K);
				m_Dict[K].Serialize(aWriter);
			}
		}
	}
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return JSONNode.Parse(aJSON);
		}
	}
}
