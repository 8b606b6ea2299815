namespace SimpleJSON
{
	/// <summary>
	/// What a lookup of a missing entry returns instead of null: it compares equal to null, reads
	/// as a null string (AsInt 0, Count 0), and lookups through it give further lazy creators, so
	/// a chain such as a["x"]["y"].AsInt never throws. Writing into it creates the missing object
	/// or array and attaches it to the node it came from, under its key (or appended to an array).
	/// </summary>
	public class JSONLazyCreator : JSONNode
	{
		private JSONNode m_Node;
		private string m_Key;

		public JSONLazyCreator(JSONNode aNode)
		{
			m_Node = aNode;
		}

		public JSONLazyCreator(JSONNode aNode, string aKey)
		{
			m_Node = aNode;
			m_Key = aKey;
		}

		private void Set(JSONNode aVal)
		{
			if (m_Key == null)
				m_Node.Add(null, aVal);
			else
				m_Node[m_Key] = aVal;
		}

		public override JSONNode this[int aIndex]
		{
			get { return new JSONLazyCreator(this); }
			set
			{
				JSONArray arr = new JSONArray();
				arr.Add(null, value);
				Set(arr);
			}
		}

		public override JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(this, aKey); }
			set
			{
				JSONClass obj = new JSONClass();
				obj.Add(aKey, value);
				Set(obj);
			}
		}

		public override string Value
		{
			get { return null; }
		}

		/// <summary>
		/// With a key the missing node becomes an object; without one (as an array appends), an
		/// array.
		/// </summary>
		public override void Add(string aKey, JSONNode aItem)
		{
			JSONNode node = aKey == null ? (JSONNode)new JSONArray() : new JSONClass();
			node.Add(aKey, aItem);
			Set(node);
		}

		public override bool Equals(object obj)
		{
			return obj == null || ReferenceEquals(this, obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
