// Stand-in for the tk2d 2D sprite toolkit (a renderer): sprites keep their image name, colour and
// sorting order, text meshes their text, so the host can show them; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData
{
	public bool premultipliedAlpha;
	public Material[] materialInsts = new Material[1];
	internal List<string> spriteNames = new List<string>();
}

public class tk2dSpriteCollectionSize
{
	public float pixelsPerMeter;
	public static tk2dSpriteCollectionSize PixelsPerMeter(float pixelsPerMeter) { return new tk2dSpriteCollectionSize { pixelsPerMeter = pixelsPerMeter }; }
}

public class tk2dBaseSprite : MonoBehaviour
{
	public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter, UpperRight }

	public Color color = Color.white;
	public int SortingOrder;
	public string spriteName = string.Empty;
	public tk2dSpriteCollectionData Collection = new tk2dSpriteCollectionData();

	public int spriteId
	{
		get { return Collection.spriteNames.IndexOf(spriteName); }
		set { spriteName = Collection.spriteNames[value]; }
	}

	/// <summary>Every name is in the stand-in's collection; art that is missing is blank.</summary>
	public int GetSpriteIdByName(string name)
	{
		if (!Collection.spriteNames.Contains(name)) Collection.spriteNames.Add(name);
		return Collection.spriteNames.IndexOf(name);
	}

	public void MakePixelPerfect() { }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dTiledSprite : tk2dBaseSprite { }

public class tk2dClippedSprite : tk2dBaseSprite
{
	public Rect ClipRect = new Rect(0, 0, 1, 1);
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = Color.white;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public string playing;
	public void Play(string clipName) { playing = clipName; }
}

/// <summary>Makes the sprite of its object show a texture.</summary>
public class tk2dSpriteFromTexture : MonoBehaviour
{
	public Texture2D texture;

	public void Create(tk2dSpriteCollectionSize spriteCollectionSize, Texture2D texture, tk2dBaseSprite.Anchor anchor)
	{
		this.texture = texture;
		tk2dSprite sprite = GetComponent<tk2dSprite>();
		sprite.spriteId = sprite.GetSpriteIdByName(texture.name);
	}
}
