// Stand-in for the EZ GUI kit's sprites and text (not the real library): a small working replacement written from this project's callers.
using System.Text.RegularExpressions;
using UnityEngine;

public abstract class SpriteRoot : MonoBehaviour
{
	public float width;
	public float height;
	public Color color = Color.white;
	public Texture2D texture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	bool hidden;

	public bool IsHidden
	{
		get { return hidden; }
	}

	public virtual void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}

	public virtual void SetColor(Color c)
	{
		color = c;
	}

	// Kept in texture, and onto the renderer's material when there is a renderer (scripts read it back there); a
	// renderer without a material gets one, as a sprite always draws with one.
	public virtual void SetTexture(Texture2D tex)
	{
		texture = tex;
		Renderer r = GetComponent<Renderer>();
		if (r == null)
			return;
		if (r.material == null)
			r.material = new Material((Shader)null);
		r.material.mainTexture = tex;
	}

	public virtual void SetUVs(Rect uv)
	{
		uvRect = uv;
	}

	public virtual void Hide(bool tf)
	{
		hidden = tf;
		Renderer r = GetComponent<Renderer>();
		if (r != null)
			r.enabled = !tf;
	}
}

// Frame animations are kept as state only (which one, which frame, playing or not, forward or reverse).
public abstract class SpriteBase : SpriteRoot
{
	int animIndex = -1;
	string animName = "";
	int animFrame;
	bool animating;
	bool reversed;

	public int CurAnimIndex
	{
		get { return animIndex; }
	}

	public string CurAnimName
	{
		get { return animName; }
	}

	public int CurFrame
	{
		get { return animFrame; }
	}

	public bool Reversed
	{
		get { return reversed; }
	}

	public bool IsAnimating()
	{
		return animating;
	}

	void Play(int index, string name, int frame, bool reverse)
	{
		animIndex = index;
		animName = name ?? "";
		animFrame = frame;
		animating = true;
		reversed = reverse;
	}

	public void PlayAnim(int index, int frame = 0)
	{
		Play(index, "", frame, false);
	}

	public void PlayAnim(string name, int frame = 0)
	{
		Play(-1, name, frame, false);
	}

	public void PlayAnimInReverse(int index, int frame = 0)
	{
		Play(index, "", frame, true);
	}

	public void PlayAnimInReverse(string name, int frame = 0)
	{
		Play(-1, name, frame, true);
	}

	public void StopAnim()
	{
		animating = false;
	}
}

// A sprite with numbered states (a button's look, a toggle's on/off, a radio's true/false).
public abstract class AutoSpriteBase : SpriteBase
{
	int state;

	public int StateNum
	{
		get { return state; }
	}

	public virtual void SetState(int index)
	{
		state = index;
	}
}

public class SimpleSprite : SpriteRoot
{
}

public class PackedSprite : AutoSpriteBase
{
}

public class SpriteText : MonoBehaviour
{
	static readonly Regex colorTag = new Regex(@"\[#[0-9a-fA-F]{6}([0-9a-fA-F]{2})?\]");

	public string text = "";
	public Color color = Color.white;
	public float characterSize = 1f;
	public float maxWidth;
	bool hidden;

	public string Text
	{
		get { return text ?? ""; }
		set { text = value ?? ""; }
	}

	// Width of the widest line's visible characters (colour tags such as [#ffff00] do not count) at characterSize each.
	public float TotalWidth
	{
		get
		{
			int widest = 0;
			foreach (string line in colorTag.Replace(Text, "").Split('\n'))
			{
				if (line.Length > widest)
					widest = line.Length;
			}
			return widest * characterSize;
		}
	}

	public bool IsHidden
	{
		get { return hidden; }
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	public void Hide(bool tf)
	{
		hidden = tf;
		Renderer r = GetComponent<Renderer>();
		if (r != null)
			r.enabled = !tf;
	}
}

// Only the type is used (an inspector array in moveEditorCamera).
public class EZScreenPlacement : MonoBehaviour
{
}
