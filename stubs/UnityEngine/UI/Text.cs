// Stand-in for UnityEngine.UI.Text (with its Graphic base): a UI label that keeps its text and display
// settings; nothing is drawn.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Graphic()
		{
			color = Color.white;
			raycastTarget = true;
		}

		public Color color { get; set; }
		public bool raycastTarget { get; set; }
		public Material material { get; set; }

		/// <summary>
		/// This and CrossFadeAlpha set color at once; Unity fades the CanvasRenderer's colour over
		/// duration, leaving color unchanged.
		/// </summary>
		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			color = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, color.a);
		}

		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			Color c = color;
			c.a = alpha;
			color = c;
		}

		/// <summary>
		/// Empty here; Unity marks the graphic for rebuild.
		/// </summary>
		public void SetAllDirty() { }
		public void SetVerticesDirty() { }
		public void SetMaterialDirty() { }
	}

	public class Text : Graphic
	{
		string m_Text = string.Empty;

		public Text()
		{
			fontSize = 14;
			lineSpacing = 1f;
			supportRichText = true;
			alignment = TextAnchor.UpperLeft;
			resizeTextMinSize = 10;
			resizeTextMaxSize = 40;
		}

		public string text
		{
			get { return m_Text; }
			set { m_Text = value ?? string.Empty; }
		}

		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public float lineSpacing { get; set; }
		public bool supportRichText { get; set; }
		public TextAnchor alignment { get; set; }
		public bool alignByGeometry { get; set; }
		public bool resizeTextForBestFit { get; set; }
		public int resizeTextMinSize { get; set; }
		public int resizeTextMaxSize { get; set; }
		public HorizontalWrapMode horizontalOverflow { get; set; }
		public VerticalWrapMode verticalOverflow { get; set; }
	}

	public enum HorizontalWrapMode
	{
		Wrap = 0,
		Overflow = 1
	}

	public enum VerticalWrapMode
	{
		Truncate = 0,
		Overflow = 1
	}
}
