/*
 * Adds method-call access for setting and reading an Image's sprite property.
 */
using UnityEngine;
using UnityEngine.UI;

/**
*	Imageの拡張機能
* 
* 
* */
public static class ImageExtension
{
	public static void SetSprite(this Image self, Sprite sprite)
	{
		self.sprite = sprite;
	}

	public static Sprite GetSprite (this Image self)
	{
		return self.sprite;
	}
}
