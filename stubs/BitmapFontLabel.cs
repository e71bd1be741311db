// Replaces BitmapFontLabel, the bitmap-font text component that TextManager fills and fits to a
// collider. A plain stand-in written from those callers, not the component's own code: it keeps
// the text and measures it as a grid of characters, 0.1 wide and 0.2 high per character at
// Scale 1, times the object's localScale (like a collider's size), so the fitting loops in
// TextManager wrap and shrink the text.
using UnityEngine;

public class BitmapFontLabel : MonoBehaviour
{
	const float CharWidth = 0.1f;
	const float LineHeight = 0.2f;

	public string text = "";
	public GameObject Font;
	public float Scale = 1f;

	public void RecreateText(string newText, string style)
	{
		text = newText ?? "";
	}

	// x: longest line in characters; y: number of lines; both times Scale and localScale.
	public Vector2 GetTextBounds()
	{
		if (string.IsNullOrEmpty(text)) return new Vector2(0f, 0f);
		string[] lines = text.Split('\n');
		int longest = 0;
		foreach (string line in lines)
			if (line.Length > longest) longest = line.Length;
		Vector3 size = transform.localScale;
		return new Vector2(longest * CharWidth * Scale * size.x, lines.Length * LineHeight * Scale * size.y);
	}

	// Scale is read whenever the text is measured, so nothing more is needed to apply it.
	public void UpdateScale()
	{
	}
}
