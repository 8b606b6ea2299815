using System.IO;

namespace SimpleJSON
{
	/// <summary>
	/// A single value: a string, or a bare literal (number, true, false, null) kept as its text.
	/// A JSON null has a null value and compares equal to null.
	/// </summary>
	public class JSONData : JSONNode
	{
		private string m_Data;
		private bool m_Quoted;

		/// <summary>
		/// aQuoted is true for a JSON string and false for a bare literal, which is written back
		/// without quotes.
		/// </summary>
		public JSONData(string aData, bool aQuoted)
		{
			m_Data = aData;
			m_Quoted = aQuoted;
		}

		public override string Value
		{
			get { return m_Data; }
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return m_Data == null;
			return ReferenceEquals(this, obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			if (m_Data == null)
				return "null";
			return m_Quoted ? "\"" + Escape(m_Data) + "\"" : m_Data;
		}

		public override void Serialize(BinaryWriter aWriter)
		{
			// Every value is written as its text; a JSON null as the empty string.
			aWriter.Write((byte)JSONBinaryTag.Value);
			aWriter.Write(m_Data ?? "");
		}
	}
}
