/*
 * Plays the stage clear sequence. StartDirection shows the backdrop and effect, scales the clear
 * text, and starts a coroutine that awards bonus points and slides up to three present objects
 * across anchor positions. When the text scaling finishes, iTween calls StartFadeIn on this
 * object, which decides which buttons to show and fades them in through ColorChange. The points
 * are added to GameManager.Instance.Point as soon as the coroutine starts, before any present
 * moves.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ゲームクリアの制御
/// </summary>
public class GameClear : MonoBehaviour {

	/*********************************
	 メンバ
	 *********************************/
	// 参照
	public MainScene mMainScene = null;	// メインシーン参照
	
	// アンカーゲームオブジェクト
	public GameObject textAnchor = null;
	
	// ツイーンアンカー
	public GameObject[] mTweenAnchorPos = null;
	
	// プレゼントオブジェクト
	public GameObject mFirstClearPresent = null;
	public GameObject mNotMoceClearPresent = null;
	public GameObject mTimeClearPresent = null;
	
	// クリア文字
	public tk2dSprite mClearText = null;
	// クリアエフェクトループ
	public ParticleSystem mClearEffectLoop = null;
	// クリアエフェクト
	public ParticleSystem mClearEffect = null;
	// クリア文字のポジション
	public GameObject mClearTextPos = null;

	// ボタンの配列
	public tk2dSprite[] mButtonList = new tk2dSprite[3];
	
	// クリア文字を動かす時間
	public float mClearTextMoveTime = 0.5f;
	// ボタンをフェードインさせる時間
	public float mButtonFadeTime = 0.5f;

	/// <summary>
	/// These are the bonus amounts added in TweenPresentObj; with all three flags true the total is
	/// 100 + 50 + 50 = 200 points.
	/// </summary>
	private int FIRST_CLEAR_POINT = 100;
	private int NOT_MOVE_CLEAR_POINT = 50;
	private int TIME_CLEAR_POINT = 50;

	public GameObject backSprite;
	/*********************************
	 メンバ
	 *********************************/
	#region Unity標準関数

	/// <summary>
	/// スタート時に呼ばれます
	/// </summary>
	void Start () {
	}

	/// <summary>
	/// アップデート時に呼ばれます
	/// </summary>
	void Update () {
	}

	#endregion

	/// <summary>
	/// クリア演出開始メソッド
	/// </summary>
	public void StartDirection(bool isFirst, bool isMove, bool isTime){
		// The text scaling tween names this object as oncompletetarget, so the StartFadeIn
		// callback lands here rather than on the text.
		backSprite.SetActive(true);
		// エフェクト再生
		mClearEffect.Play();
		// クリア文字スケール
		iTween.ScaleTo( mClearText.gameObject
	               , iTween.Hash( "x", 0.9f
	         	             	, "y", 0.9f
	                         	, "time", mClearTextMoveTime
	                         	, "looptype", iTween.LoopType.none
	                         	, "islocal", true
	                         	, "oncomplete", "StartFadeIn"
	                         	, "oncompletetarget", this.gameObject));
		//プレゼント演出
		StartCoroutine(TweenPresentObj(isFirst, isMove, isTime));
							 
	}
	
	/// <summary>
	/// Presents are queued in flag order, and the loop then makes Count + 1 passes, waiting 0.8 s
	/// before each one. After pass k, the first k entries of presentAnchorNo step forward, so
	/// earlier presents run ahead. With two presents, pass one sends both to anchor 0, pass two
	/// sends them to anchors 1 and 0, and pass three to anchors 2 and 1.
	/// </summary>
	IEnumerator TweenPresentObj(bool isFirst, bool isMove, bool isTime){
		//カウント
		int cnt = 0;
		int[] presentAnchorNo = new int[4];
		// 表示するプレゼントオブジェクトを格納するリスト
		System.Collections.Generic.List<GameObject> presentTweenObj = new System.Collections.Generic.List<GameObject>();
		// 一番スタートクリア時贈与される
		if(isFirst){
			GameManager.Instance.Point += FIRST_CLEAR_POINT;
			presentTweenObj.Add(mFirstClearPresent);
		}
		// 一度も動かさないでクリアしたとき贈与される
		if(isMove){
			GameManager.Instance.Point += NOT_MOVE_CLEAR_POINT;
			presentTweenObj.Add(mNotMoceClearPresent);
		}
		// タイムクリア時贈与される
		if(isTime){
			GameManager.Instance.Point += TIME_CLEAR_POINT;
			presentTweenObj.Add(mTimeClearPresent);
		}
		// With no presents the loop still makes one pass, so it just waits 0.8 s and ends.
		while(cnt <= presentTweenObj.Count){
			yield return new WaitForSeconds(0.8f);
			//プレゼントオブジェクトを移動
			for(int i = 0; i < presentTweenObj.Count; i++){
				//ツイーン処理をし、プレゼントオブジェクトの配置場所
				iTween.MoveTo( presentTweenObj[i]
				     			, iTween.Hash(	"x", mTweenAnchorPos[presentAnchorNo[i]].transform.position.x
				             					, "y", mTweenAnchorPos[presentAnchorNo[i]].transform.position.y
				         						, "time", 0.8f
				         						, "looptype", iTween.LoopType.none
				         						, "easetype", iTween.EaseType.easeOutQuart));
			}
			// カウント+1
			cnt ++;

			//次に配置するアンカーの番号+1
			for(int i = 0; i < cnt; i++){
				presentAnchorNo[i]++;
			}
		}
	}

	/// <summary>
	/// ゲームクリアテキスト移動完了後、ボタンをフェードイン
	/// </summary>
	void StartFadeIn(){
		// ボタンの透明度0にする
		for (int i = 0; i < mButtonList.Length; i++) {
			mButtonList[i].color = new Color (1f,1f,1f,0f);
		}
		// Every button except index 1 is shown; index 1 starts visible and is hidden only by the
		// checks below.
		for (int i = 0; i < mButtonList.Length; i++) {
			bool isLastStage = true;
			if(i == 1){
				// Stages are grouped in threes. For stage 5, anchorNo is 3, and since 3 + 2 equals
				// 5, the check counts the unlock flags for indices 3 through 6 and keeps the
				// button only if at least two are set. Stages that are not third in their group
				// skip the count and keep the button.
				int anchorNo = Mathf.FloorToInt(GameManager.Instance.selectStageNo / 3);
				anchorNo *= 3;
				Debug.Log("Anchor_No" + anchorNo + "  StageNo " + GameManager.Instance.selectStageNo.ToString());
				if(anchorNo + 2 == GameManager.Instance.selectStageNo ){
					Debug.Log ("判定");
					int count = 0;
					for(int j = anchorNo; j <= anchorNo + 3; j++){
						if(GameManager.Instance.isUnlockStage[j] == true){
							count++;
						}
					}
					if(count >= 2){
						isLastStage = true;
					}else{
						isLastStage = false;
					}
				}
				// Stage 44 hides this button whatever the unlock count.
				if(GameManager.Instance.selectStageNo == 44){
					mButtonList[i].gameObject.SetActive(false);
				}else{
					mButtonList[i].gameObject.SetActive(isLastStage);
				}
			}else{
				mButtonList[i].gameObject.SetActive(true);
			}
		}
		// ツイーンさせる
		iTween.ValueTo(this.gameObject, iTween.Hash(
														"to", 1f,
				                                       "from", 0f,
				                                       "time", mButtonFadeTime,
				                                       "looptype", iTween.LoopType.none,
				                                       "islocal", true,
				                                       "easeType", iTween.EaseType.easeInOutBack,
				                                       "onupdate", "ColorChange"));
		// A second 0-to-1 tween runs on the clear text's object with the same duration. No update
		// target is given, so iTween sends ColorChange to that object rather than to this one.
		Hashtable hash = new Hashtable();
		hash.Add(iTween.PARAM_LIST.FROM,0f);
		hash.Add(iTween.PARAM_LIST.TO,1f);
		hash.Add(iTween.PARAM_LIST.TIME,mButtonFadeTime);
		hash.Add(iTween.PARAM_LIST.CALL_UPDATE_METHOD,"ColorChange");
		iTween.ValueTo(mClearText.gameObject,hash);
	}

	/// <summary>
	/// ボタンスプライトの色変更(ツイーン用)
	/// </summary>
	/// <param name="value">色情報</param>
	void ColorChange(float value){
		// Applies one alpha to every button and keeps the colour white. The tween calls this each
		// frame with values from 0 to 1, and easeInOutBack can overshoot that range.
		for (int i = 0; i < mButtonList.Length; i++) {
			mButtonList[i].color = new Color (1f,1f,1f,value);
		}
	}
}
