/*
 * Shows the endless mode result. StartDirection reveals the panel and backdrop, drops the title
 * and buttons into place, writes the current and best counts, and awards 50 points per
 * _pullClothNum. The best count is kept in PlayerPrefs under Define.SAVE_ENDLESS_SCORE. PointReel
 * then counts the point display up from the old total to the new one.
 */
using UnityEngine;
using System.Collections;

public class GameOverEndless : MonoBehaviour {

	// ゲームオーバー文字オブジェクト
	public GameObject mGameOverTitle = null;

	// リトライボタンオブジェクト
	public GameObject mRetryButton = null;

	// タイトルボタンオブジェクト
	public GameObject mTitleButton = null;

	// リザルトパネルオブジェクト
	public GameObject mResultPanel = null;

	public TextMesh scoreText;
	public TextMesh hscoreText;
	public TextMesh pointText;
	public GameObject pauseButton;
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
	public void StartDirection (int _pullClothNum) {
		mResultPanel.SetActive(true);
		backSprite.SetActive(true);
		// ゲームオーバー画像移動
		iTween.MoveTo( mGameOverTitle
	               , iTween.Hash( "y", 526f
	         	             , "time", 1.5f
	                         , "delay", 0.0f
	                         , "looptype", iTween.LoopType.none
	                         , "islocal", true
	                         , "easeType", iTween.EaseType.easeOutBounce));
		// リトライボタン移動
		iTween.MoveTo( mRetryButton
	               , iTween.Hash( "y", -433f
		                     , "time", 1.0f
	                         , "delay", 0.5f
	                         , "looptype", iTween.LoopType.none
	                         , "islocal", true
	                         , "easeType", iTween.EaseType.easeOutBounce));
		// タイトルボタン移動
		iTween.MoveTo( mTitleButton
	               , iTween.Hash( "y", -433f
	          	             , "time", 1.0f
	                         , "delay", 0.6f
	                         , "looptype", iTween.LoopType.none
	                         , "islocal", true
	                         , "easeType", iTween.EaseType.easeOutBounce));
		// result表示
		if (!Define.IsEnglishLanguage() ) {
			// Non-English output appends 枚; English output shows the bare number.
			scoreText.text = _pullClothNum.ToString() + " 枚";
		} else {
			scoreText.text = _pullClothNum.ToString();
		}

		int hscore = PlayerPrefs.GetInt(Define.SAVE_ENDLESS_SCORE, 0);
		//ハイスコア更新時の処理
		if(hscore <= _pullClothNum){
			hscore = _pullClothNum;
			PlayerPrefs.SetInt(Define.SAVE_ENDLESS_SCORE, hscore);
		}
		if (!Define.IsEnglishLanguage() ) {
			hscoreText.text = hscore.ToString() + " 枚";
		} else {
			hscoreText.text = hscore.ToString();
		}
		// The text shows the total from before the award. Adding the award afterwards lets
		// PointReel recover its starting value as Point minus _point.
		pointText.text = GameManager.Instance.Point.ToString() + "P";
		GameManager.Instance.Point += _pullClothNum * 50;
		StartCoroutine(PointReel(_pullClothNum * 50));
	}

	IEnumerator PointReel(int _point){
		yield return new WaitForSeconds(2.0f);
		//全体の時間
		float reelTime = 1.0f;
		float timeCnt = 0.0f;
		//徐々にポイントを足していきます
		while(reelTime > timeCnt){
			timeCnt += Time.deltaTime;
			float lerp = (timeCnt / reelTime);
			// If Point is 350 after a 150 award, the reel runs from 200 to 350, and halfway
			// through (lerp 0.5) it shows 275. Point is read every frame, so any change to it
			// during the reel shifts both ends.
			int lerpPoint = Mathf.CeilToInt(Mathf.Lerp(GameManager.Instance.Point - _point, GameManager.Instance.Point, lerp));
			pointText.text = lerpPoint.ToString() + "P";
			yield return 0;
		}
		// Leaves the exact current total on screen once the second has passed.
		pointText.text = GameManager.Instance.Point.ToString() + "P";
	}
}
