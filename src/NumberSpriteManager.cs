/*
 * Shows a string as a row of digit sprites, one tk2dSprite child per character, centred on this
 * object. Existing sprite children are reused in order, more are created when the string is
 * longer, and the spare ones are hidden rather than destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 文字列を数字スプライトで表示する（1文字に1つ、子オブジェクトとして横に並べる）
/// </summary>
public class NumberSpriteManager : MonoBehaviour
{
	public enum FONT_TYPE
	{
		NORMAL,
		MAX,	// 指定なし（mFontTypeを使う）
	}

	// FONT_TYPEごとのスプライト名の頭。"num_0"～"num_9"
	private static readonly string[] SPRITE_HEAD = { "num_" };

	public tk2dSpriteCollectionData mCollection;	// 数字スプライトのコレクション
	public int mSpace = 30;		// 文字の間隔
	public int mSize = 100;		// 文字の大きさ（％）
	public FONT_TYPE mFontType = FONT_TYPE.NORMAL;
	public string mNumber = "";	// 表示中の文字列

	/// <summary>
	/// 数字を表示する。中央揃え
	/// </summary>
	/// <param name="_space">文字の間隔。-1ならmSpace</param>
	/// <param name="_size">文字の大きさ（％）。-1ならmSize</param>
	/// <param name="_font">MAXならmFontType</param>
	public void SetNumber( string _num, int _space, int _size, FONT_TYPE _font )
	{
		float space = ( _space == -1 ) ? mSpace : _space;
		float scale = ( ( _size == -1 ) ? mSize : _size ) / 100f;
		// Index 0 gives "num_", so a "7" shows sprite "num_7".
		string head = SPRITE_HEAD[ (int)( ( _font == FONT_TYPE.MAX ) ? mFontType : _font ) ];
		mNumber = _num;

		// Children that carry a tk2dSprite are the digits; more are made when the string is longer.
		List<tk2dSprite> sprites = new List<tk2dSprite>();
		foreach( Transform child in transform )
		{
			tk2dSprite sprite = child.GetComponent<tk2dSprite>();
			if( sprite != null ) sprites.Add( sprite );
		}
		while( sprites.Count < _num.Length )
		{
			GameObject obj = new GameObject( "Num" + sprites.Count );
			obj.transform.SetParent( transform );
			tk2dSprite sprite = obj.AddComponent<tk2dSprite>();
			sprite.Collection = mCollection;
			sprites.Add( sprite );
		}

		for( int i=0 ; i<sprites.Count ; i++ )
		{
			// Hidden children stay and are found again on the next call.
			sprites[i].gameObject.SetActive( i < _num.Length );
			if( i >= _num.Length ) continue;

			sprites[i].SetSprite( head + _num[i] );
			// E.g. "123" at space 30 and size 100 gives x -30, 0, 30; at size 50, -15, 0, 15.
			sprites[i].transform.localPosition = new Vector3( ( i - ( _num.Length - 1 ) * 0.5f ) * space * scale, 0, 0 );
			sprites[i].transform.localScale = new Vector3( scale, scale, 1 );
		}
	}
}
