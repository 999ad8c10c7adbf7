// Stand-in for the Unity engine's Image and RawImage (sprite, texture and fill state kept; nothing is drawn).
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }

		[SerializeField]
		Sprite m_Sprite;
		[System.NonSerialized]
		Sprite m_OverrideSprite;
		[SerializeField]
		Type m_Type = Type.Simple;
		[SerializeField]
		bool m_PreserveAspect;
		[SerializeField]
		float m_FillAmount = 1f;

		public Sprite sprite { get { return m_Sprite; } set { if (m_Sprite != value) { m_Sprite = value; SetAllDirty(); } } }
		public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; } set { m_OverrideSprite = value; SetAllDirty(); } }
		public Type type { get { return m_Type; } set { m_Type = value; SetVerticesDirty(); } }
		public bool preserveAspect { get { return m_PreserveAspect; } set { m_PreserveAspect = value; SetVerticesDirty(); } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); } }
		/// <summary>
		/// With no sprite this gives null, whereas Unity falls back to the material's texture or a
		/// white texture.
		/// </summary>
		public override Texture mainTexture { get { return overrideSprite != null ? overrideSprite.texture : null; } }
	}

	public class RawImage : MaskableGraphic
	{
		[SerializeField]
		Texture m_Texture;
		[SerializeField]
		Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

		public Texture texture { get { return m_Texture; } set { if (m_Texture != value) { m_Texture = value; SetMaterialDirty(); } } }
		public Rect uvRect { get { return m_UVRect; } set { m_UVRect = value; SetVerticesDirty(); } }
		/// <summary>
		/// A null texture stays null here, whereas Unity falls back to the material's texture or a
		/// white texture.
		/// </summary>
		public override Texture mainTexture { get { return m_Texture; } }
	}
}
