/*
 * Holds the PlayerPrefs key strings, the stage and hand limits and the review settings used by the
 * other classes, plus a language check that picks English for every system language except
 * Japanese.
 */
using UnityEngine;

public class Define : MonoBehaviour {

	//game
	public static string SAVE_ISFIRST = "SAVE_ISFIRST" ;
	public static string SAVE_STAGE_ISUNLOCK = "SAVE_AREA_ISUNLOCK";
	public static string SAVE_HAND_ISUNLOCK = "SAVE_HAND_ISUNLOCK";
	public static string SAVE_POINT = "SAVE_POINT";
	public static string SAVE_SELECT_HAND = "SAVE_SELECT_HAND";
	public static string SAVE_SELECT_STAGE = "SAVE_SELECT_STAGE";
	public static string SAVE_SELECT_STAGE_NO = "SAVE_SELECT_STAGE_NO";
	public static string SAVE_ENDLESS_SCORE = "SAVE_ENDLESS_SCORE";
	
	public static string SAVE_ISFIRST_CHALLENGE = "SAVE_ISFIRST_CHALLENGE";
	
	public static int MAX_STAGE = 60;//ステージ最大量
	public static int MAX_HAND = 16;//ハンド最大量
	
	public static string SAVE_REVIEW_FLG = "SAVE_REVIEW_FLG";	//レビュー画面を表示するフラグ
	public const string SAVE_REVIEW_COUNT = "SAVE_REVIEW_COUNT";	//レビューを促すポップアップを出す計算用フラグ
	public const int REVIEW_VERSION_NO = 1;	//バージョンが変わったらこの数値をあげて再度ポップアップを出せるようにする
	
	public static string TEXTURE_ENGLISH_NAME = "_english";	//英語化用
	
	/// <summary>
	/// Returns true for any system language other than Japanese, Unknown included, so
	/// StageSelectScene uses English text and the English sprite names everywhere except on
	/// Japanese systems.
	/// </summary>
	public static bool IsEnglishLanguage()
	{
		string language = Application.systemLanguage.ToString ();
		
		if ("Japanese" != language)
		{
			return true;
		}else{
			return false;
		}
	}
	
}
