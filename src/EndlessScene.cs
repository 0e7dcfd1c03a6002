/*
 * Runs an endless tablecloth-pulling game in which each cleared table is replaced by a new one 10
 * units further along x. Start picks a random stage prefab and builds its table, cloth, floor
 * material, camera pose, light and list of TableObj items, then either pauses behind a first-time
 * help sprite or calls Init, which starts the intro and the 30-second timer. Each frame, Update
 * sorts cloth vertices into meshPos, places the hand sprites and ticks the timer, then turns
 * touches into hand-collider moves and forces on items. Once isCheck is latched, CheckGameClear
 * relies on the flags set by the CheckTime coroutine. A clear calls CreateTable, which builds the
 * next stage and adds 1.5 seconds; running out of time or leaving items on the cloth ends in
 * StateGameOver.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EndlessScene : MonoBehaviour {

	/// <summary>
	/// Base time unit: the timer starts at LIMIT_TIME*6 = 30 seconds and is clamped to that
	/// ceiling, and GameClear compares time since "Go" against it.
	/// </summary>
	private const float LIMIT_TIME = 5.0f;	//残り時間

    //カメラ
	public Camera mTk2dCamera;		//手のアニメーションに使用する

    //その他
	public tk2dSprite mStartDirectionNo;
	public tk2dSprite mCameraFlashImage;
	/// <summary>
	/// Receives pullClothNum when the game-over sequence starts.
	/// </summary>
	public GameOverEndless mGameOver;

	//インスペクター
	public tk2dSprite[] handSprite;
	/// <summary>
	/// Attached to the cloth in StateGameOver; it is moved 10 units in x with each new table so it
	/// stays with the current cloth.
	/// </summary>
	public Collider  	mClothFreezCol;
	public GameObject 	gamePausePanel;
	public GameObject 	gameclearPanel;
	public GameObject 	gameoverPanel;
	public GameObject 	stageAnchor;
	/// <summary>
	/// Read at index tableNum-1, and tableNum stays 1 here, so only element 0 sets the z line that
	/// both hands must cross.
	/// </summary>
	public GameObject[] handOverAnchor;
	public GameObject[] handObj;
	public GameObject[] clothAnchor;
	public GameObject[] clothObj;
	/// <summary>
	/// HandMove parses this text as a float each move, so it must always hold a number; it keeps
	/// the largest clamped pullSpeed.y seen.
	/// </summary>
	public TextMesh		massCntText;
	public TextMesh		timeCntText;
	public TextMesh		mLimitTimeText;
	public Material[] 	mClothMat;
	public Material[] 	mFloorMat;
	public MeshRenderer mFloorMesh;
	public Light 		directionalLight;
	public GameObject	mFirstSprite;
	/// <summary>
	/// Mirrors percentZ from the last Attenuation call, so it stays within 0..1.
	/// </summary>
	[Range(0,1)]public float mPercent;
	/// <summary>
	/// Start picks from indices 0..14, CreateTable from the whole array, and debug rounds from
	/// index 15 upward.
	/// </summary>
	public GameObject[] stagePrf;
	
	public enum _handNo   { Right, Left };
	
	/// <summary>
	/// Largest touch deltaPosition magnitude, in pixels per frame, since the last grab;
	/// CheckGameClear plays the pull sound only when it exceeds 6.
	/// </summary>
	private float touchDeltaPosMax;
	private float touchDeltaTime;
	/// <summary>
	/// Remaining seconds; decreased in TimeCountDown and raised by 1.5 per cleared table.
	/// </summary>
	private float mLimitTimeCnt;
	/// <summary>
	/// Accumulated by TouchEndJudge until mTouchCount is latched at 2.
	/// </summary>
	private float mTouchTime;
	/// <summary>
	/// Time.time at the "Go" sprite; GameClear measures elapsed time from here, across all tables.
	/// </summary>
	private float mFirstTouchTime;
	/// <summary>
	/// The stage's mPullSpeedPercent; Attenuation uses it as the pivot of its force curve and
	/// divides by it and by one minus it.
	/// </summary>
	private float mClearPullSpeed;
	private float mTouchTutorialTime;

	/// <summary>
	/// TouchEndJudge uses this as a latch by setting it to 2; CreateTable resets it to 0.
	/// </summary>
	private int mTouchCount;	//タッチした指の数

	/// <summary>
	/// Set only when StartDirection shows "Go"; Update, Pause and ScreenShotButtonDown do nothing
	/// until then.
	/// </summary>
	private bool isStart;
	/// <summary>
	/// Set by GameClear and StateGameOver and cleared by CreateTable; while it is set, Update skips
	/// the timer, input and clear checks.
	/// </summary>
	private bool isGameEnd;
	private bool isCheck;			//ゲームクリアの判定を開始する
	/// <summary>
	/// Set by CheckTime 1 or 1.5 seconds after it starts; until then CheckGameClear returns early.
	/// </summary>
	private bool isTimeCheck;		//オブジェクトの状態を確認中
	/// <summary>
	/// Set 3 seconds after isTimeCheck; once the cloth is judged pulled, this forces a clear even
	/// if items are still moving.
	/// </summary>
	private bool isTimeOver;		//オブジェクトの状態が確認できる限界の時間に達した false:未達 true:達成
	private bool isPause;			//ポーズ中か true:ポーズ 中 false:ポーズ中ではない

	private bool isColClothCheck;	//オブジェクトの状態確認済みか false:状態確認してない true:確認済み
	private bool isPull;			//布を動かしているか true:布を動かしている false:布が機能して無い
	private bool isPlaySE;			//手が重なったときのSEを再生したか
	/// <summary>
	/// Set when CheckTime starts, so CheckGameClear starts it only once per table.
	/// </summary>
	private bool isStartCheckTime;

	/// <summary>
	/// Update does nothing until Init sets this, which means the help screen blocks the game loop.
	/// </summary>
	public bool isInit;

    //布
	private InteractiveCloth	mClothInteractive;

	//手に関するもの
	private bool[] 		isHandActive = new bool[2];
	/// <summary>
	/// Hand components of handObj; their local positions are compared with mDefHandPos to decide
	/// activation.
	/// </summary>
	private Hand[] 		hand = new Hand[2];
	private GameObject	moveHandObj;		//動かしている手
	private Vector3		lastPos;			//タッチしている指の最後の位置
	
	//オブジェクト
	public GameObject handAnchor;			//手を格納
	/// <summary>
	/// The scene's table is used only for its position in Start; after that this field holds the
	/// current instantiated table.
	/// </summary>
	public GameObject table;				//机のオブジェクト
	public GameObject[] tablePrf;
	/// <summary>
	/// Shifted 10 units in x per table; this is a separate object from the clothAnchor array.
	/// </summary>
	public GameObject clothAncho;
	/// <summary>
	/// Replaced by a clone 80 units further along x once the current table passes it; older floor
	/// pieces are left in place.
	/// </summary>
	public GameObject mFloorObj;
	public GameObject mLimitTimeBack;
	public TextMesh timePlusText;
	public ClearDirection clearEffect;

	private readonly float TOUCH_LIMIT_TIME = 2f;	//タッチしている指が片方になってから、タッチしている判定になるまでの猶予時間
	/// <summary>
	/// Hand x bounds in ClampHandPos: the right hand stays within [0.5, 4] and the left within [-4,
	/// -0.5].
	/// </summary>
	private readonly float MAX_X = 4;
	private readonly float MIN_X = 0.5f;
	/// <summary>
	/// Raw touch deltas are clamped to ±200 pixels per frame on each axis before they are scaled.
	/// </summary>
	private readonly float MAX_PULL_SPEED_X = 200;
	private readonly float MAX_PULL_SPEED_Z = 200;
	private readonly float LIGHT_ON = 0.5f;
	private readonly float LIGHT_OFF = 0.2f;
	private readonly float PULL_SPEED_X = 2f;	//指の動きの倍数を記録しておく
	/// <summary>
	/// Vertical finger motion moves the hand in z at twice the rate of horizontal motion in x; for
	/// example, a delta of (10, 20) px gives (20, 0, 80) times deltaTime.
	/// </summary>
	private readonly float PULL_SPEED_Z = 4f;

    /// <summary>
    /// Force scale in Attenuation: 21 once the moving hand is active, 10 before.
    /// </summary>
    private float MAX_ADDVEC_ACTIVE = 21;
    private float MAX_ADDVEC_NONE = 10;

	//その他
	private readonly float[] cameraAngle = { 58.0f, 58.0f, 50.0f, 58.0f ,50.0f};
	private readonly Vector3[] cameraPos = 
			{	new Vector3(0f,17f,-2f)		//机の種類No.0
			,	new Vector3(0f,17f,-2f)		//机の種類No.1
			,	new Vector3(0f,16f,-3.5f)	//机の種類No.2
			,	new Vector3(0f,17f,-2f)		//机の種類No.3
			,	new Vector3(0f,16f,-3.5f)	//机の種類No.4
			};
	
	/// <summary>
	/// Rebuilt every frame by MeshPosUpdate, ordered from largest to smallest z.
	/// </summary>
	public Vector3[] meshPos = new Vector3[256];	//MeshRendererの座標を記録

	/// <summary>
	/// Hand local positions captured once in Start; CreateTable does not update them, so activation
	/// distance and the z cap are always measured from these.
	/// </summary>
	private Vector3[] mDefHandPos = new Vector3[2];

	private float mTimeCnt = LIMIT_TIME;
	/// <summary>
	/// Never changed here, so it always selects handOverAnchor[0].
	/// </summary>
	private int tableNum = 1;
	
	/// <summary>
	/// The current stage's items; Start and CreateTable fill it, and CreateTable clears it after
	/// freezing the old items.
	/// </summary>
	private List<TableObj> tableObjList = new List<TableObj>();				//オブジェクトのリスト
	/// <summary>
	/// Holds the touch deltaPosition, whose y (vertical screen motion) is used as world z by
	/// HandMove.
	/// </summary>
	public Vector3 pullSpeed = Vector3.zero;								//指の移動速度を記録
	/// <summary>
	/// Indexed by fingerId, which is why only fingers 0 and 1 are processed.
	/// </summary>
	private Touch[] mTouchInfo = new Touch[2];								//タッチしている指の情報
	/// <summary>
	/// The previously cleared table stays visible for one more round; CreateTable destroys it
	/// together with the items parented to it.
	/// </summary>
	private GameObject beforeTableObj;
	/// <summary>
	/// Keeps the random stage pick from repeating the previous stage.
	/// </summary>
	private int prevStageNo = -1;
	/// <summary>
	/// Number of cleared tables; passed to the game-over screen, and an interstitial is shown at 7
	/// or more.
	/// </summary>
	private int pullClothNum;

	private StageData mStageData;
	private int selectStageNo;

	private bool isDebug;		//DebugNewStage関数を呼んだ後に、isDebugをtrueにしてDebug用のステージを呼び出す

	/// <summary>
	/// Hands must be cached before the cloth is created, because the cloth attaches to their
	/// colliders. The stage index comes from Random.Range(0,15), so 0..14; School maps to table
	/// prefab 1, OldWood to 2, and any other type to 0.
	/// </summary>
	private void Start() {
		isHandActive[(int)_handNo.Right] = false;
		isHandActive[(int)_handNo.Left] = false;
        hand[(int)_handNo.Right]        = handObj[(int)_handNo.Right].GetComponent<Hand>();
        hand[(int)_handNo.Left]         = handObj[(int)_handNo.Left].GetComponent<Hand>();
		mDefHandPos[(int)_handNo.Right] = hand[(int)_handNo.Right].transform.localPosition;
		mDefHandPos[(int)_handNo.Left]  = hand[(int)_handNo.Left].transform.localPosition;

		// The right hand uses sprite _0; the left tries _1 and falls back to _0 when SetSprite
		// returns false.
		handSprite[0].SetSprite("Par_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_0");
		if( !handSprite[1].SetSprite("Par_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_1") ){
			handSprite[1].SetSprite("Par_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_0");
		}
		// A BGM volume strictly between 0 and 0.1 (such as the 0.01 set for stages without BGM) is
		// restored to 1 before the music starts.
		if(SingletonMonoBehaviour<AudioManager>.Instance.GetBGMVolume() > 0 && SingletonMonoBehaviour<AudioManager>.Instance.GetBGMVolume() < 0.1){
			SingletonMonoBehaviour<AudioManager>.Instance.ChangeBGMVolume(1);
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("Main");
		// Makes the pause panel bob 10 units up and down in a one-second ping-pong loop.
		iTween.MoveTo(gamePausePanel,iTween.Hash("y",gamePausePanel.transform.localPosition.y + 10,"looptype",iTween.LoopType.pingPong,"islocal",true,"time",1f, "easeType", iTween.EaseType.linear));
		prevStageNo = -1;
		prevStageNo = selectStageNo = Random.Range(0,15);
		int useTableNo = 0;
		if(stagePrf[selectStageNo].GetComponent<StageData>().tableType == StageData.TableType.School){
			useTableNo = 1;
		}else if(stagePrf[selectStageNo].GetComponent<StageData>().tableType == StageData.TableType.OldWood){
			useTableNo = 2;
		}else{
			useTableNo = 0;
		}
		// The new table takes the placeholder table's position, and the field then refers to the
		// instance.
		table = (GameObject)Instantiate(tablePrf[useTableNo],table.transform.position,Quaternion.identity);
		table.GetComponent<TableSet>().SetChair();
		GameObject useStagePrfObj = (GameObject)Instantiate(stagePrf[selectStageNo]);
		mStageData = useStagePrfObj.GetComponent<StageData>();
		useStagePrfObj.transform.SetParent(stageAnchor.transform);
		useStagePrfObj.transform.localPosition = Vector3.zero;
		
		mClearPullSpeed = mStageData.mPullSpeedPercent;
		int useTableType = (int)mStageData.tableType;
		int useFloorType = (int)mStageData.floorType;
		
		//床の変更処理
		mFloorMat[useFloorType].color = mStageData.GetFloorColor();
		mFloorMesh.renderer.material  = mFloorMat[useFloorType];
		
		//カメラの制御
		Camera.main.transform.eulerAngles = new Vector3(cameraAngle[useTableType],0,0);
		Camera.main.transform.localPosition = cameraPos[useTableType];
		
		if(SingletonMonoBehaviour<AudioManager>.Instance.isBgmVolume()){
			if(!mStageData.isBGM){
				SingletonMonoBehaviour<AudioManager>.Instance.ChangeBGMVolume(0.01f);
			}else{
				SingletonMonoBehaviour<AudioManager>.Instance.ChangeBGMVolume(1f);
			}
		}
		//clothの変更処理
		Vector3 useClothPos = clothAnchor[useTableType].transform.position;
		GameObject useClothObj = (GameObject)Instantiate(clothObj[useTableType],useClothPos,Quaternion.identity);
		mClothInteractive = useClothObj.GetComponent<InteractiveCloth>();
		mClothInteractive.AttachToCollider(handObj[(int)_handNo.Right].GetComponent<Collider>());
		mClothInteractive.AttachToCollider(handObj[(int)_handNo.Left].GetComponent<Collider>());
		ClothRenderer useClothRender = useClothObj.GetComponent<ClothRenderer>();
		useClothRender.material = mClothMat[(int)mStageData.clothType];
		useClothRender.material.color = mStageData.GetClothColor();
		
		if(mStageData.isLight){
			directionalLight.intensity = LIGHT_ON;
		}else{
			directionalLight.intensity = LIGHT_OFF;
		}
		
		//ステージ上のオブジェクトの制御
		float useObjMass = mStageData.mObjMass;
		foreach(Transform obj in useStagePrfObj.transform){
			TableObj tmpTableObj = obj.gameObject.GetComponent<TableObj>();
			if(tmpTableObj == null){
				tmpTableObj = obj.gameObject.AddComponent<TableObj>();
			}
			obj.rigidbody.mass = useObjMass;
			tmpTableObj.endlessScene = this;
			
			tableObjList.Add(tmpTableObj);
		}
		
		// On the first visit the flag is set, the game is paused and the help sprite is shown;
		// FirstButtonDown later hides it and calls Init.
		if(!SingletonMonoBehaviour<GameManager>.Instance.isFirstHelpPanel){
			SingletonMonoBehaviour<GameManager>.Instance.isFirstHelpPanel = true;
			Pauser.Pause();
			mFirstSprite.SetActive(true);
		}else{
			mFirstSprite.SetActive(false);
			Init();
		}
    }
	
	/// <summary>
	/// Pauser.Resume undoes the help-screen pause, and isInit is set last so Update starts only
	/// after meshPos and the 30-second timer are ready.
	/// </summary>
	private void Init(){
		StartCoroutine(WalkDirection());
		iTween.MoveTo(mLimitTimeBack,iTween.Hash("x",272,"islocal",true,"time",1f,"easetype",iTween.EaseType.easeOutQuint));
		
		StartCoroutine("StartDirection");
		MeshPosUpdate();
		mLimitTimeCnt = LIMIT_TIME * 6;
		Pauser.Resume();
		isInit = true;
	}
	
	private void FirstButtonDown(){
		mFirstSprite.SetActive(false);
		Init();
	}
	
	//歩きモーションの始点を同じにします
	private IEnumerator WalkDirection() {
		yield return new WaitForSeconds(0.5f);
		for( int i = 0; i < 2; i++ ) {
			Vector3 pos = Camera.main.WorldToScreenPoint(handObj[i].transform.position);
			Vector3 WorldPos = mTk2dCamera.ScreenToWorldPoint(pos);
			WorldPos.z = 20f;
			iTween.MoveTo(handSprite[i].transform.parent.gameObject,WorldPos, 2f);
		}
	}
	
	//毎フレームの更新
	private void Update() {
		// meshPos keeps updating during the countdown, before isStart.
		if(!isInit){return;}
		MeshPosUpdate();
		if(!isStart) return;
		HandSprite();

		// After a clear or game over, the back keys show an ad instead of toggling pause.
		if(isGameEnd){
			if( Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu) ){
				AdManager.Instance.ShowBead();
				Debug.Log("bead");
			}
			return;
		}
		TimeCountDown();
		//ポーズしている場合
		if(Pauser.isPause)return;
		DebugClear();
		InputTouch();
		CheckHandOver();
		if(isCheck) {
			CheckGameClear();
		}
		if( Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu) ){
			Pause();
		}
    }
	
	//MeshRendererの座標更新
	private void MeshPosUpdate() {
		Vector3[] tmpClothVertices = new Vector3[256];
		int cnt = 0;
		foreach( Vector3 useVec3 in mClothInteractive.vertices ) {
			cnt++;
			if(cnt == 255){
				break;
			}
			tmpClothVertices[cnt] = useVec3;
		}
		int start = 0;
		int end = 0;
		Vector3 temp = Vector3.zero;
		for( start = 0; start < tmpClothVertices.Length - 1; start++ ) {
			for( end = tmpClothVertices.Length - 1; end > start; end-- ) {
				if( tmpClothVertices[end - 1].z < tmpClothVertices[end].z ) {
					temp = tmpClothVertices[end];
					tmpClothVertices[end] = tmpClothVertices[end - 1];
					tmpClothVertices[end - 1] = temp;
				}
			}
		}
		meshPos = tmpClothVertices;
	}
	
	//残り時間のカウントダウン
	private void TimeCountDown() {
		if(!Pauser.isPause){
			// The clamp keeps the +1.5 bonus from pushing the timer past 30; for example, 29.5 +
			// 1.5 becomes 30 minus deltaTime.
			mLimitTimeCnt = Mathf.Clamp((mLimitTimeCnt - Time.deltaTime),0,(LIMIT_TIME*6));
		}
		if(!Define.IsEnglishLanguage()){
			mLimitTimeText.text = "残り " + mLimitTimeCnt.ToString("F1") + " 秒";
		}else{
			mLimitTimeText.text = "Time " + mLimitTimeCnt.ToString("F1") + " Sec";
		}
		// Alpha falls by 1 per second, so the text that CreateTable shows at full alpha fades out
		// in about a second.
		if(timePlusText.color.a > 0){
			timePlusText.color -=new Color(0,0,0,1)*Time.deltaTime;
		}
		// Update stops calling this once StateGameOver sets isGameEnd, so game over triggers once.
		if(mLimitTimeCnt <= 0){
			mLimitTimeBack.gameObject.SetActive(false);
			StateGameOver();
		}
	}
	
	/// <summary>
	/// タッチ時の処理
	/// </summary>
	private void InputTouch() {
		if(isCheck)return;	//このとき布の処理をしているので、trueなら入力できないようにする
		//フレームにて押されている指の数分ループ
		foreach(Touch touch in Input.touches) {
			//以下で利用できる指の数(fingerID)は２本なので、(0,1)以上の場合はブレークする
			int tmpFingerId =  touch.fingerId;
			// This uses break, not continue, so a finger with id 2 or more also stops processing
			// of any touches after it in the same frame.
			if(tmpFingerId >= 2) {
				break;
			}
			mTouchInfo[tmpFingerId] = touch;	//今回タッチしている指の情報を代入する
			// A touch exactly on the center line counts as the left hand.
			int useHandNo = (touch.position.x > Screen.width / 2f)? (int)_handNo.Right : (int)_handNo.Left;

			//タッチした座標が、画面の上から10%以内なら反応しない
			if(touch.position.y > Screen.height*0.9f){
				continue;
			}
			
			switch(touch.phase)
			{
			//タッチしたとき
			case TouchPhase.Began:
				if( useHandNo == (int)_handNo.Left ){
					if( !handSprite[useHandNo].SetSprite("Gur_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_1") ){
						handSprite[useHandNo].SetSprite("Gur_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_0");
					}
				}else{
					handSprite[useHandNo].SetSprite("Gur_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_0");
				}
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("cloth_catch_01");
				touchDeltaPosMax = 0f;
				break;
				
			//タッチ中
			case TouchPhase.Stationary:
			case TouchPhase.Moved:
				if( handSprite[useHandNo].GetTextureName() != "Gur_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_0" &&
					handSprite[useHandNo].GetTextureName() != "Gur_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_1" )
				{
					if( useHandNo == (int)_handNo.Left ){
						if( !handSprite[useHandNo].SetSprite("Gur_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_1") ){
							handSprite[useHandNo].SetSprite("Gur_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_0");
						}
					}else{
						handSprite[useHandNo].SetSprite("Gur_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_0");
					}
					touchDeltaPosMax = 0f;
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("cloth_catch_01");
				}
				// A Stationary touch gives a zero delta, which leads to no hand movement and no
				// force in Attenuation.
				pullSpeed = touch.deltaPosition;
				if( touchDeltaPosMax < pullSpeed.magnitude) {
					touchDeltaPosMax = pullSpeed.magnitude;
				}
				HandMove(useHandNo);
				//指が1本以上押されている場合は、ゲームクリア判定かゲームオーバー判定
				if(Input.touchCount >= 1) {
					TouchEndJudge();
				}
				break;
			//タッチを離したとき
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				touchDeltaTime = 0;
				if( useHandNo == (int)_handNo.Left ){
					if( !handSprite[useHandNo].SetSprite("Par_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_1") ){
						handSprite[useHandNo].SetSprite("Par_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_0");
					}
				}else{
					handSprite[useHandNo].SetSprite("Par_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_0");
				}
				break;
			}
		}	//end of foreach(Touch touch in Input.touches)
		
		if(Input.touchCount >= 1){	//押している指の本数が1本以上なら
			touchDeltaTime += Time.deltaTime;	//時間を記録する
		}
		
		// Lifting a finger after a hand has activated starts the clear check, and so does lifting
		// both.
		if( isHandActive[(int)_handNo.Right] || isHandActive[(int)_handNo.Left]){
			if( Input.touchCount <= 1 ){
				isCheck = true;
			}
		}
		return;
	}
	
	/// <summary>
	/// Latches mTouchCount at 2 after 2 seconds of held-touch frames or once either hand is active;
	/// after that it returns at once.
	/// </summary>
	private void TouchEndJudge() {
		if( mTouchCount == 2 )	return;
		mTouchTime += Time.deltaTime;
		if( mTouchTime >= TOUCH_LIMIT_TIME || isHandActive[(int)_handNo.Right] || isHandActive[(int)_handNo.Left] ) {
			mTouchCount = 2;
		}
	}

	//手のスプライトの位置を更新する
	private void HandSprite() {
		for( int i = 0; i < 2; i++ ) {
			Vector3 pos = Camera.main.WorldToScreenPoint(handObj[i].transform.position);
			Vector3 WorldPos = mTk2dCamera.ScreenToWorldPoint(pos);
			WorldPos.z = 20f;
			handSprite[i].transform.parent.transform.position = WorldPos;
		}
	}
	
	//手を動かす
	private void HandMove(int _handNo) {
		//値をクランプする
		pullSpeed.x = Mathf.Clamp(pullSpeed.x, -MAX_PULL_SPEED_X, MAX_PULL_SPEED_X);
		pullSpeed.y = Mathf.Clamp(pullSpeed.y, -MAX_PULL_SPEED_Z, MAX_PULL_SPEED_Z);
		if(float.Parse(massCntText.text) < pullSpeed.y){
			massCntText.text = pullSpeed.y.ToString();
		}
		//指が初期位置から0.8f離れてたら、機能させるようにする
		float useMaxLength = 0.8f;
		if( !isHandActive[_handNo] ) {
			float diff = Vector3.Distance(mDefHandPos[_handNo], hand[_handNo].transform.localPosition);
			float per  = Mathf.Clamp(diff/useMaxLength,0,1);
			if( per >= 1) {
				//指が既定の位置から"useMaxLength"分遠くなったら機能する状態になる
				isHandActive[_handNo] = true;
				Debug.Log("指が初期位置から " + useMaxLength.ToString() + " だけ離れました");
			}
		}
		//動かす量を調整する
		Vector3 tmpMoveVec = new Vector3(pullSpeed.x, 0, pullSpeed.y);	//指の移動量
		Vector3 tmpClampHandPos = ClampHandPos(_handNo, tmpMoveVec);		//現在の指の位置　の範囲で移動させる
		tmpMoveVec = MoveVec(_handNo, tmpClampHandPos, tmpMoveVec);		//手の移動量をデフォルトに戻す際に使用する
		// The other hand's index, since there are only indices 0 and 1.
		int anotherNum = 1- _handNo;

		if(Vector3.Distance(tmpClampHandPos, handObj[anotherNum].transform.localPosition) > 4.5f){
		}else{
			handObj[_handNo].transform.localPosition = tmpClampHandPos;
			Attenuation(tmpMoveVec,isHandActive[_handNo]);
		}
	}
	
	//手を動かす
	private void NewHandMove(int _handNo) {
		Vector3 tmpMoveVec = new Vector3(pullSpeed.x, 0, pullSpeed.y);	//指の移動量	
	}

	//次のターンへ
	private void CreateTable(bool _debug = false) {
		isHandActive[(int)_handNo.Right] = false;
		isHandActive[(int)_handNo.Left] = false;
		handAnchor.transform.localPosition += new Vector3(10.0f,0f,0f);
		hand[(int)_handNo.Right].transform.localPosition = new Vector3(1.8f, 7.5f, 2.55f);
		hand[(int)_handNo.Left].transform.localPosition  = new Vector3(-1.8f, 7.5f, 2.55f);
		mClothFreezCol.transform.localPosition += new Vector3(10.0f, 0f, 0f);
		clothAncho.transform.position += new Vector3(10.0f,0f,0f);
		// Old items are parented to the old table and frozen, child rigidbodies included, so they
		// stay as still scenery.
		foreach( TableObj tableObjs in tableObjList ) {
			tableObjs.transform.parent = table.transform;
			tableObjs.SetGameOver();
			tableObjs.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			foreach( Transform childObj in tableObjs.transform ) {
				if(childObj.rigidbody != null){
					childObj.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
				}
			}
		}
		tableObjList.Clear();
        stageAnchor.transform.position += new Vector3(10.0f,0f,0f);
		Vector3 tablePos = table.transform.position + new Vector3(10.0f,0.0f,0.0f);
		if(beforeTableObj != null){
			Destroy(beforeTableObj);
		}
		
		// The floor advances 80 units while tables advance 10, so a new floor piece appears about
		// every eight rounds.
		if(mFloorObj.transform.position.x < table.transform.position.x){
			mFloorObj = (GameObject)Instantiate(mFloorObj,mFloorObj.transform.position + new Vector3(80f,0f,0f),Quaternion.Euler(90f,0f,0f));
		}
		beforeTableObj = table;		//ゲームオーバーした際に削除する机を格納しておく
		Pauser.PauseObjClear();
		
		//通常ステージ
		if(!_debug){
			do{
				selectStageNo = Random.Range(0,stagePrf.Length);
			}while(prevStageNo == selectStageNo);
		}else{
			do{
				//デバックしてるオブジェクトが15番目からだから15以外は処理を飛ばすようにする
				selectStageNo = Random.Range(15,stagePrf.Length);
			}while(prevStageNo == selectStageNo);
			isDebug = false;
		}
		prevStageNo = selectStageNo;
		
		int useTableNo = 0;
		if(stagePrf[selectStageNo].GetComponent<StageData>().tableType == StageData.TableType.School){
			useTableNo = 1;
		}else if(stagePrf[selectStageNo].GetComponent<StageData>().tableType == StageData.TableType.OldWood){
			useTableNo = 2;
		}else{
			useTableNo = 0;
		}

		//新しいテーブルを作成
		table = (GameObject)Instantiate(tablePrf[useTableNo],tablePos,Quaternion.identity);
		table.GetComponent<TableSet>().SetChair();
		GameObject useStagePrfObj = (GameObject)Instantiate(stagePrf[selectStageNo]);
		mStageData = useStagePrfObj.GetComponent<StageData>();
		useStagePrfObj.transform.SetParent(stageAnchor.transform);
		useStagePrfObj.transform.localPosition = Vector3.zero;
		mClearPullSpeed = mStageData.mPullSpeedPercent;
		
		//ライトの制御
		if(mStageData.isLight){
			directionalLight.intensity = LIGHT_ON;
		}else{
			directionalLight.intensity = LIGHT_OFF;
		}
		if(SingletonMonoBehaviour<AudioManager>.Instance.isBgmVolume()){
			if(!mStageData.isBGM){
				SingletonMonoBehaviour<AudioManager>.Instance.ChangeBGMVolume(0.01f);
			}else{
				SingletonMonoBehaviour<AudioManager>.Instance.ChangeBGMVolume(1f);
			}
		}
		//ステージ上のオブジェクトの制御
		float useObjMass = mStageData.mObjMass;
		foreach(Transform obj in useStagePrfObj.transform){
			TableObj tmpTableObj = obj.gameObject.GetComponent<TableObj>();
			if(tmpTableObj == null){
				tmpTableObj = obj.gameObject.AddComponent<TableObj>();
			}
			obj.rigidbody.mass = useObjMass;
			tmpTableObj.endlessScene = this;
			
			tableObjList.Add(tmpTableObj);
		}
		
		//新しい布を変更
		Vector3 useClothPos = clothAnchor[(int)mStageData.tableType].transform.position;
		GameObject useClothObj = (GameObject)Instantiate(clothObj[(int)mStageData.tableType],useClothPos,Quaternion.identity);
		Destroy(mClothInteractive.gameObject);
		mClothInteractive = useClothObj.GetComponent<InteractiveCloth>();
		mClothInteractive.AttachToCollider(handObj[(int)_handNo.Right].GetComponent<Collider>());
		mClothInteractive.AttachToCollider(handObj[(int)_handNo.Left].GetComponent<Collider>());
		ClothRenderer useClothRender = useClothObj.GetComponent<ClothRenderer>();
		useClothRender.material = mClothMat[(int)mStageData.clothType];
		useClothRender.material.color = mStageData.GetClothColor();
		
		//以下ゲームを上手く進行させるためのbool分を初期化
		StopCoroutine("CheckTime");
		isPlaySE		= false;
		isCheck 		= false;
		isGameEnd 		= false;
		isTimeCheck		= false;
		isStartCheckTime= false;
		isPull			= false;
		isTimeOver		= false;
		isColClothCheck	= false;
		
		mTouchCount		= 0;
		touchDeltaTime = 0;

		timePlusText.color += new Color(0f,0f,0f,1f);
		// The bonus for each cleared table.
		mLimitTimeCnt+=1.5f;
		
		handSprite[0].SetSprite("Par_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_0");
		if( !handSprite[1].SetSprite("Par_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_1") ){
			handSprite[1].SetSprite("Par_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_0");
		}
	}

	//布の動きを指の動きに合わせて調整する
	private Vector3 ClampHandPos(int _handNo, Vector3 _moveVec){
		_moveVec.x *= PULL_SPEED_X;
		_moveVec.z *= PULL_SPEED_Z;
		int sign =  (handObj[_handNo].transform.localPosition.x > 0)? 1 : -1;
		Vector3 tmpClampHandPos = handObj[_handNo].transform.localPosition + _moveVec * Time.deltaTime;	//タッチ量を合わせる
		float useMax = (_handNo == 0)? MAX_X * sign : MIN_X * sign;	//最初の手の位置どおりにする
		float useMin = (_handNo == 0)? MIN_X * sign : MAX_X * sign;
		tmpClampHandPos.x = Mathf.Clamp(tmpClampHandPos.x, useMin, useMax);
		tmpClampHandPos.z = Mathf.Clamp(tmpClampHandPos.z, float.NegativeInfinity, mDefHandPos[_handNo].z + 0.5f);
		return tmpClampHandPos;
	}
	
	//デフォルトの場所へ戻すための移動
	private Vector3 MoveVec(int _handNo,Vector3 _diffPos,Vector3 _vec){
		int sign =  (handObj[_handNo].transform.localPosition.x > 0)? 1 : -1;
		float useMax = (_handNo == 0)? MAX_X * sign : MIN_X * sign;
		float useMin = (_handNo == 0)? MIN_X * sign : MAX_X * sign;
		Vector3 tmpMoveVec = _vec;
		if(_diffPos.x == useMin || _diffPos.x == useMax){
			tmpMoveVec.x = 0;
		}
		if(_diffPos.z == mDefHandPos[_handNo].z + 0.5f){
			tmpMoveVec.z = 0;
		}
		return tmpMoveVec;
	}

	//指の指で引っ張っているため、指が離れると布がチンッと戻る用
	private void Attenuation(Vector3 handVec,bool isHandActive = false) {
		float useMaxVec = (isHandActive)? MAX_ADDVEC_ACTIVE : MAX_ADDVEC_NONE;	//普通に指を動かしているなら
        Debug.Log(useMaxVec);
		float MAX_VELOCITY_X = 20;	//引っ張っている量の最大値X算出
		float MAX_VELOCITY_Z = 30;	//引っ張っている量の最大値Z算出
		handVec.x = Mathf.Clamp(handVec.x,-MAX_VELOCITY_X,MAX_VELOCITY_X);
		handVec.z = Mathf.Clamp(handVec.z,-MAX_VELOCITY_Z,MAX_VELOCITY_Z);
		
		//引っ張られている量を計算する。1 が最大まで引っ張れている状態。0.5で半分の引っ張り状態。
		float percentX = Mathf.Abs(handVec.x)/MAX_VELOCITY_X;
		float percentZ = Mathf.Abs(handVec.z)/MAX_VELOCITY_Z;
		mPercent = percentZ;
		//引っ張る方向のベクトルを出す
		Vector3 tmpHandVec = new Vector3(handVec.x,0,handVec.z).normalized;
		//進行方向へ対して垂直に引っ張る量を計算する
		float addPercentX = Mathf.Clamp(1-percentX,0,1);
		float addPercentZ = Mathf.Clamp(1-percentZ,0,1);
		float useMaxPullSpeed = mClearPullSpeed;
		float useAddPercent = 0;
		if(percentX < useMaxPullSpeed){
			useAddPercent = 1 - percentX/useMaxPullSpeed;
		}else{
			useAddPercent = (percentX-useMaxPullSpeed)/(1-useMaxPullSpeed);
		}
		addPercentX = useAddPercent;
		if(percentZ < useMaxPullSpeed){
			useAddPercent = 1 - percentZ/useMaxPullSpeed;
		}else{
			useAddPercent =(percentZ-useMaxPullSpeed)/(1-useMaxPullSpeed);
		}
		addPercentZ = useAddPercent;
		//最終的な移動量を計算する。
		tmpHandVec.x = tmpHandVec.x * addPercentX * useMaxVec;
		tmpHandVec.z = tmpHandVec.z * addPercentZ * useMaxVec;

		//布を減衰させる
		foreach( TableObj tableObjs in tableObjList) {
            Debug.Log(tableObjs.name);
			if( tableObjs.IsClothCollision(false) ) {
				float addVecPer = (1-addPercentZ);
                Debug.Log(addVecPer);
				Vector3 tmpAddVec = tableObjs.ranVec * addVecPer;
				tableObjs.rigidbody.AddForceAtPosition(tmpHandVec + tmpAddVec ,tableObjs.transform.position + new Vector3(0,0.5f,0));
			}
		}
	}
	
	private void TimeCount() {
	}
	
	//ゲーム開始前に表示する
	private IEnumerator StartDirection() {
		mStartDirectionNo.gameObject.SetActive(true);
		yield return new WaitForSeconds(1f);
		mStartDirectionNo.SetSprite("Count2");
		yield return new WaitForSeconds(1f);
		mStartDirectionNo.transform.SetLocalPositionX(mStartDirectionNo.transform.localPosition.x-30);
		mStartDirectionNo.SetSprite("Count1");
		yield return new WaitForSeconds(1f);
		mStartDirectionNo.transform.SetLocalPositionX(mStartDirectionNo.transform.localPosition.x+30);
		mStartDirectionNo.SetSprite("CountGo");
		mFirstTouchTime = Time.time;
		isStart = true;
		
		yield return new WaitForSeconds(1f);
		float fadeTimeCnt = 0f;
		float fadeTime = 0.3f;
		while(fadeTimeCnt < fadeTime){
			fadeTimeCnt += Time.deltaTime;
			float alpha = fadeTimeCnt/fadeTime;
			mStartDirectionNo.color = new Color(mStartDirectionNo.color.r,mStartDirectionNo.color.g,mStartDirectionNo.color.b,1-alpha);
			yield return 0;
		}
		mStartDirectionNo.gameObject.SetActive(false);
	}

	//エディタでのみ表示
	private void OnDrawGizmos() {
	}

	//手が特定の場所を越えたらゲームクリアの判定を開始する
	private void CheckHandOver() {
		// isCheck stays latched until CreateTable, so this test stops once the check starts.
		if(isCheck) return;
		float defZ = handOverAnchor[tableNum-1].transform.position.z;
		if(handObj[(int)_handNo.Right].transform.position.z < defZ) {
			if(handObj[(int)_handNo.Left].transform.position.z < defZ) {
				isCheck = true;
			}
		}
	}

	//ゲームクリアしたか判定
	private void CheckGameClear() {
		
		// touchDeltaPosMax is in screen pixels per frame from the last grab; the pull sound plays
		// once per table, as CreateTable resets isPlaySE.
		if(!isPlaySE && touchDeltaPosMax > 6.0f && isHandActive[(int)_handNo.Right] && isHandActive[(int)_handNo.Left]){
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("cloth_pull_01");
			isPlaySE = true;
		}
		
		// The first call starts CheckTime; the check then waits until isTimeCheck is set.
		if(!isTimeCheck){
			if(!isStartCheckTime){
				StartCoroutine("CheckTime");
			}
			return;
		}
		
		// Takes a single snapshot per table: the cloth counts as pulled only if every item reports
		// IsClothCollision(true), and an empty list also passes because 0 >= 0.
		if(!isColClothCheck){
			isColClothCheck = true;
			isPull = false;
			int count = 0;
			TableObj tmpTableObj = null;
			foreach(TableObj tableObj in tableObjList){
				if(tmpTableObj == null){
					tmpTableObj = tableObj;
				}else{
					if(tableObj.gameObject.transform.position.z < tmpTableObj.transform.position.z){
						tmpTableObj = tableObj;
					}
				}
				if( tableObj.IsClothCollision(true) ) {
					count++;
				}
			}

			//オブジェクトが1以上
			if(count >= tableObjList.Count) {
				//全てのオブジェクトが布と離れていた
				isPull = true;
			}

			isColClothCheck = true;
		}
		
		// Once pulled, the clear waits until every item's speed is below 0.06 and its angular
		// speed below 0.1, or until isTimeOver; a failed snapshot ends the game at once.
		if( isPull ) {
			Debug.Log("布とオブジェクトはある程度離れている");
			float tmpVelMagnitude=0;
			float tmpAngularVelMagnitude =0;
			foreach(TableObj tableObj in tableObjList){
				if(tmpVelMagnitude < tableObj.gameObject.rigidbody.velocity.magnitude){
					tmpVelMagnitude = tableObj.gameObject.rigidbody.velocity.magnitude;
				}
				if(tmpAngularVelMagnitude < tableObj.gameObject.rigidbody.angularVelocity.magnitude){
					tmpAngularVelMagnitude = tableObj.gameObject.rigidbody.angularVelocity.magnitude;
				}
			}
			
			float STOP_MAGNITUDE = 0.06f;
			float STOP_ANGLEMAGNITUDE = 0.1f;
			if( (tmpVelMagnitude < STOP_MAGNITUDE && tmpAngularVelMagnitude < STOP_ANGLEMAGNITUDE) || isTimeOver ) {
				GameClear();
			} else if(isTimeOver) {
				//タイムオーバー
				GameClear();
			}
			
		} else {
			//布に触れすぎ
			Debug.Log("まだ布と触れています");
			StateGameOver();
		}
    }
	
	//時間経過してからゲームクリアしたかの判定を取ります
	private IEnumerator CheckTime () {
		isStartCheckTime = true;
		float maxVelocity = 0;
		float maxAnglerVelocity = 0;
		foreach(TableObj obj in tableObjList){
			if(maxVelocity < obj.gameObject.rigidbody.velocity.magnitude){
				maxVelocity = obj.gameObject.rigidbody.velocity.magnitude;
			}
			if(maxAnglerVelocity < obj.gameObject.rigidbody.angularVelocity.magnitude){
				maxAnglerVelocity = obj.gameObject.rigidbody.angularVelocity.magnitude;
			}
		}
		float STOP_MAGNITUDE = 0.06f;		//止まったと判断する値
		float STOP_ANGLEMAGNITUDE = 0.1f;	//止まったと判断する値
		if(maxVelocity < STOP_MAGNITUDE && maxAnglerVelocity < STOP_ANGLEMAGNITUDE){
			yield return new WaitForSeconds(1f);
			isTimeCheck = true;	//止まったと判断する前にチェックが入らないように経過時間を作っている
			yield return new WaitForSeconds(3f);	//布の動きが止まるまでの時間
			isTimeOver = true;

		}else{
			yield return new WaitForSeconds(1.5f);
			isTimeCheck = true;	//布動かして4.5秒経過したらクリア近い判定にする
			yield return new WaitForSeconds(3f);	//布の動きが止まるまでの時間
			isTimeOver = true;
		}
	}
	
	//-------------------------------------------Public Fanc------------------------------------------------

	//ポーズの切り替え
	public void Pause(){
		if(isGameEnd){return;}
		if(!isStart){return;}
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button_01");
		if(Pauser.isPause){
		//ポーズ中ならゲーム再開させる
			Pauser.Resume();
			isPause = false;
			gamePausePanel.SetActive(false);
		}else{
		//ポーズ中じゃないならゲームポーズさせてポーズパネル表示
			Pauser.Pause();
			isPause = true;
			gamePausePanel.SetActive(true);
		}
	}

	//再開
	public void Resume() {
		Pause();
	}

	//リトライ
	public void Retry() {
		if(SingletonMonoBehaviour<FadeManager>.Instance.isFading) {return;}
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Endless",0.5f);
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button2_01");
		SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("Main",0.9f,0.5f);
		SceneChange();
	}
	
	//戻る処理
	public void TitleButtonDown() {
		if(SingletonMonoBehaviour<FadeManager>.Instance.isFading) {return;}
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Title",0.5f);
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button2_01");
		SceneChange();
	}
	
	//戻る処理
	public void MenuButtonDown() {
		if(SingletonMonoBehaviour<FadeManager>.Instance.isFading) {return;}
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("StageSelect",0.3f);
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button2_01");
		SceneChange();
	}

	//次のステージ
	public void NextButtonDown() {
		if(SingletonMonoBehaviour<FadeManager>.Instance.isFading) {return;}
		// Stage number 44 is the cap; otherwise the number is incremented and saved to
		// PlayerPrefs, and the button sound plays only on that path.
		if(SingletonMonoBehaviour<GameManager>.Instance.selectStageNo >= 44) {
			SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("StageSelect",0.5f);
		}else{
			SingletonMonoBehaviour<GameManager>.Instance.selectStageNo ++;
			PlayerPrefs.SetInt(Define.SAVE_SELECT_STAGE_NO ,SingletonMonoBehaviour<GameManager>.Instance.selectStageNo);
			SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Main",0.5f);
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button2_01");
		}
		SceneChange();
	}
	
	//ゲームクリア
	private void GameClear() {
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_win_01");
		pullClothNum ++;
		iTween.MoveTo(Camera.main.gameObject,Camera.main.transform.position + new Vector3(10.0f,0,0),1.0f);
		clearEffect.DirectionStart();
		bool isPullHandClear = false;
		bool isTimeClear = false;
		foreach(TableObj tableObj in tableObjList){
			if(tableObj.isNotFirstPosMove()){
				isPullHandClear = true;
				break;
			}
		}
		// Measured from "Go", so this includes all earlier tables.
		float timeProcessing = Time.time - mFirstTouchTime;
		if(timeProcessing < LIMIT_TIME){
			isTimeClear = true;
		}
		isGameEnd = true;
		CreateTable(isDebug);
	}
	
	//ゲームオーバー
	public void StateGameOver() {
		if(isGameEnd){return;}
		if( pullClothNum >= 7 ){
			AdManager.Instance.ShowInterstitial(1);
		}
		isGameEnd = true;
		mLimitTimeText.gameObject.SetActive(false);
		mLimitTimeBack.gameObject.SetActive(false);
		StartCoroutine("GameOverStart");
		mClothInteractive.AttachToCollider(mClothFreezCol);
	}
	private IEnumerator GameOverStart(){
		yield return new WaitForSeconds(1.0f);
		mGameOver.StartDirection(pullClothNum);
		gamePausePanel.SetActive(false);
		handSprite[(int)_handNo.Right].gameObject.SetActive(false);
		handSprite[(int)_handNo.Left].gameObject.SetActive(false);
		SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_lose_01");
		AdManager.Instance.ShowNativeAd(1,true,true);
	}
	
	//カメラボタンが押されたとき
	private void ScreenShotButtonDown() {
		if(!isStart){return;}
		StartCoroutine("CameraShot");
	}

	/// <summary>
	/// Hides the pause panel if shown and pauses. After end of frame it shows the screenshot, waits
	/// three frames, then fades a white flash in over 0.2 seconds, holds 0.5 seconds and fades out
	/// over 0.8.
	/// </summary>
	private IEnumerator CameraShot() {
		if(isPause){
			gamePausePanel.SetActive(false);
		}
		Pauser.Pause();
		yield return new WaitForEndOfFrame();
		ScreenShotManager.Instance.ShowScreenShot(true);
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		float cameraTimeCnt = 0f;
		float cameraFlashTime = 0.2f;
		float cameraFlashBackTime = 0.8f;
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("Camera");
		mCameraFlashImage.color = new Color(1,1,1,0);
		mCameraFlashImage.gameObject.SetActive(true);
		while(cameraTimeCnt < cameraFlashTime){
			cameraTimeCnt += Time.deltaTime;
			float alpha = cameraTimeCnt/cameraFlashTime;
			mCameraFlashImage.color = new Color(1,1,1,alpha);
			yield return 0;
		}
		cameraTimeCnt = cameraFlashBackTime;
		yield return new WaitForSeconds(0.5f);
		while(cameraTimeCnt > 0){
			cameraTimeCnt -= Time.deltaTime;
			float alpha = cameraTimeCnt/cameraFlashBackTime;
			mCameraFlashImage.color = new Color(1,1,1,alpha);
			yield return 0;
		}
		mCameraFlashImage.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Shared by scene-leaving buttons: resumes time and clears Pauser's objects before the load
	/// completes.
	/// </summary>
	private void SceneChange() {
		Pauser.Resume();
		Pauser.PauseObjClear();
		AdManager.Instance.ShowNativeAd(1,false,false);
	}

	//綺麗にする
	private void DebugClear() {
		if(Input.GetKeyDown(KeyCode.Space)) {
			handObj[0].transform.position = Vector3.zero;
			handObj[1].transform.position = Vector3.zero;
			isCheck = true;
		}
	}

	//デバック
	private void DebugNextStage() {
		if(SingletonMonoBehaviour<FadeManager>.Instance.isFading) {return;}
		if(SingletonMonoBehaviour<GameManager>.Instance.selectStageNo >= 44) {
			SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("StageSelect",0.5f);
		}else{
			SingletonMonoBehaviour<GameManager>.Instance.selectStageNo ++;
			PlayerPrefs.SetInt(Define.SAVE_SELECT_STAGE_NO ,SingletonMonoBehaviour<GameManager>.Instance.selectStageNo);
			SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Main",0.5f);
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button2_01");
		}
		SceneChange();
	}
	
	/// <summary>
	/// Like DebugClear, but also sets isDebug so the next CreateTable picks from index 15 upward.
	/// </summary>
	public void DebugNewStage() {
		handObj[0].transform.position = Vector3.zero;
		handObj[1].transform.position = Vector3.zero;
		isCheck = true;
		isDebug = true;
	}

}
