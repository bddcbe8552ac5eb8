// Stand-in for 2D Toolkit's tk2dTextMesh: a text component. Keeps the text and its settings (colour, scale, anchor, font, wrap width, inline styling); nothing is drawn.
// With no glyphs at hand (missing art), size estimates use a blank placeholder face: every character GlyphAdvance font texels wide, lines LineHeight texels apart.
using System.Text;
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour, tk2dRuntime.ISpriteCollectionForceBuild
{
	/// <summary>Width of every character of the placeholder face, in font texels.</summary>
	private const float GlyphAdvance = 32f;
	/// <summary>Distance between lines of the placeholder face, in font texels.</summary>
	private const float LineHeight = 64f;
	/// <summary>World size of a font texel when no font is set.</summary>
	private static readonly Vector2 DefaultTexelSize = new Vector2(0.01f, 0.01f);

	private string _text = "";
	private Color _color = Color.white;
	private Vector3 _scale = Vector3.one;
	private TextAnchor _anchor = TextAnchor.LowerLeft;
	private tk2dFontData _font;
	private bool _inlineStyling;
	private int _wordWrapWidth;

	public string text
	{
		get { return _text; }
		set { _text = value; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	public TextAnchor anchor
	{
		get { return _anchor; }
		set { _anchor = value; }
	}

	public tk2dFontData font
	{
		get { return _font; }
		set { _font = value; }
	}

	public bool inlineStyling
	{
		get { return _inlineStyling; }
		set { _inlineStyling = value; }
	}

	/// <summary>Width in font texels at which lines wrap; 0 means no wrapping.</summary>
	public int wordWrapWidth
	{
		get { return _wordWrapWidth; }
		set { _wordWrapWidth = value; }
	}

	/// <summary>Rebuilds the mesh from the settings. Nothing is drawn here, so there is nothing to rebuild.</summary>
	public void Commit()
	{
	}

	/// <summary>The text as it would be laid out: line breaks inserted where a line passes wordWrapWidth (at a space if the line has one).</summary>
	public string FormatText(string unformattedString)
	{
		if (unformattedString == null)
			return "";
		if (_wordWrapWidth <= 0)
			return unformattedString;

		StringBuilder result = new StringBuilder();
		StringBuilder line = new StringBuilder();
		float lineWidth = 0f;
		int i = 0;
		while (i < unformattedString.Length)
		{
			int codeLength = StyleCodeLength(unformattedString, i);
			if (codeLength > 0)
			{
				line.Append(unformattedString, i, codeLength);
				if (codeLength == 2 && unformattedString[i + 1] == '^')
					lineWidth += GlyphAdvance;
				i += codeLength;
				continue;
			}
			char c = unformattedString[i];
			if (c == '\n')
			{
				result.Append(line).Append('\n');
				line.Length = 0;
				lineWidth = 0f;
				i++;
				continue;
			}
			if (lineWidth + GlyphAdvance > _wordWrapWidth && lineWidth > 0f)
			{
				// Break at the last space of the line; a line without one breaks before this character.
				int space = line.ToString().LastIndexOf(' ');
				if (c == ' ')
				{
					result.Append(line).Append('\n');
					line.Length = 0;
					lineWidth = 0f;
					i++;
					continue;
				}
				if (space >= 0)
				{
					string rest = line.ToString(space + 1, line.Length - space - 1);
					result.Append(line.ToString(0, space)).Append('\n');
					line.Length = 0;
					line.Append(rest);
					lineWidth = VisibleLength(rest) * GlyphAdvance;
				}
				else
				{
					result.Append(line).Append('\n');
					line.Length = 0;
					lineWidth = 0f;
				}
			}
			line.Append(c);
			lineWidth += GlyphAdvance;
			i++;
		}
		result.Append(line);
		return result.ToString();
	}

	/// <summary>Estimated local bounds of the mesh the string would make with the current scale, anchor and wrap width.</summary>
	public Bounds GetEstimatedMeshBoundsForString(string str)
	{
		string formatted = FormatText(str);
		string[] lines = formatted.Split('\n');
		int longest = 0;
		foreach (string l in lines)
		{
			int n = VisibleLength(l);
			if (n > longest)
				longest = n;
		}
		Vector2 texel = _font != null ? _font.texelSize : DefaultTexelSize;
		float width = longest * GlyphAdvance * texel.x * _scale.x;
		float height = lines.Length * LineHeight * texel.y * _scale.y;

		float minX, maxY;
		switch (_anchor)
		{
			case TextAnchor.UpperCenter: case TextAnchor.MiddleCenter: case TextAnchor.LowerCenter:
				minX = -width / 2f; break;
			case TextAnchor.UpperRight: case TextAnchor.MiddleRight: case TextAnchor.LowerRight:
				minX = -width; break;
			default:
				minX = 0f; break;
		}
		switch (_anchor)
		{
			case TextAnchor.UpperLeft: case TextAnchor.UpperCenter: case TextAnchor.UpperRight:
				maxY = 0f; break;
			case TextAnchor.MiddleLeft: case TextAnchor.MiddleCenter: case TextAnchor.MiddleRight:
				maxY = height / 2f; break;
			default:
				maxY = height; break;
		}
		Bounds b = new Bounds();
		b.SetMinMax(new Vector3(minX, maxY - height, 0f), new Vector3(minX + width, maxY, 0f));
		return b;
	}

	/// <summary>Characters of a line that show, inline style codes left out.</summary>
	private int VisibleLength(string s)
	{
		int n = 0;
		int i = 0;
		while (i < s.Length)
		{
			int codeLength = StyleCodeLength(s, i);
			if (codeLength > 0)
			{
				// "^^" shows one '^'.
				if (codeLength == 2 && s[i + 1] == '^')
					n++;
				i += codeLength;
				continue;
			}
			n++;
			i++;
		}
		return n;
	}

	/// <summary>Length of the inline style code starting at i (only read with inlineStyling on): ^C and eight hex digits, ^c and four, or ^^.</summary>
	private int StyleCodeLength(string s, int i)
	{
		if (!_inlineStyling || s[i] != '^' || i + 1 >= s.Length)
			return 0;
		char k = s[i + 1];
		if (k == '^')
			return 2;
		if (k == 'C' && i + 10 <= s.Length)
			return 10;
		if (k == 'c' && i + 6 <= s.Length)
			return 6;
		return 0;
	}
}
