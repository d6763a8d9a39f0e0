// Stand-in of NGUI's widgets (UIWidget, UISprite and its sliced/filled kinds, UILabel, UITexture, UIFont): each holds
// its state (colour, sprite name, fill, text, texture); nothing is drawn. A widget's size is its relativeSize in units
// of its transform's scale, centred on the transform, as UITable and UIDraggablePanel measure it.
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;

	/// <summary>Size in units of the transform's scale: one unit for sprites and textures.</summary>
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	/// <summary>Nothing is drawn, so there is no geometry to rebuild.</summary>
	public void MarkAsChanged() { }

	/// <summary>Bounds of the active, enabled widgets under root, in relativeTo's space.</summary>
	internal static Bounds WidgetBounds(Transform root, Transform relativeTo)
	{
		var widgets = root.GetComponentsInChildren<UIWidget>().Where(w => w.enabled).ToArray();
		if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
		Bounds b = new Bounds();
		bool first = true;
		foreach (var w in widgets)
		{
			Vector2 half = w.relativeSize * 0.5f;
			foreach (var corner in new[] { new Vector3(-half.x, -half.y), new Vector3(half.x, half.y) })
			{
				Vector3 p = relativeTo.InverseTransformPoint(w.transform.TransformPoint(corner));
				if (first) { b = new Bounds(p, Vector3.zero); first = false; }
				else b.Encapsulate(p);
			}
		}
		return b;
	}
}

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled }

	public string spriteName = "";
	public float fillAmount = 1f;
	bool darkened;

	public virtual Type type { get { return Type.Simple; } }

	// Not NGUI's: the project's copy of NGUI had it. Darkening halves the colour's brightness; undarkening restores it.
	public void IsDarken(bool darken)
	{
		if (darken == darkened) return;
		darkened = darken;
		float k = darken ? 0.5f : 2f;
		color = new Color(color.r * k, color.g * k, color.b * k, color.a);
	}
}

public class UISlicedSprite : UISprite
{
	public override Type type { get { return Type.Sliced; } }
}

public class UIFilledSprite : UISprite
{
	public override Type type { get { return Type.Filled; } }
}

public class UILabel : UIWidget
{
	public string text = "";

	/// <summary>
	/// Printed size in units of the font size: x is the widest line, where a CJK character (U+2E80 and up: CJK, kana,
	/// Hangul, full-width forms) counts 1 and any other 0.5; y is the line count. Colour codes ([rrggbb], [-]) print
	/// nothing. Lines break at '\n' only (the stand-in has no font to wrap by).
	/// </summary>
	public override Vector2 relativeSize
	{
		get
		{
			string[] lines = System.Text.RegularExpressions.Regex.Replace(text ?? "", @"\[([0-9a-fA-F]{6}|-)\]", "").Split('\n');
			return new Vector2(lines.Max(line => line.Sum(c => c >= '\u2E80' ? 1f : 0.5f)), lines.Length);
		}
	}
}

public class UITexture : UIWidget
{
	Material mMaterial;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

	public Material material
	{
		get { return mMaterial ?? (mMaterial = new Material((Shader)null)); }
		set { mMaterial = value; }
	}

	public Texture mainTexture
	{
		get { return material.mainTexture; }
		set { material.mainTexture = value; }
	}
}

public class UIFont : MonoBehaviour
{
	public Font dynamicFont;
}
