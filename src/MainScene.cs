/*
 * Runs one round of the cloth-pulling stage from setup to result. Start builds the stage chosen by
 * GameManager.selectStageNo and collects every child of the stage prefab into tableObjList. A
 * countdown coroutine sets isStart, and Update then mirrors the two 3D hands onto 2D sprites and
 * reads up to two touches; each touched hand is moved and pushes the cloth-touching objects
 * through Attenuation. Once isCheck is set, CheckGameClear runs each frame: it waits on CheckTime,
 * then ends in GameClear or StateGameOver, both of which set isGameEnd to stop further input. The
 * button handlers leave the scene through FadeManager after SceneChange resumes Pauser.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainScene : MonoBehaviour
{
    /// <summary>
    /// Seconds after "Go" within which a clear sets fastFlag in GameClear; it is also the starting
    /// and maximum value of mTimeCnt.
    /// </summary>
    const float LIMIT_TIME = 5.0f;			// 制限時間

    public Camera mTk2dCamera;
    public NumberSpriteManager numSprite;
    public tk2dSprite mStartDirectionNo;
    public tk2dSprite mCameraFlashImage;
    public GameClear mGameClear;
    public GameOver mGameOver;
    public tk2dSprite[] handSprite;
    public Collider mClothFreezCol;

    public GameObject gameSharePanel;
    public GameObject gamePausePanel;
    public GameObject gameclearPanel;
    public GameObject gameoverPanel;
    public GameObject stageAnchor;
    public GameObject[] handOverAnchor;

    public GameObject[] handObj;
    public TableSet[] tableObj;
    public GameObject[] clothAnchor;
    public GameObject[] clothObj;

    public TextMesh massCntText;
    public TextMesh timeCntText;

    public Material[] mClothMat;
    public Material[] mFloorMat;
    public MeshRenderer mFloorMesh;
    public Light directionalLight;

    [Range(0, 1)]
    public float mPercent;

    /// <summary>
    /// Largest TouchManager delta magnitude since the last grab; CheckGameClear plays the pull
    /// sound once this exceeds 6 and both hands are active.
    /// </summary>
    float touchDeltaPosMax = 0;
    float touchDeltaTime = 0.0f;
    float mTouchTime = 0.0f;                // 画面をシャトルが押している時間
    /// <summary>
    /// Set to Time.time when "Go" appears; GameClear subtracts it to measure how long the clear
    /// took.
    /// </summary>
    float mFirstTouchTime = 0.0f;           // クリア後に参照
    /// <summary>
    /// Taken from StageData.mPullSpeedPercent and used as rebound_value in Attenuation, where it
    /// splits the 0..1 speed ratio into two ranges; it must lie strictly between 0 and 1, or one of
    /// the two formulas divides by zero.
    /// </summary>
    float mClearPullSpeed;                  // クリアできる引っ張りの強さ
    float mTouchTutorialTime = 0.0f;
    /// <summary>
    /// TouchEndJudge sets this to 2 and then stops accumulating mTouchTime.
    /// </summary>
    int mTouchCount = 0;                    // タッチできる回数
    bool isStart = false;                   //スタート
    bool isGameEnd = false;                 // ゲームが終了したか
    /// <summary>
    /// Once true, InputTouch and CheckHandOver return early and Update calls CheckGameClear every
    /// frame.
    /// </summary>
    bool isCheck = false;
    /// <summary>
    /// Set by CheckTime 1 s after the check starts; until then CheckGameClear returns without
    /// judging.
    /// </summary>
    bool isTimeCheck = false;
    /// <summary>
    /// Set by CheckTime 4 s after the check starts; after that, CheckGameClear clears the stage
    /// even if objects are still moving.
    /// </summary>
    bool isTimeOver = false;
    bool isPause = false;
    /// <summary>
    /// Makes the cloth-contact count run only on the first judged frame; its result is kept in
    /// isPull.
    /// </summary>
    bool isColClothCheck = false;       // クリア判定：複数
    bool isPull = false;                // クリア判定：複数
    bool isPlaySE = false;
    bool isStartCheckTime = false;

    public GameObject[] stagePrf;
    InteractiveCloth mClothInteractive;
    GameObject moveHandObj;                 // クリアチェック用
    Vector3 lastPos;

    /// <summary>
    /// Refreshed every frame by MeshPosUpdate with cloth vertex positions sorted by descending z.
    /// </summary>
    public Vector3[] meshPos = new Vector3[256];
    // 各Stageのカメラ設定(y, cameraPos)
    private readonly float[] cameraAngle = { 58.0f, 58.0f, 50.0f };
    /// <summary>
    /// Indexed by the stage's tableType, so tableType must be 0, 1 or 2.
    /// </summary>
    private readonly Vector3[] cameraPos = {
        new Vector3(0, 17.00f, -2.00f),
        new Vector3(0, 17.00f, -2.00f),
        new Vector3(0, 16.00f, -3.50f) };

    #region 引っ張りの強さ、相殺など
    /// <summary>
    /// Used twice: the idle delay before the tutorial hint appears, and the hold time after which
    /// TouchEndJudge stops counting.
    /// </summary>
    private readonly float TOUCH_LIMIT_TIME = 2.0f;
    // y軸を軸に回転できるのは0.6でそれ以上はない
    private readonly float MAX_X = 4.0f;
    private readonly float MIN_X = 0.5f;

    /// <summary>
    /// Limits for the raw per-frame touch delta in pixels, applied before it becomes world
    /// movement.
    /// </summary>
    private readonly float MAX_PULL_SPEED_X = 200.0f;
    private readonly float MAX_PULL_SPEED_Z = 200.0f;

    private readonly float LIGHT_ON = 0.5f;
    private readonly float LIGHT_OFF = 0.1f;
    /// <summary>
    /// Strength of the push Attenuation gives table objects, chosen by whether the moving hand is
    /// active.
    /// </summary>
    float MAX_ADDVEC_ACTIVE = 21;
    float MAX_ADDVEC_NONE = 10;

    /// <summary>
    /// Multipliers that turn the clamped touch delta into world units per second in ClampHandPos.
    /// </summary>
    private readonly float PULL_SPEED_X = 2.0f;
    private readonly float PULL_SPEED_Z = 4.0f;
    #endregion
    /// <summary>
    /// Local start positions of both hands, captured in Start; they are the reference for the
    /// activation distance and the forward z limit.
    /// </summary>
    private Vector3[] mDefHandPos = new Vector3[2];
    private float mTimeCnt = LIMIT_TIME;
    private int tableNum = 1;

    // 2hand共通
    private bool[] isHandActive = new bool[2];    // 保管用
    private Hand[] hand = new Hand[2];
    private List<TableObj> tableObjList = new List<TableObj>();

    // Screenに触れている間の速度
    public Vector3 pullSpeed = Vector3.zero;
    /// <summary>
    /// Holds the touch for fingerId 0 or 1.
    /// </summary>
    private Touch[] mTouchInfo = new Touch[2];
    /// <summary>
    /// Right is 0 and Left is 1, matching the handObj, hand and handSprite indices.
    /// </summary>
    public enum _handNo { Right, Left, }
    public GameObject tutorialHand;
    public tk2dSpriteCollectionData spCollectionHand1;
    public tk2dSpriteCollectionData spCollectionHand2;

    void Start()
    {
        // 各HandでのActive状態を保持
        isHandActive[0] = false;
        isHandActive[1] = false;
        // The Hand components and start positions must be cached before any movement, because
        // HandMove and ClampHandPos compare against them.
        hand[0] = handObj[0].GetComponent<Hand>();
        hand[1] = handObj[1].GetComponent<Hand>();
        mDefHandPos[0] = hand[0].transform.localPosition;
        mDefHandPos[1] = hand[1].transform.localPosition;

        // ステージの番号に応じてスプライトを変更する
        // Hand numbers below 10 use the first sprite collection, and 10 and up use the second.
        tk2dSpriteCollectionData colData = (SingletonMonoBehaviour<GameManager>.Instance.selectHandNo < 10)
            ? spCollectionHand1
            : spCollectionHand2;
        handSprite[0].Collection = colData;
        handSprite[1].Collection = colData;

        // The right hand always uses the "_0" open sprite; the left hand tries "_1" and falls back
        // to "_0" when SetSprite reports failure, so a hand set without a separate left sprite
        // shows the same image on both sides.
        handSprite[0].SetSprite("Par_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_0");
        if (!handSprite[1].SetSprite("Par_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_1"))
        {
            handSprite[1].SetSprite("Par_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_0");
        }
        SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("Main", 0.9f, 0.0f);
        Debug.Log("bgm start");

        // GUIの移動
        iTween.MoveTo(numSprite.transform.parent.gameObject, iTween.Hash(
            "x", 270f, "y", 560f, "delay", 0.5f, "islocal", true));
        iTween.MoveTo(gamePausePanel, iTween.Hash(
            "y", gamePausePanel.transform.localPosition.y + 10,
            "looptype", iTween.LoopType.pingPong,
            "islocal", true,
            "time", 1.0f, "easeType", iTween.EaseType.linear));
        StartCoroutine("StartDirection");

        // Stage
        GameObject obj = (GameObject)Instantiate(stagePrf[SingletonMonoBehaviour<GameManager>.Instance.selectStageNo]);
        StageData mStageData = obj.GetComponent<StageData>();
        obj.transform.SetParent(stageAnchor.transform);
        obj.transform.localPosition = Vector3.zero;
        mClearPullSpeed = mStageData.mPullSpeedPercent;

        // tableType picks the active table, the camera angle and position, the cloth anchor and
        // the cloth prefab.
        int tableType = (int)mStageData.tableType;
        tableNum = tableType + 1;
        //テーブルの配置を行う
        tableNum = 1;
        tableObj[tableType].SetChair();
        // Only the table matching tableType stays active; every other entry in tableObj is
        // disabled.
        for (int i = 0; i < tableObj.Length; ++i)
        {
            tableObj[i].gameObject.SetActive((tableType == i) ? true : false);
        }

        // 床の設定
        int floorType = (int)mStageData.floorType;
        // Tints the chosen floor material with the stage color before giving it to the floor
        // renderer.
        mFloorMat[floorType].color = mStageData.GetFloorColor();
        mFloorMesh.renderer.material = mFloorMat[floorType];
        // カメラを設定
        Camera.main.transform.eulerAngles = new Vector3(cameraAngle[tableType], 0, 0);
        Camera.main.transform.localPosition = cameraPos[tableType];
        StartCoroutine(WalkDirection());

        // クロスを出現させる
        Vector3 clothPos = clothAnchor[tableType].transform.position;
        GameObject cloth = (GameObject)Instantiate(clothObj[tableType], clothPos, Quaternion.identity);
        // InteractiveCloth設定
        mClothInteractive = cloth.GetComponent<InteractiveCloth>();
        // Attaching the cloth to both hand colliders is what lets moving a hand drag the cloth.
        mClothInteractive.AttachToCollider(handObj[0].GetComponent<Collider>());
        mClothInteractive.AttachToCollider(handObj[1].GetComponent<Collider>());
        // ClothMaterial
        ClothRenderer clothRenderer = cloth.GetComponent<ClothRenderer>();
        clothRenderer.material = mClothMat[(int)mStageData.clothType];
        clothRenderer.material.color = mStageData.GetClothColor();

        // Stages with isLight use intensity 0.5 and all others use 0.1.
        if(mStageData.isLight)
        {
            directionalLight.intensity = LIGHT_ON;
        }
        else
        {
            directionalLight.intensity = LIGHT_OFF;
        }
        
        // TableObjectMaterialStart RigidBody.mass
        float mObjMass = mStageData.mObjMass;
        // 親Objとしてコレの中にTableObjのスクリプトを入れてください。
        foreach (Transform child in obj.transform)
        {
            // Every direct child of the stage prefab becomes a table object: a TableObj is added
            // when missing, its mass is set from the stage, and it gets a back reference to this
            // scene. Each child therefore needs a Rigidbody, because child.rigidbody is written
            // directly.
            TableObj tableObj = child.gameObject.GetComponent<TableObj>();
            if (tableObj == null)
                tableObj = child.gameObject.AddComponent<TableObj>();
            child.rigidbody.mass = mObjMass;
            tableObj.mainScene = this;
            tableObjList.Add(tableObj);
        }
        // 画面設定
        numSprite.SetNumber((SingletonMonoBehaviour<GameManager>.Instance.selectStageNo + 1).ToString("00"), -1, -1, NumberSpriteManager.FONT_TYPE.MAX);
        tutorialHand.SetActive(false);
        // Fills meshPos once before the first Update.
        MeshPosUpdate();
        // Resumes Pauser in case the scene was entered while it was paused.
        Pauser.Resume();
    }

    /// <summary>
    /// After 0.5 s, tweens each hand sprite over 2 s onto the screen position of its 3D hand. The
    /// tween ends at 2.5 s, before the countdown sets isStart at 3 s, after which HandSprite places
    /// the sprites every frame.
    /// </summary>
    IEnumerator WalkDirection()
    {
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < 2; ++i)
        {
            Vector3 pos = Camera.main.WorldToScreenPoint(handObj[i].transform.position);
            Vector3 WorldPos = mTk2dCamera.ScreenToWorldPoint(pos);
            // A fixed depth of 20 in front of the tk2d camera keeps the sprites on one layer.
            WorldPos.z = 20;
            iTween.MoveTo(handSprite[i].transform.parent.gameObject, WorldPos, 2.0f);
        }
    }

    /// <summary>
    /// The cloth mesh is sampled even before the start. After the game ends only the back, home and
    /// menu keys are handled, and while Pauser is paused input and clear checks are skipped.
    /// </summary>
    void Update()
    {
        MeshPosUpdate();

        if (!isStart)
        {
            return;
        }
        HandSprite();

        if (isGameEnd)
        {
            if (Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
            {
                // Back, home and menu keys after the round ends go to AdManager.ShowBead instead
                // of toggling pause.
                AdManager.Instance.ShowBead();
                Debug.Log("bead");
            }
            return;
        }

        if (Pauser.isPause)
        {
            return;
        }
        DebugClear();
        InputTouch();

        // CheckHandOver runs before CheckGameClear, so pulling both hands past the anchor starts
        // the clear check in the same frame.
        CheckHandOver();
        if (isCheck)
        {
            CheckGameClear();
        }

        // ポーズ時の処理
        if (Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
        {
            Pause();
        }
    }

    void MeshPosUpdate()
    {
        // Copies cloth vertices into a fresh 256-slot array, starting at slot 1 and stopping when
        // the count reaches 255. Slots left unfilled stay at Vector3.zero and are sorted along
        // with the rest.
        Vector3[] posList = new Vector3[256];
        int cnt = 0;
        foreach (Vector3 pos in mClothInteractive.vertices)
        {
            ++cnt;
            if (cnt == 255) break;
            posList[cnt] = pos;
        }
        int i = 0, j = 0;
        Vector3 temp = Vector3.zero;

        // A bubble sort that moves larger z toward the front, giving descending z. With 256 slots
        // it makes 256 × 255 / 2 = 32,640 comparisons every frame.
        for (i = 0; i < posList.Length - 1; i++)
        {
            for (j = posList.Length - 1; j > i; j--)
            {
                if (posList[j - 1].z < posList[j].z)
                {
                    temp = posList[j];
                    posList[j] = posList[j - 1];
                    posList[j - 1] = temp;
                }
            }
        }

        meshPos = posList;
    }


    /// <summary>
    /// タッチ入力
    /// </summary>
    void InputTouch()
    {
        if (isCheck)
        {
            return;
        }
        // On stage 0, the hint hand appears after 2 s without a Began, Moved or Stationary touch,
        // because each of those resets mTouchTutorialTime to 0 in the switch below.
        if (SingletonMonoBehaviour<GameManager>.Instance.selectStageNo == 0)
        {
            // チュートリアルなら
            mTouchTutorialTime += Time.deltaTime;
            if (mTouchTutorialTime > TOUCH_LIMIT_TIME && !tutorialHand.activeSelf)
            {
                tutorialHand.SetActive(true);
            }
            else if (mTouchTutorialTime <= TOUCH_LIMIT_TIME)
            {
                tutorialHand.SetActive(false);
            }
        }
        foreach (Touch touch in Input.touches)
        {
            // タッチ情報を保存(最大2つ)
            int fingerId = touch.fingerId;
            // This is a break, not a continue: the first touch with a fingerId of 2 or more ends
            // processing for the rest of this frame's touches.
            if (fingerId >= 2)
            {
                break;
            }
            mTouchInfo[fingerId] = touch;

            // The screen half picks the hand. On a 1080-wide screen, a touch at x = 700 controls
            // Right (0) and a touch at x = 400 controls Left (1).
            int handNo = (touch.position.x > Screen.width / 2f) ? (int)_handNo.Right : (int)_handNo.Left;

            // リセットボタン上の場合入力を受け付けない
            if (touch.position.y > Screen.height * 0.9f) {
                continue;
            }

            switch (touch.phase)
            {
                // Touchがスクリーン上で始まった
                case TouchPhase.Began:
                    if (SingletonMonoBehaviour<GameManager>.Instance.selectStageNo == 0)
                    {
                        mTouchTutorialTime = 0;
                    }
                    // The left hand prefers the "_1" grab sprite, with the same "_0" fallback used
                    // in Start.
                    if (handNo == 1)
                    {
                        if (!handSprite[handNo].SetSprite("Gur_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_1"))
                        {
                            handSprite[handNo].SetSprite("Gur_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_0");
                        }
                    }
                    else
                    {
                        handSprite[handNo].SetSprite("Gur_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_0");
                    }
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("cloth_catch_01");
                    touchDeltaPosMax = 0;
                    break;

                // AndStationaryは動かさず押しているだけのとき
                case TouchPhase.Moved:
                case TouchPhase.Stationary:
                    if (SingletonMonoBehaviour<GameManager>.Instance.selectStageNo == 0)
                    {
                        mTouchTutorialTime = 0;
                    }
                    // A finger that began in the ignored top band, or that slid across the screen
                    // midline, reaches here without a grab sprite. It is then treated as a new
                    // grab: the sprite is switched, the sound plays and touchDeltaPosMax restarts.
                    if (handSprite[handNo].GetTextureName() != "Gur_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_0" &&
                        handSprite[handNo].GetTextureName() != "Gur_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_1")
                    {
                        if (handNo == 1)
                        {
                            if (!handSprite[handNo].SetSprite("Gur_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_1"))
                            {
                                handSprite[handNo].SetSprite("Gur_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_0");
                            }
                        }
                        else
                        {
                            handSprite[handNo].SetSprite("Gur_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_0");
                        }
                        touchDeltaPosMax = 0;
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("cloth_catch_01");
                    }

                    pullSpeed = touch.deltaPosition;
                    // The maximum is tracked from TouchManager's delta for index 0, whichever
                    // touch is being handled.
                    if (touchDeltaPosMax < SingletonCustom<TouchManager>.Instance.GetDeltaPos(0).magnitude)
                    {
                        touchDeltaPosMax = SingletonCustom<TouchManager>.Instance.GetDeltaPos(0).magnitude;
                    }
                    // クリアできるぐらい大きく引っ張れているかどうか
                    HandMove(handNo);

                    // Always true inside the loop, so TouchEndJudge adds hold time once for every
                    // moving or stationary touch in a frame.
                    if (Input.touchCount >= 1)
                    {
                        TouchEndJudge();
                    }
                    break;

                // Touchが終了した
                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    touchDeltaTime = 0.0f;
                    if (handNo == 1)
                    {
                        if (!handSprite[handNo].SetSprite("Par_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_1"))
                        {
                            handSprite[handNo].SetSprite("Par_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_0");
                        }
                    }
                    else
                    {
                        handSprite[handNo].SetSprite("Par_" + SingletonMonoBehaviour<GameManager>.Instance.selectHandNo.ToString() + "_0");
                    }
                    break;
            }
        }
        EditorPull();

        if (Input.touchCount >= 1)
        {
            touchDeltaTime += Time.deltaTime;
        }

        // Once either hand has been activated and at most one finger is down, judging begins. A
        // single-finger drag that activates a hand therefore sets isCheck in the same frame,
        // because HandMove has just set the flag.
        if (isHandActive[0] || isHandActive[1])
        {
            if (Input.touchCount <= 1)
            {
                isCheck = true;
            }
        }
    }

    /// <summary>
    /// タッチを離したとき
    /// </summary>
    void TouchEndJudge()
    {
        // Adds time each frame a touch is held until 2 s pass or either hand activates; after
        // that, mTouchCount stays at 2 and the method returns at once.
        if (mTouchCount == 2)
        {
            return;
        }
        mTouchTime += Time.deltaTime;
        // ハンドがアクティブになったらそこからカウント。どちらかがアクティブになったら制限解除
        if (mTouchTime >= TOUCH_LIMIT_TIME || isHandActive[0] || isHandActive[1])
        {
            mTouchCount = 2;
        }
    }

    void HandSprite()
    {
        // Projects each 3D hand to screen space through the main camera, then back into world
        // space through the tk2d camera, so the 2D sprite sits over the 3D hand.
        for (int n = 0; n < 2; ++n)
        {
            Vector3 pos = Camera.main.WorldToScreenPoint(handObj[n].transform.position);
            Vector3 WorldPos = mTk2dCamera.ScreenToWorldPoint(pos);
            WorldPos.z = 20;
            handSprite[n].transform.parent.transform.position = WorldPos;
        }
    }


    /// <summary>
    /// Hand移動  引数の値によって左にあるのか右にあるのかを判断している
    /// </summary>
    /// <param name="_handNo">Index</param>
    void HandMove(int _handNo )
    {
        // Clampして最大値を決める
        pullSpeed.x = Mathf.Clamp(pullSpeed.x, -MAX_PULL_SPEED_X, MAX_PULL_SPEED_X);
        pullSpeed.y = Mathf.Clamp(pullSpeed.y, -MAX_PULL_SPEED_Z, MAX_PULL_SPEED_Z);
        // テスト的
        if (float.Parse(massCntText.text) < pullSpeed.y)
        {
            massCntText.text = pullSpeed.y.ToString();
        }
        float DEFF_DIST = 0.8f;

        if (isHandActive[_handNo] == false)
        {
            // 初期位置からの距離
            float t_dist = Vector3.Distance(mDefHandPos[_handNo], hand[_handNo].transform.localPosition);
            // t reaches 1 only when the hand is at least 0.8 units from its start. A distance of
            // 0.6 gives t = 0.75, so the hand stays inactive.
            float t = Mathf.Clamp(t_dist / DEFF_DIST, 0.0f, 1.0f);
            if (t >= 1.0f)
            {
                isHandActive[_handNo] = true;
            }
        }

        // 動ける速度に制限をかける
        Vector3 moveVec = new Vector3(pullSpeed.x, 0, pullSpeed.y);

        // 指定位置までしか動かないようにセーブ　clampHandPosは動かせるように移動させたポジション
        Vector3 clampHandPos = ClampHandPos(_handNo, moveVec);
        // ベクトルのチェック
        moveVec = MoveVec(_handNo, clampHandPos, moveVec);

        int enemyNo = 1 - _handNo;
        // The move is accepted only if the new position stays within 4.5 units of the other hand.
        // Otherwise this hand stays put and no push is applied this frame.
        if (Vector3.Distance(clampHandPos, handObj[enemyNo].transform.localPosition) <= 4.5f)
        {
            handObj[_handNo].transform.localPosition = clampHandPos;
            Attenuation(moveVec, isHandActive[_handNo]);
        }
    }

    /// <summary>
    /// どんな引っ張り方でも左右の空間的なものはあるので、相対的に見ればぶつけられる
    /// </summary>
    /// <param name="_handNo"></param>
    void NewHandMove(int _handNo)
    {
        Vector3 moveVec = new Vector3(pullSpeed.x, 0, pullSpeed.y);
    }
    void NewClampHandPos(int _handNo, Vector3 _moveVec)
    {

    }

    /// <summary>
    /// Example for the Right hand at x = 2: sign is 1 and the limits are [0.5, 4]. A pullSpeed.x of
    /// 100 becomes 200 and, at a deltaTime of 0.016, moves the hand by 3.2 to x = 5.2, which clamps
    /// to 4.
    /// </summary>
    Vector3 ClampHandPos(int _handNo, Vector3 _moveVec)
    {
        // スピード感を上げる
        _moveVec.x *= PULL_SPEED_X;
        _moveVec.z *= PULL_SPEED_Z;

        // + 側か - 側か判定
        int sign = (handObj[_handNo].transform.localPosition.x > 0) ? 1 : -1;

        // 動かしたポジションを生成
        Vector3 clampHandPos = handObj[_handNo].transform.localPosition + _moveVec * Time.deltaTime;

        // 動かせるポジションの制限をかける
        float MAX_LIMIT_X = (_handNo == (int)MainScene._handNo.Right) ? MAX_X * sign : MIN_X * sign;
        float MIN_LIMIT_X = (_handNo == (int)MainScene._handNo.Right) ? MIN_X * sign : MAX_X * sign;
        clampHandPos.x = Mathf.Clamp(clampHandPos.x, MIN_LIMIT_X, MAX_LIMIT_X);
        // z is capped at 0.5 in front of the start position and has no lower limit, so a hand can
        // be pulled back any distance.
        clampHandPos.z = Mathf.Clamp(clampHandPos.z, float.NegativeInfinity, mDefHandPos[_handNo].z + 0.5f);

        return clampHandPos;
    }

    Vector3 MoveVec(int _handNo, Vector3 _diffPos, Vector3 _vec)
    {
        int sign = (handObj[_handNo].transform.localPosition.x > 0) ? 1 : -1;
        // 動かせるポジションの制限をかける
        float MAX_LIMIT_X = (_handNo == (int)MainScene._handNo.Right) ? MAX_X * sign : MIN_X * sign;
        float MIN_LIMIT_X = (_handNo == (int)MainScene._handNo.Right) ? MIN_X * sign : MAX_X * sign;

        Vector3 clampVec = _vec;

        // Exact equality works because Mathf.Clamp returns the limit value itself. An axis pinned
        // at a limit has its component zeroed so Attenuation does not push in a direction the hand
        // could not move.
        if (_diffPos.x == MIN_LIMIT_X || _diffPos.x == MAX_LIMIT_X)
        {
            clampVec.x = 0;
        }


        if (_diffPos.z == mDefHandPos[_handNo].z + 0.5f)
        {
            clampVec.z = 0;
        }

        return clampVec;
    }


    /// <summary>
    /// 布が弾む動きなので変更に戸惑うでしょう
    /// 布が完全に静止させたい場合は相殺をキャンセルさせてください
    /// </summary>
    void Attenuation(Vector3 handVec, bool isHandActive = false)
    {
        // 手首のスピードをbreak値に反映させます
        float maxAddVec = isHandActive ? MAX_ADDVEC_ACTIVE : MAX_ADDVEC_NONE;
        Debug.Log(maxAddVec);

        float X_MAX_SPEED = 20.0f;
        float Z_MAX_SPEED = 30.0f;
        handVec.x = Mathf.Clamp(handVec.x, -X_MAX_SPEED, X_MAX_SPEED);
        handVec.z = Mathf.Clamp(handVec.z, -Z_MAX_SPEED, Z_MAX_SPEED);

        // Each ratio runs from 0 to 1 after the clamps, so x is measured against 20 and z against
        // 30.
        float xPercent = Mathf.Abs(handVec.x) / X_MAX_SPEED;
        float zPercent = Mathf.Abs(handVec.z) / Z_MAX_SPEED;
        mPercent = zPercent;
        // A zero handVec normalizes to a zero vector, so a frame with no movement pushes nothing.
        Vector3 tempVec = new Vector3(handVec.x, 0, handVec.z).normalized;
        float addX = Mathf.Clamp(1 - xPercent, 0.0f, 1.0f);
        float addZ = Mathf.Clamp(1 - zPercent, 0.0f, 1.0f);

        float rebound_value = mClearPullSpeed;

        float control = 0.0f;
        // The factor falls from 1 to 0 as the ratio rises to rebound_value, then climbs back to 1
        // at a ratio of 1. With a rebound_value of 0.4, z = 6 gives a ratio of 0.2 and a factor of
        // 1 - 0.5 = 0.5. z = 15 gives a ratio of 0.5 and a factor of (0.5 - 0.4) / 0.6 ≈ 0.17.
        if (xPercent < rebound_value)
        {
            control = 1.0f - (xPercent / rebound_value);
        }
        else
        {
            control = (xPercent - rebound_value) / (1.0f - rebound_value);
        }
        addX = control;

        if (zPercent < rebound_value)
        {
            control = 1.0f - (zPercent / rebound_value);
        }
        else
        {
            control = (zPercent - rebound_value) / (1.0f - rebound_value);
        }
        addZ = control;

        // 上下左右の動きに変更
        tempVec.x = tempVec.x * addX * maxAddVec;
        tempVec.z = tempVec.z * addZ * maxAddVec;

        foreach (TableObj t in tableObjList)
        {
            Debug.Log(t.name);
            // 布に触れている時のみに処理は入る
            if (t.IsClothCollision(false))
            {
                t.AddVelocityVec(tempVec);
            }
        }
    }

    /// <summary>
    /// カウントダウン(5秒クリアして)
    /// </summary>
    void TimeCount()
    {
        // Counts down from LIMIT_TIME and holds at 0.
        mTimeCnt -= Time.deltaTime;
        mTimeCnt = Mathf.Clamp(mTimeCnt, 0, LIMIT_TIME);
    }

    /// <summary>
    /// Shows the starting count sprite, then switches it to Count2, then to Count1 (shifted 30
    /// units left while shown), then to CountGo, one second apart. At "Go" it records the start
    /// time and enables input, and one second later fades the sprite out over 0.3 s and hides it.
    /// </summary>
    IEnumerator StartDirection()
    {
        mStartDirectionNo.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        mStartDirectionNo.SetSprite("Count2");
        yield return new WaitForSeconds(1.0f);
        mStartDirectionNo.transform.SetLocalPositionX(mStartDirectionNo.transform.localPosition.x - 30);
        mStartDirectionNo.SetSprite("Count1");
        yield return new WaitForSeconds(1.0f);
        mStartDirectionNo.transform.SetLocalPositionX(mStartDirectionNo.transform.localPosition.x + 30);
        mStartDirectionNo.SetSprite("CountGo");
        mFirstTouchTime = Time.time;
        isStart = true;
        yield return new WaitForSeconds(1.0f);
        float fadeTimeCnt = 0.0f;
        float fadeTime = 0.3f;
        while (fadeTimeCnt < fadeTime)
        {
            fadeTimeCnt += Time.deltaTime;
            float alpha = fadeTimeCnt / fadeTime;
            mStartDirectionNo.color = new Color(mStartDirectionNo.color.r, mStartDirectionNo.color.g, mStartDirectionNo.color.b, 1.0f - alpha);
            yield return 0;
        }
        mStartDirectionNo.gameObject.SetActive(false);
    }

    /// <summary>
    /// 停留点
    /// </summary>
    void OnDrawGizmos()
    {
    }

    // スタートの状態でHandがストッパー置き場に行くとクリアされてしまうので
    void CheckHandOver()
    {
        if (isCheck)
        {
            return;
        }
        // The anchor comes from handOverAnchor[tableNum - 1]; both hands must be behind its world
        // z to start judging.
        float z = handOverAnchor[tableNum - 1].transform.position.z;
        if (handObj[0].transform.position.z < z)
        {
            if (handObj[1].transform.position.z < z)
            {
                isCheck = true;
            }
        }
    }

    /// <summary>
    /// クリアチェック(ほかのTableObjectに触れていないか)
    /// </summary>
    void CheckGameClear()
    {
        // The pull sound plays once, and only for a strong pull (largest delta above 6) with both
        // hands active.
        if(!isPlaySE)
        {
            if(touchDeltaPosMax > 6 && isHandActive[0] && isHandActive[1])
            {
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("cloth_pull_01");
                isPlaySE = true;
            }
        }
        if (!isTimeCheck)
        {
            // CheckTime is started once. Judging waits until its first second has passed.
            if (!isStartCheckTime) StartCoroutine("CheckTime");
            return;
        }
        if (!isColClothCheck)
        {
            isColClothCheck = true;
            isPull = false;
            // テーブルと布は引っ張った方に多少移動してすべて離れているか
            int cnt = 0;

            TableObj maxTable = null;
            foreach (TableObj t in tableObjList)
            {
                if (maxTable == null)
                {
                    maxTable = t;
                }
                else
                {
                    if (t.gameObject.transform.position.z < maxTable.transform.position.z) maxTable = t;
                }

                // An object adds to cnt when IsClothCollision(true) returns true. isPull requires
                // every object to count, and an empty tableObjList counts as a pass because 0 >=
                // 0.
                if (t.IsClothCollision(true))
                {
                    ++cnt;
                }
            }
            if (cnt >= tableObjList.Count)
            {
                isPull = true;
            }
            isColClothCheck = true;
        }
        if (isPull)
        {
            Debug.Log("布とオブジェクトはある程度離れている");
            // テーブルについているオブジェクトがある程度静止しているか
            float velocityMag = 0.0f, angleMag = 0.0f;
            // Takes the largest linear and angular speed over all objects. The stage clears once
            // every object is below 0.06 and 0.1, or unconditionally once isTimeOver is set 4 s
            // into the check.
            foreach (TableObj t in tableObjList)
            {
                if (velocityMag < t.gameObject.rigidbody.velocity.magnitude) velocityMag = t.gameObject.rigidbody.velocity.magnitude;
                if (angleMag < t.gameObject.rigidbody.angularVelocity.magnitude) angleMag = t.gameObject.rigidbody.angularVelocity.magnitude;
            }
            float VELOCITY_LIMIT = 0.06f;
            float ANGLE_LIMIT = 0.1f;
            if ((velocityMag < VELOCITY_LIMIT && angleMag < ANGLE_LIMIT) || isTimeOver)
            {
                GameClear();
            }
            else if (isTimeOver)
            {
                GameClear();
            }
        }
        else
        {
            Debug.Log("まだ布と触れています");
            // Failing the cloth-contact test ends the round at once. StateGameOver sets isGameEnd,
            // so this branch runs only once.
            StateGameOver();
        }
    }

    IEnumerator CheckTime()
    {
        // The flag stops CheckGameClear from starting this coroutine again; the hint hand is
        // hidden because judging has begun.
        isStartCheckTime = true;
        tutorialHand.SetActive(false);
        yield return new WaitForSeconds(1.0f);
        // 1秒後に始める
        isTimeCheck = true;
        yield return new WaitForSeconds(3.0f);
        // 4秒後に始める

        isTimeOver = true;
    }
    #region

    /// <summary>
    /// ボタンイベント
    /// </summary>
    public void Pause()
    {
        // Ignored before "Go" and after the round ends. Calling it again toggles between paused
        // and running, and shows or hides the pause panel to match.
        if (isGameEnd) return;
        if (!isStart) return;
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button_01");
        if (Pauser.isPause)
        {
            Pauser.Resume();
            isPause = false;
            gamePausePanel.SetActive(false);
        }
        else
        {
            Pauser.Pause();
            isPause = true;
            gamePausePanel.SetActive(true);
        }
    }

    /// <summary>
    /// ボタンイベント
    /// </summary>
    public void Resume()
    {
        // Resume also toggles, so it resumes only if Pauser is already paused.
        Pause();
    }

    /// <summary>
    /// ボタンイベント
    /// </summary>
    public void Retry()
    {
        // Each scene-changing button is ignored while FadeManager is fading, which stops a second
        // press from starting another load.
        if (SingletonMonoBehaviour<FadeManager>.Instance.isFading) return;
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Main", 0.5F);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button2_01");
        SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("Main", 0.9f, 0.5f);
        SceneChange();
    }

    /// <summary>
    /// ボタンイベント
    /// </summary>
    public void TitleButtonDown()
    {
        if (SingletonMonoBehaviour<FadeManager>.Instance.isFading) return;
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Title", 0.5F);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button2_01");
        SceneChange();
    }

    /// <summary>
    /// ボタンイベント
    /// </summary>
    public void MenuButtonDown()
    {
        if (SingletonMonoBehaviour<FadeManager>.Instance.isFading) return;
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("StageSelect", 0.3F);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button2_01");
        SceneChange();
    }

    /// <summary>
    /// ボタンイベント
    /// </summary>
    public void NextButtonDown()
    {
        if (SingletonMonoBehaviour<FadeManager>.Instance.isFading) return;
        // Stage indices of 44 and above go back to stage select. Lower indices advance the
        // selection, save it in PlayerPrefs and reload Main; only this path plays the button
        // sound.
        if (SingletonMonoBehaviour<GameManager>.Instance.selectStageNo >= 44)
        {
            SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("StageSelect", 0.5F);
        }
        else
        {
            SingletonMonoBehaviour<GameManager>.Instance.selectStageNo++;
            PlayerPrefs.SetInt(Define.SAVE_SELECT_STAGE_NO, SingletonMonoBehaviour<GameManager>.Instance.selectStageNo);
            SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Main", 0.5F);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button2_01");
        }
        SceneChange();
    }

    /// <summary>
    /// クリアしたとき
    /// </summary>
    void GameClear()
    {

        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_win_01");

        //カメラ移動
        Vector3 cameraMovePos = Camera.main.transform.forward;
        cameraMovePos.z = cameraMovePos.z * 6;
        cameraMovePos.y = cameraMovePos.y * 3;
        iTween.MoveTo(Camera.main.gameObject, cameraMovePos + Camera.main.transform.position, 1);

        // The save key holds the stage number counted from 0, zero-padded to three digits.
        // unlockStageFlag is true only the first time this stage is cleared.
        string unlockKey = Define.SAVE_STAGE_ISUNLOCK + SingletonMonoBehaviour<GameManager>.Instance.selectStageNo.ToString("000");
        bool unlockStageFlag = (PlayerPrefs.GetInt(unlockKey, 0) == 0) ? true : false;
        bool notMoveFlag = false;
        bool fastFlag = false;
        PlayerPrefs.SetInt(unlockKey, 1);
        // Counts clears in PlayerPrefs; AdManager's dialog opens on the 5th clear and on every
        // multiple of 10.
        PlayerPrefs.SetInt(Define.SAVE_REVIEW_COUNT, PlayerPrefs.GetInt(Define.SAVE_REVIEW_COUNT, 0) + 1);

        // り-ビュー
        if(PlayerPrefs.GetInt(Define.SAVE_REVIEW_COUNT) == 5 || PlayerPrefs.GetInt(Define.SAVE_REVIEW_COUNT) % 10 == 0)
        {
            AdManager.Instance.ShowReviewDialog();
        }
        foreach (TableObj t in tableObjList)
        {
            // notMoveFlag becomes true as soon as any object's isNotFirstPosMove returns true.
            if (t.isNotFirstPosMove())
            {
                notMoveFlag = true;
                break;
            }
        }
        float moveTime = Time.time - mFirstTouchTime;
        if(moveTime < LIMIT_TIME)
        {
            fastFlag = true;
        }

        handSprite[0].gameObject.SetActive(false);
        handSprite[1].gameObject.SetActive(false);

        // Setting isGameEnd and pausing stops Update's input and judging before the clear screen
        // is shown.
        isGameEnd = true;
        Pauser.Pause();
        mGameClear.StartDirection(unlockStageFlag, notMoveFlag, fastFlag);
        gameclearPanel.SetActive(true);
        AdManager.Instance.ShowInterstitial(1);

        // Marks this stage in GameManager, then rewrites every stage's unlock key from
        // isUnlockStage, so the saved keys mirror the array for all MAX_STAGE entries.
        SingletonMonoBehaviour<GameManager>.Instance.isUnlockStage[SingletonMonoBehaviour<GameManager>.Instance.selectStageNo] = true;
        for (int n = 0; n < Define.MAX_STAGE; ++n)
        {
            PlayerPrefs.SetInt(Define.SAVE_STAGE_ISUNLOCK + n.ToString("000"), (SingletonMonoBehaviour<GameManager>.Instance.isUnlockStage[n]) ? 1 : 0);
        }
        AdManager.Instance.ShowNativeAd(1);
    }

    /// <summary>
    /// 再生時間オーバー時
    /// </summary>
    public void StateGameOver()
    {
        // The guard keeps repeated calls from starting GameOverStart twice.
        if (isGameEnd)
            return;

        tutorialHand.SetActive(false);
        isGameEnd = true;
        StartCoroutine("GameOverStart");
        // Attaching the cloth to mClothFreezCol happens at once, while the result screen follows
        // one second later in GameOverStart.
        mClothInteractive.AttachToCollider(mClothFreezCol);
    }

    IEnumerator GameOverStart()
    {
        yield return new WaitForSeconds(1);
        mGameOver.StartDirection();
        gamePausePanel.SetActive(false);
        handSprite[0].gameObject.SetActive(false);
        handSprite[1].gameObject.SetActive(false);
        SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_lose_01");
        AdManager.Instance.ShowNativeAd(1);
    }

    /// <summary>
    /// ボタンイベント
    /// </summary>
    void ScreenShotButtonDown()
    {
        if (!isStart)
            return;
        // Ignored before "Go"; the capture runs as a coroutine so it can wait for frames to finish
        // rendering.
        StartCoroutine("CameraShot");
        // スクリーンショット
    }

    IEnumerator CameraShot()
    {
        // isPause remembers whether the player had paused, so NoButtonDown can restore that state
        // after the share panel closes.
        if (isPause)
        {
            gamePausePanel.SetActive(false);
        }
        Pauser.Pause();
        yield return new WaitForEndOfFrame();
        // The capture is requested at the end of a rendered frame, and three more frames pass
        // before the flash begins.
        ScreenShotManager.Instance.ShowScreenShot(true);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        float cameraTimeCnt = 0.0f;
        float cameraFlashTime = 0.2f;
        float cameraFlashBackTime = 0.8f;
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("Camera");
        mCameraFlashImage.color = new Color(1, 1, 1, 0);
        mCameraFlashImage.gameObject.SetActive(true);
        // The white flash fades in over 0.2 s, the share panel opens, and after a 0.5 s hold the
        // flash fades out over 0.8 s.
        while (cameraTimeCnt < cameraFlashTime)
        {
            cameraTimeCnt += Time.deltaTime;
            float alpha = cameraTimeCnt / cameraFlashTime;
            mCameraFlashImage.color = new Color(1, 1, 1, alpha);
            yield return 0;
        }
        gameSharePanel.SetActive(true);
        cameraTimeCnt = cameraFlashBackTime;
        yield return new WaitForSeconds(0.5f);
        while (cameraTimeCnt > 0)
        {
            cameraTimeCnt -= Time.deltaTime;
            float alpha = cameraTimeCnt / cameraFlashBackTime;
            mCameraFlashImage.color = new Color(1, 1, 1, alpha);
            yield return 0;
        }
        mCameraFlashImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// ボタンイベント
    /// </summary>
    void NoButtonDown()
    {
        // If the player had paused before the shot, the pause panel returns and the game stays
        // paused; otherwise play resumes.
        if (isPause)
        {
            gamePausePanel.SetActive(true);
        }
        else
        {
            Pauser.Resume();
        }
        gameSharePanel.SetActive(false);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button_01");
    }

    /// <summary>
    /// ボタンイベント
    /// </summary>
    void YesButtonDown()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button_01");
        ScreenShotManager.Instance.ShareScreenShot();
    }

    void SceneChange()
    {
        // Resumes Pauser and clears its object list so the next scene does not start paused.
        Pauser.Resume();
        Pauser.PauseObjClear();
        AdManager.Instance.ShowNativeAd(1, false);
    }
    #endregion
    #region Debug
    // オブジェクトを移動させる
    void DebugClear()
    {
        // 空白キーで移動
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Pressing Space teleports both hands to the world origin and starts judging at once.
            handObj[0].transform.position = Vector3.zero;
            handObj[1].transform.position = Vector3.zero;
            isCheck = true;
        }
    }
    void DebugNextStage()
    {
        if (SingletonMonoBehaviour<FadeManager>.Instance.isFading)
            return;
        // Uses the same stage-advance rule as NextButtonDown, including the limit at 44.
        if (SingletonMonoBehaviour<GameManager>.Instance.selectStageNo >= 44)
        {
            SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("StageSelect", 0.5F);
        }
        else
        {
            SingletonMonoBehaviour<GameManager>.Instance.selectStageNo++;
            PlayerPrefs.SetInt(Define.SAVE_SELECT_STAGE_NO, SingletonMonoBehaviour<GameManager>.Instance.selectStageNo);
            SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Main", 0.5F);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button2_01");
        }
        SceneChange();
    }

    void EditorPull()
    {
    }
    #endregion
}
