// Stands in for 2D Toolkit: tk2dSprite (a named sprite from a collection, with a colour),
// tk2dSpriteCollectionData (the sprite names, the placeholder art) and tk2dCamera (its settings' rect).
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData
{
	public List<string> spriteNames = new List<string>();
}

public class tk2dSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData Collection;
	public Color color = Color.white;
	private string mSpriteName;

	// The current sprite's name.
	public string spriteName
	{
		get { return mSpriteName; }
	}

	// Returns false and keeps the current sprite when the collection lacks the name.
	public bool SetSprite(string name)
	{
		if (Collection == null || !Collection.spriteNames.Contains(name)) {
			return false;
		}
		mSpriteName = name;
		return true;
	}
}

public class tk2dCameraSettings
{
	public Rect rect = new Rect(0f, 0f, 1f, 1f);
}

public class tk2dCamera : MonoBehaviour
{
	public tk2dCameraSettings CameraSettings = new tk2dCameraSettings();
}
