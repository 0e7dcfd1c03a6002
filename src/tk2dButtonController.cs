/*
 * Gets and sets a sprite by name on this object's tk2dSprite, fetched again on each access.
 */
using UnityEngine;

/// <summary>
/// ボタンの画像を名前で切り替える
/// </summary>
public class tk2dButtonController : MonoBehaviour
{
	// 同じオブジェクトのtk2dSpriteのスプライト名
	public string TextureName
	{
		get { return GetComponent<tk2dSprite>().GetTextureName(); }
		set { GetComponent<tk2dSprite>().SetSprite( value ); }
	}
}
