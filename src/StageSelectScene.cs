/*
 * Runs the stage-select scene, which switches between a hand-selection panel and a stage-selection
 * panel. Update initialises once on its first frame, then each frame either moves the camera and
 * arrows to the current stage page or refreshes the hand button sprite, and sends Home, Escape or
 * Menu to the title. Button handlers swap panels, save the last pages in PlayerPrefs, unlock hands
 * by spending GameManager points and add 200 points after a video ad, with PointDirection rolling
 * the shown total.
 */
using UnityEngine;
using System.Collections;

public class StageSelectScene : SingletonMonoBehaviour<StageSelectScene> {

	public GameObject[] cameraAnchor = new GameObject[4];
	/// <summary>
	/// Filled from cameraAnchor in Init and indexed by stage page number, so a page must be 0 to 3.
	/// </summary>
	private Vector3[] mCameraPos = new Vector3[4];//カメラのアンカー

	public GameObject mHandSelectPanel;
	public GameObject mStageSelectPanel;
	public GameObject mHandReleasePanel;
	public GameObject mPointNonePanel;
	public GameObject mHandSelectButton;
	public PointGetDirection mPointGetWindow;

	public ScrollManager mScrollManagerStage;//ステージスプライトにアタッチ
	public ScrollManager mScrollManagerHand;//ハンドスプライトにアタッチ

	public tk2dSprite mPointGetButton;
	public tk2dSprite mButtonFrame;
	public tk2dSprite mButtonSprite;

	public TextMesh mReleaseDialogText1;
	public TextMesh mReleaseDialogText2;

	private bool isRelease = false;//ハンドリリース中かどうか
	private bool isInit = false;//始めの初期化処理

	public tk2dSprite mRightArrowStage;
	public tk2dSprite mLeftArrowStage;
	public tk2dSprite mRightArrowHand;
	public tk2dSprite mLeftArrowHand;
	/// <summary>
	/// Stage page seen on the previous frame; SetArrow moves the camera only when the current page
	/// differs from it.
	/// </summary>
	private int mBeforePageNo;

	public HandSelect[] mHandSelect;//各ハンドを格納してある配列

	public ParticleSystem releaseEffect;//リリース時に出るエフェクト
	public ParticleSystem releaseFirstEffect;//リリースボタンを押した時に出るエフェクト
	public NumberSpriteManager mNumberSpriteManager;//残高数のスプライトマネージャもアタッチ
	/// <summary>
	/// Read by StartReleaseDirection, which is started by name and takes no arguments.
	/// </summary>
	int mReleaseNo;//ハンドリリース画面で何番のハンドをタップ操作しているか

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Init runs on the first Update rather than in Start, and isInit keeps it to one run.
		if(!isInit) Init();
		SetArrow();
		if(Input.GetKeyDown(KeyCode.Home)||Input.GetKeyDown(KeyCode.Escape)||Input.GetKeyDown(KeyCode.Menu)) TitleButtonDown();
	}

	private void Init()
	{
		//カメラ位置のアンカーの初期位置を取得
		for(int i = 0; i < mCameraPos.Length;i++)
		{
			mCameraPos[i] = cameraAnchor[i].transform.position;
		}
		// The saved stage page indexes mCameraPos directly, so the camera starts on the last page
		// viewed.
		int pageNo = PlayerPrefs.GetInt(Define.SAVE_SELECT_STAGE,0);
		mBeforePageNo = pageNo;
		Camera.main.transform.position = mCameraPos[pageNo];
		
		SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("Title", 0.9f, 0f);
		AdManager.Instance.ShowBanner(AdManager.BANNER_POS.BOTTOM, true);
		// With 15 stages per page, saved stage 37 gives floor(37/15) = 2; the value is only
		// logged.
		int stWaitNo = Mathf.FloorToInt(PlayerPrefs.GetInt(Define.SAVE_SELECT_STAGE_NO,0) / 15f);//一番最初に選択可能なステージ

		Debug.Log("ハンドセレクト　: " + PlayerPrefs.GetInt(Define.SAVE_SELECT_HAND,0)+"ページに自動移動" );
		Debug.Log("ステージセレクト: " + stWaitNo + "ページに自動移動");

		// While GameManager.isHandSelect is false the hand panel opens with the point total shown;
		// once SelectHand has set it, the stage panel opens instead.
		if(!SingletonMonoBehaviour<GameManager>.Instance.isHandSelect)
		{
			mHandSelectPanel.SetActive(true);
			ChangePage(true);
			mStageSelectPanel.SetActive(false);
			mNumberSpriteManager.SetNumber(SingletonMonoBehaviour<GameManager>.Instance.Point.ToString(), -1, -1, NumberSpriteManager.FONT_TYPE.MAX);
		}
		else
		{
			mStageSelectPanel.SetActive(true);
			ChangePage(false);
			mHandSelectPanel.SetActive(false);
		}

		isInit = true;
	}

	/// <summary>
	/// Only logs the saved hand page when isHand is true; it changes no panel or page.
	/// </summary>
	private void ChangePage(bool isHand = false)
	{
		if(isHand)
		{
			Debug.Log("ハンドセレクト　: " + PlayerPrefs.GetInt(Define.SAVE_SELECT_HAND,0)+"ページに自動移動" );
		}
	}

	private void TouchHand()
	{
		if (Input.GetMouseButtonDown(0))
		{
			// Only a press within 0.1 of the vertical centre counts: posY 0.55 gives 0.05 and
			// presses the hand, posY 0.65 gives 0.15 and does not.
			float posY = Camera.main.ScreenToViewportPoint(Input.mousePosition).y;
			if(Mathf.Abs(posY-0.5f) < 0.1f)				mHandSelect[mScrollManagerHand.GetNowAnchorNo()].Hand(true);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			// Release calls Hand(false) on the current hand at any pointer position.
			mHandSelect[mScrollManagerHand.GetNowAnchorNo()].Hand(false);
		}
	}

	private void SetArrow()
	{
		if(mStageSelectPanel.activeSelf)
		{
			//ステージ選択画面
			if(mBeforePageNo != mScrollManagerStage.GetNowAnchorNo() && mScrollManagerStage.GetNowAnchorNo() < 4  )
			{
				iTween.MoveTo(Camera.main.gameObject,mCameraPos[mScrollManagerStage.GetNowAnchorNo()],0.3f);
				//最後に選択したステージのページ数を保存
				PlayerPrefs.SetInt(Define.SAVE_SELECT_STAGE, mScrollManagerStage.GetNowAnchorNo());
			}

			mBeforePageNo = mScrollManagerStage.GetNowAnchorNo();
			// The left arrow hides on page 0 and the right arrow on page 3, the first and last
			// stage pages.
			if(mScrollManagerStage.GetNowAnchorNo() == 0){
				if(mLeftArrowStage.gameObject.activeSelf) {mLeftArrowStage.gameObject.SetActive(false);}
			}
			else{
				mLeftArrowStage.gameObject.SetActive(true);
			}
			
			if(mScrollManagerStage.GetNowAnchorNo() == 3){
				if(mRightArrowStage.gameObject.activeSelf) {mRightArrowStage.gameObject.SetActive(false);}
			}
			else{
				mRightArrowStage.gameObject.SetActive(true);
			}
		}
		else
		{
			//ハンドセレクト画面
			TouchHand();
			int nowAnchorNo = mScrollManagerHand.GetNowAnchorNo();
			string str;
			// The sprite name follows unlock state and language, e.g. a locked hand on an English
			// system uses Release_english.
			if(!Define.IsEnglishLanguage())
			{
				str = (SingletonMonoBehaviour<GameManager>.Instance.isUnlockHand[nowAnchorNo]) ? "Return" : "Release";
			}
			else
			{
				str = (SingletonMonoBehaviour<GameManager>.Instance.isUnlockHand[nowAnchorNo]) ? "Return_english" : "Release_english";
			}
			mButtonSprite.SetSprite(str);
		}
	}

	//================
	// ステージ関連
	//================	

	private void RightButtonDownStage()
	{
		// Ignored while the hand scroller is disabled, as it is while the release dialog is open.
		if(mScrollManagerHand.GetDisableFlg()) return;
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button_01", 0f);
		int nowAnchorNo = mScrollManagerStage.GetNowAnchorNo() + 1;
		mScrollManagerStage.ForcingMove(nowAnchorNo);
	}

	private void LeftButtonDownStage()
	{
		if(mScrollManagerHand.GetDisableFlg()) return;
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button_01", 0f);
		int nowAnchorNo = mScrollManagerStage.GetNowAnchorNo() - 1;
		mScrollManagerStage.ForcingMove(nowAnchorNo);
	}
	
	private void TitleButtonDown()
	{
		// Checked here as well so key presses during a fade neither save the page nor play the
		// sound again.
		if(SingletonMonoBehaviour<FadeManager>.Instance.isFading) return;

		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Title");
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button2_01", 0f);
		int nowAnchorNo = mScrollManagerStage.GetNowAnchorNo();
		//最後に選択したステージのページ数を保存
		PlayerPrefs.SetInt(Define.SAVE_SELECT_STAGE, nowAnchorNo);
		ChangePage(true);
	}

	//==============
	// ハンド関連
	//==============

	private void BackButtonDown()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button2_01", 0f);
		int nowAnchorNo = mScrollManagerHand.GetNowAnchorNo();
		//最後に選択したハンドのページ数を保存
		PlayerPrefs.SetInt(Define.SAVE_SELECT_HAND, nowAnchorNo);
		
		mStageSelectPanel.SetActive(true);
		ChangePage(false);
		mHandSelectPanel.SetActive(false);
	}
	
	private void RightButtonDownHand()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button_01", 0f);
		// Paging wraps: right from the last hand (MAX_HAND - 1 = 15) goes to 0, and left from 0
		// goes to 15.
		if(mScrollManagerHand.GetNowAnchorNo() == Define.MAX_HAND - 1) 
		{
			mScrollManagerHand.ForcingMove(0);
		}
		else
		{
			int nowAnchorNo = mScrollManagerHand.GetNowAnchorNo() + 1;
			mScrollManagerHand.ForcingMove(nowAnchorNo);
		}
	}

	private void LeftButtonDownHand()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button_01", 0f);
		if(mScrollManagerHand.GetNowAnchorNo() == 0) 
		{
			mScrollManagerHand.ForcingMove(Define.MAX_HAND - 1);
		}
		else
		{
			int nowAnchorNo = mScrollManagerHand.GetNowAnchorNo() - 1;
			mScrollManagerHand.ForcingMove(nowAnchorNo);
		}
	}
		
	public void SelectStage()
	{
		if(SingletonMonoBehaviour<FadeManager>.Instance.isFading) return;
		// When the loaded scene is StageSelect, FadeManager pauses this fade to Main for a native
		// ad.
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Main",0.5f);
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button2_01", 0f);
	}

			
	public void SelectHand()
	{
		// Taps are ignored while the hand scroller moves or once its scroll length exceeds 5.
		if(mScrollManagerHand.GetScrollFlg() || mScrollManagerHand.GetScrollLength() > 5 ) return;
		//ハンドを選択する時の処理
		//まず解放されているかを確認
		int handNo = mScrollManagerHand.GetNowAnchorNo();
		if(SingletonMonoBehaviour<GameManager>.Instance.isUnlockHand[handNo])
		{
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button_01", 0f);
			SingletonMonoBehaviour<GameManager>.Instance.selectHandNo = mScrollManagerHand.GetNowAnchorNo();
			Debug.Log("保存");
			// Setting isHandSelect makes Init open the stage panel instead of the hand panel next
			// time.
			SingletonMonoBehaviour<GameManager>.Instance.isHandSelect = true;
			//最後に選択したハンドのページ数を保存
			int page = mScrollManagerHand.GetNowAnchorNo();
			PlayerPrefs.SetInt(Define.SAVE_SELECT_HAND, page);
			
			mStageSelectPanel.SetActive(true);
			ChangePage(false);
			mHandSelectPanel.SetActive(false);
		}
		else
		{
			// A locked hand costing more than the current points opens the shortage panel;
			// otherwise a confirm dialog opens and the scroller stays disabled until HandRelease
			// or HandNotRelease re-enables it.
			if(SingletonMonoBehaviour<GameManager>.Instance.Point < mHandSelect[handNo].mReleasePoint)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button_01", 0f);
				mPointNonePanel.SetActive(true);
			}
			else
			{
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button_01", 0f);
				if(!Define.IsEnglishLanguage())
				{
					mReleaseDialogText1.text = mHandSelect[handNo].mHandName;
					// Japanese text puts the hand name first; English reads Unlock, then the name
					// and " ?".
					mReleaseDialogText2.text = "を解放しますか？";
				}
				else
				{
					mReleaseDialogText1.text = "Unlock";
					mReleaseDialogText2.text = mHandSelect[handNo].mHandNameEnglish + " ?";
				}
				mHandReleasePanel.SetActive(true);
				mScrollManagerHand.SetDisableFlg(true);
			}
		}
	}

	public void HandSelectButtonDown()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button_01", 0f);
		int nowAnchorNo = mScrollManagerStage.GetNowAnchorNo();
		//最後に選択したステージのページ数を保存
		PlayerPrefs.SetInt(Define.SAVE_SELECT_STAGE, nowAnchorNo);
		
		mHandSelectPanel.SetActive(true);
		ChangePage(true);
		mStageSelectPanel.SetActive(false);
		mNumberSpriteManager.SetNumber(SingletonMonoBehaviour<GameManager>.Instance.Point.ToString(), -1, -1, NumberSpriteManager.FONT_TYPE.MAX);
	}

	public void PointNoneButtonDown()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button_01", 0f);
		mPointNonePanel.SetActive(false);
	}

	//現在選択されているハンドを解放
	public void HandRelease()
	{
		int handNo = mScrollManagerHand.GetNowAnchorNo();

		// The hand number is zero-padded to three digits, so hand 7 is stored as
		// SAVE_HAND_ISUNLOCK007.
		PlayerPrefs.SetInt(Define.SAVE_HAND_ISUNLOCK+handNo.ToString("000"), 1);
		SingletonMonoBehaviour<GameManager>.Instance.isUnlockHand[handNo] = true;
		SingletonMonoBehaviour<GameManager>.Instance.Point -= mHandSelect[handNo].mReleasePoint;
		Debug.Log(SingletonMonoBehaviour<GameManager>.Instance.Point);
		// Point is already reduced, so the counter rolls from Point plus the cost down to the new
		// Point, e.g. 1000 to 700 for a cost of 300.
		StartCoroutine(PointDirection(SingletonMonoBehaviour<GameManager>.Instance.Point+mHandSelect[handNo].mReleasePoint,SingletonMonoBehaviour<GameManager>.Instance.Point));

		mHandReleasePanel.SetActive(false);
		mScrollManagerHand.SetDisableFlg(false);
		
		// Parenting the effect to the unlocked hand makes the local positions in
		// StartReleaseDirection relative to that hand.
		releaseEffect.transform.SetParent(mHandSelect[handNo].transform);
		releaseEffect.transform.localPosition = Vector3.zero;
		mReleaseNo = handNo;
		StartCoroutine("StartReleaseDirection");
	}

	public void HandNotRelease()
	{
		mHandReleasePanel.SetActive(false);
		mScrollManagerHand.SetDisableFlg(false);
	}

	IEnumerator StartReleaseDirection()
	{
		releaseFirstEffect.Play();
		yield return new WaitForSeconds(0.5f);
		// The lock image goes 0.5s after the first effect starts, then the second effect rises
		// from y -300 to 100 over 1s.
		mHandSelect[mReleaseNo].DeleteLockImage();

		float moveTime = 1.0f;
		float timeCnt = 0.0f;
		Vector3 fromPos = new Vector3(0f,-300f,0f);
		Vector3 toPos = new Vector3(0f,100f,0f);
		releaseEffect.transform.localPosition = fromPos;
		releaseEffect.Play();

		while(timeCnt < moveTime)
		{
			timeCnt += Time.deltaTime;
			float lerp = timeCnt/moveTime;
			// Vector3.Lerp clamps t to 0..1, so an overshooting last frame still ends exactly at
			// toPos.
			Vector3 pos = Vector3.Lerp(fromPos,toPos,lerp);
			releaseEffect.transform.localPosition = pos;

			yield return 0;
		}
		releaseEffect.Stop();
	}

	//==============
	//　ポイント用　
	//==============

	//動画を再生
	//──────╂────────────────────
	public void PointGetButton()
	{
		AdManager.Instance.PlayVideoAd();
	}

	//動画終了後に200ポイント進呈
	//───────╂───────────────────
	public void PointGet()
	{
		mPointGetWindow.gameObject.SetActive(true);
		mPointGetWindow.StartDirection();
		// The roll starts before Point is raised; the SetNumber below shows the final total at
		// once, but the coroutine overwrites it on later frames until it finishes.
		StartCoroutine(PointDirection(SingletonMonoBehaviour<GameManager>.Instance.Point,SingletonMonoBehaviour<GameManager>.Instance.Point+200));
		SingletonMonoBehaviour<GameManager>.Instance.Point += 200;		
		mNumberSpriteManager.SetNumber(SingletonMonoBehaviour<GameManager>.Instance.Point.ToString(), -1, -1, NumberSpriteManager.FONT_TYPE.MAX);
	}

	IEnumerator PointDirection(int startNum,int endNum)
	{
		float rollTime = 1.0f;
		float timeCnt = 0.0f;
		
		while(timeCnt < rollTime)
		{
			float lerp = timeCnt/rollTime;
			// num = floor((end - start) * t) + start, so 500 to 700 at t 0.25 shows 550, and 1000
			// to 700 at t 0.5 shows 850.
			int num = Mathf.FloorToInt((endNum-startNum)*lerp)+startNum;
			mNumberSpriteManager.SetNumber(num.ToString(), -1, -1, NumberSpriteManager.FONT_TYPE.MAX);
			timeCnt += Time.deltaTime;
			yield return 0;
		}
		// The loop stops once timeCnt reaches 1, before t hits 1, so this last write uses
		// GameManager.Point to land on the exact total.
		mNumberSpriteManager.SetNumber(SingletonMonoBehaviour<GameManager>.Instance.Point.ToString(), -1, -1, NumberSpriteManager.FONT_TYPE.MAX);
	}
}
