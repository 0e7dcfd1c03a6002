/*
 * Holds one stage's settings for table, cloth, floor, object mass, clear threshold, lighting and
 * BGM. The cloth and floor colours are picked by enum and turned into actual Colors by indexing
 * private lists with the enum's ordinal. The two colour enums must stay in step with their lists
 * in both count and order.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageData : MonoBehaviour
{
	/// <summary>
	/// テーブルの種類
	/// </summary>
	public enum TableType
	{
		Simple,
		OldWood,
		Rich,
		School
	}
	public TableType tableType;

	/// <summary>
	/// 布の種類
	/// </summary>
	public enum ClothType
	{
		Check,
		Flower,
		Plain,
		Speck,
		Indian,
		Surround
	}
	public ClothType clothType;

	/// <summary>
	/// 落とす床の種類
	/// </summary>
	public enum FloorType
	{
		Wood,
		Stripe,
		Marble,
	}
	public FloorType floorType;

	/// <summary>
	/// 布の色の種類
	/// </summary>
	public enum ClothColorType
	{
		Black,
		Blue,
		Red,
		Green,
		DarkGreen,
		Yellow,
		DrakRed,
		LightBlue,
		LightGreen,
		LightRed,
		Purple,
		Brown,
	}
	public ClothColorType mClothColor = ClothColorType.Black;
	
	/// <summary>
	/// 床の色の種類
	/// </summary>
	public enum FloorColorType
	{
		Black,
		Blue,
		Red,
		Green,
		DarkGreen,
		Yellow,
	}
	public FloorColorType mFloorColor = FloorColorType.Black;

	public int tableClothNo = 0;

	/// <summary>
	/// The entries are in ClothColorType declaration order, one per member (twelve each), so adding
	/// an enum member without adding a Color here makes GetClothColor go out of range.
	/// </summary>
	private List<Color> mClothColorList = new List<Color>
	{
		new Color(0,0,0,1),			// 黒
		new Color(0,37.0f/255.0f,172.0f/255.0f,1),		// 青
		new Color(240.0f/255.0f,60.0f/255.0f,110.0f/255.0f,1),		// 赤
		new Color(46.0f/255.0f,162.0f/255.0f,0,1),		// 緑
		new Color(0,0.377f,0.377f,1),		// 深緑
		new Color(150.0f/255.0f,150.0f/255.0f,0.0f/255.0f,1),		// 黄
		new Color(0.556f,0/255.0f,0,1),		// 深紅
		new Color(0.39f,1.0f,1.0f,1),		// 薄青
		new Color(150.0f/255.0f,1.0f,150.0f/255.0f,1),		// 黄緑
		new Color(1.0f,100.0f/255.0f,100.0f/255.0f,1),		// 赤
		new Color(0,0,60.0f/255.0f,1),		// 濃紺
		new Color(40.0f/255.0f,40.0f/255.0f,0.0f/255.0f,1),		// 茶
	};
	/// <summary>
	/// The entries match FloorColorType one-to-one in order (six each).
	/// </summary>
	private List<Color> mFloorColorList = new List<Color>
	{
		new Color(0,0,0,1),					// 黒
		new Color(0,0.25f,118.0f/255.0f,1),			// 青
		new Color(0.39f,0/255.0f,0,1),			// 赤
		new Color(0,50.0f/255.0f,0,1),			// 緑
		new Color(0,50.0f/255.0f,50.0f/255.0f,1),		// 深緑
		new Color(79.0f/255.0f,79.0f/255.0f,0,1),			// 黄
	};

	/// <summary>
	/// このステージのオブジェクトの重さ
	/// </summary>
	[Header("このステージのオブジェクトの重さ")]
	public float mObjMass = 10;

	/// <summary>
	/// 何％の力で引けばクリアできるか
	/// </summary>
	[Range(0,1)]
	[Header("何％の力で引けばクリアできるか")]
	public float mPullSpeedPercent = 0.8f;

	/// <summary>
	/// 電気が付いているかどうか
	/// </summary>
	[Header("電気が付いているかどうか")]
	public bool isLight = true;

	/// <summary>
	/// BGMをつけるかどうか
	/// </summary>
	[Header("BGMをつけるかどうか")]
	public bool isBGM = true;

	public Color GetClothColor()
	{
		// The enum ordinal is the list index, so mClothColor = Red (ordinal 2) returns the third
		// Color.
		return mClothColorList[(int)mClothColor];
	}

	public Color GetFloorColor()
	{
		return mFloorColorList[(int)mFloorColor];
	}
}
