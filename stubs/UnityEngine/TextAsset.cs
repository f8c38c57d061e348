// Stand-in for UnityEngine.TextAsset
namespace UnityEngine
{
	public class TextAsset : Object
	{
		string m_text;

		public TextAsset() : this("")
		{
		}

		public TextAsset(string text)
		{
			m_text = text;
		}

		public string text { get { return m_text; } }

		public override string ToString()
		{
			return m_text;
		}
	}
}
