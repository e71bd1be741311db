/*
 * What the scripts see of drawing (nothing is drawn): an orthographic Camera that maps screen
 * points to rays, Renderers with a Material each, SpriteRenderer, TextMesh and Animation.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Orthographic, looking along +z. A screen point maps to the camera's x, y moved by its offset
	// from the screen centre, 2 x orthographicSize / Screen.height world units a pixel.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

		// The ray starts at the camera's z.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 c = transform.position;
			float unit = UnitsPerPixel;
			return new Ray(new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, c.z), Vector3.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float unit = UnitsPerPixel;
			return new Vector3((position.x - c.x) / unit + Screen.width / 2f, (position.y - c.y) / unit + Screen.height / 2f, position.z - c.z);
		}
	}

	public class Material : Object
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();

		public Color color = Color.white;

		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }

		public float GetFloat(string propertyName)
		{
			float value;
			return floats.TryGetValue(propertyName, out value) ? value : 0f;
		}
	}

	public class Renderer : Component
	{
		Material _material;

		public string sortingLayerName = "Default";
		public int sortingOrder;

		// One material per renderer, made the first time it is asked for.
		public Material material
		{
			get { if (_material == null) _material = new Material(); return _material; }
			set { _material = value; }
		}

		// With a TextMesh: longest line (characters) x characterSize x scale wide, lines x 2 x
		// characterSize x scale high, never negative. Otherwise the object's scale. Centred on the object.
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 s = t.localScale;
				TextMesh text = GetComponent<TextMesh>();
				if (text == null) return new Bounds(t.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
				int longest = 0, lines = 0;
				if (!string.IsNullOrEmpty(text.text))
				{
					string[] parts = text.text.Split('\n');
					lines = parts.Length;
					foreach (string line in parts)
						if (line.Length > longest) longest = line.Length;
				}
				return new Bounds(t.position, new Vector3(Math.Abs(longest * text.characterSize * s.x), Math.Abs(lines * 2f * text.characterSize * s.y), 0f));
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	// Adding a TextMesh also adds a MeshRenderer when the object has no Renderer yet.
	public class TextMesh : Component
	{
		public string text = "";
		public float characterSize = 1f;
		public Font font;
		public Color color = Color.white;

		internal override void OnAdded()
		{
			if (GetComponent<Renderer>() == null) gameObject.AddComponent<MeshRenderer>();
		}
	}

	// Kept for its enabled flag (the HUD bars blink with it); it plays nothing.
	public class Animation : Behaviour { }
}
