// Stand-in for the Unity engine's Text and FontStyle (text kept; sizes estimated from length and font size; nothing is drawn).
namespace UnityEngine
{
	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
}

namespace UnityEngine.UI
{
	public class Text : MaskableGraphic, ILayoutElement
	{
		[SerializeField]
		protected string m_Text = string.Empty;
		[SerializeField]
		int m_FontSize = 14;
		[SerializeField]
		FontStyle m_FontStyle = FontStyle.Normal;

		public virtual string text { get { return m_Text; } set { string v = value ?? string.Empty; if (m_Text != v) { m_Text = v; SetVerticesDirty(); } } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; SetVerticesDirty(); } }
		public FontStyle fontStyle { get { return m_FontStyle; } set { m_FontStyle = value; SetVerticesDirty(); } }

		// About half an em per character on the longest line, and 1.2 em per line.
		public virtual float preferredWidth {
			get {
				int longest = 0;
				foreach (string line in m_Text.Split('\n'))
					longest = Mathf.Max(longest, line.Length);
				return longest * m_FontSize * 0.5f;
			}
		}
		public virtual float preferredHeight { get { return m_Text.Split('\n').Length * m_FontSize * 1.2f; } }

		public virtual float minWidth { get { return 0f; } }
		public virtual float minHeight { get { return 0f; } }
		public virtual float flexibleWidth { get { return -1f; } }
		public virtual float flexibleHeight { get { return -1f; } }
		public virtual int layoutPriority { get { return 0; } }
		public virtual void CalculateLayoutInputHorizontal() { }
		public virtual void CalculateLayoutInputVertical() { }
	}
}
