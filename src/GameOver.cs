/*
 * Plays the game over screen: StartDirection tweens the title and both buttons to fixed local Y
 * positions with a bounce, then shows the backdrop.
 */
using UnityEngine;

public class GameOver : MonoBehaviour {

	// ゲームオーバー文字オブジェクト
	public GameObject mGameOverTitle = null;

	// リトライボタンオブジェクト
	public GameObject mRetryButton = null;

	// タイトルボタンオブジェクト
	public GameObject mTitleButton = null;

	public GameObject backSprite;
	/// <summary>
	/// スタート用
	/// </summary>
	void Start () {
	
	}
	
	/// <summary>
	/// アップデート時に呼ばれます
	/// </summary>
	void Update () {
	}

	/// <summary>
	/// ゲームオーバー演出開始メソッド
	/// </summary>
	public void StartDirection () {
		// ゲームオーバー画像移動
		iTween.MoveTo( mGameOverTitle
	               , iTween.Hash( "y", 387f
	         	             , "time", 1.5f
	                         , "delay", 0.0f
	                         , "looptype", iTween.LoopType.none
	                         , "islocal", true
	                         , "easeType", iTween.EaseType.easeOutBounce));
		// リトライボタン移動
		iTween.MoveTo( mRetryButton
	               , iTween.Hash( "y", -300f
		                     , "time", 1.0f
	                         , "delay", 0.5f
	                         , "looptype", iTween.LoopType.none
	                         , "islocal", true
	                         , "easeType", iTween.EaseType.easeOutBounce));
		// タイトルボタン移動
		iTween.MoveTo( mTitleButton
	               , iTween.Hash( "y", -300f
	          	             , "time", 1.0f
	                         , "delay", 0.6f
	                         , "looptype", iTween.LoopType.none
	                         , "islocal", true
	                         , "easeType", iTween.EaseType.easeOutBounce));
		// The 0.5 s and 0.6 s delays stagger the buttons' 1 s drops. The retry button lands
		// together with the title at 1.5 s, and the title button at 1.6 s. The backdrop appears at
		// once.
		backSprite.SetActive(true);
	}
}
