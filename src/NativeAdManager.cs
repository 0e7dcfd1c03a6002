/*
 * Drives a native-ad loading panel. Show resets the gauge and texts and places the panel, then
 * LoadStart starts a timer that Update uses to fill the gauge along a randomly chosen curve over a
 * random 3 to 5 second span. When time is up the loading text is swapped for the finished text and
 * the start button appears with a pulsing scale; ClickStart accepts input only after that, calls
 * AdManager, clears mIsReservation and runs the callback given to LoadStart. Ad image and ad
 * button clicks go to a delayed custom event or a house-ad store page, whichever setter ran last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NativeAdManager : MonoBehaviour
{
    //通常広告の時かチャレンジ報酬広告の時かのフラグ（広告非表示時に移動制御するのに使っています）
    public static bool mIsReservation;

    //アドモブ時の場合は別の所で感知しているのでOFF、自社の場合は自社が提供する広告を取得
    [Header("タイトル")]
    public Text mAdTitle;
    [Header("説明")]
    public Text mAdDescription;
    [Header("画像")]
    public RawImage mAdTex;

    
    private float LOAD_TIME;
    private float mLoadTime = 0.0f;
    private bool mIsLoad = false;

    //完了時に呼ばれるコールバック
    System.Action mCallBack = null;

    //ゲージに使う画像
    [SerializeField]
    [Header("ゲージ画像")]
    public Image mGauge;

    //広告取得時にクリックした事を感知するコールバック
    private System.Action mAdClickEvent = null;

    [Header("広告ボタン")]
    //広告の時に押下可能にする画像
    public Image mAdButton;
    [Header("スタートボタン")]
    //ここを押すと本編に移行する画像
    [SerializeField]
    private Image mStartButton;
    [SerializeField]
    [Header("ロードテキスト(読込中)")]
    //ここは読み込み完了した際に非表示になるもの
    private Image LoadingText_Now;
    [SerializeField]
    [Header("ロードテキスト(読込完了)")]
    //ここは読み込み完了した際に表示されるもの
    private Image LoadingText_End;

    //自社が提供する広告に必要な番号
    private int mHouseAdNo = 0;

    //ゲージが進む速度に関するカーブ
    private AnimationCurve Anime;

    [SerializeField]
    private List<AnimationCurve> AnimetionCarve = new List<AnimationCurve>();
    // Use this for initialization
    void Awake()
    {
        // A fresh duration between 3 and 5 seconds; Update rolls another after each completed
        // load.
        LOAD_TIME = Random.Range(3.0f,5.0f);

        // Anime is only set when curves exist, and Update evaluates it while filling mGauge, so a
        // gauge needs at least one curve here.
        if(AnimetionCarve.Count > 0)
        {
            Anime = AnimetionCarve[Random.Range(0, AnimetionCarve.Count)];
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (mIsLoad)
        {
            mLoadTime += Time.deltaTime;
            
            // Clamping to LOAD_TIME and clearing mIsLoad makes this branch run once per LoadStart.
            if(mLoadTime >= LOAD_TIME)
            {
                mLoadTime = LOAD_TIME;
                mIsLoad = false;

                //広告が完了した際の表示制御
                if (mStartButton != null)
                {
                    mStartButton.gameObject.SetActive(true);

                    // Scales X and Y back and forth between the current scale and 2, each leg
                    // taking 0.8 seconds, looping.
                    iTween.ScaleTo(mStartButton.gameObject, iTween.Hash(
                        iTween.PARAM_LIST.X, 2.0f,
                        iTween.PARAM_LIST.Y, 2.0f,
                        iTween.PARAM_LIST.TIME, 0.8f,
                        iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear,
                        iTween.PARAM_LIST.LOOP_TYPE, iTween.LoopType.pingPong


                        ));
                }
                if (LoadingText_Now != null)
                {
                    LoadingText_Now.gameObject.SetActive(false);
                }
                if (LoadingText_End != null)
                {
                    LoadingText_End.gameObject.SetActive(true);
                }

                // Re-rolled here so the next LoadStart waits a different length of time.
                LOAD_TIME = Random.Range(3.0f, 5.0f);
                Debug.Log("ロード完了");

                if (mGauge != null)
                {
                    mGauge.fillAmount = 1.0f;
                }

            }
            else
            {
                if (mGauge != null)
                {
                    // The curve maps progress to fill: at 2 of 4 seconds it evaluates Anime at
                    // 0.5, and the fill is whatever the curve returns there.
                    mGauge.fillAmount = Anime.Evaluate(mLoadTime / LOAD_TIME);
                }
            }
        }
    }

    //広告を取得し始める際に呼ばれる命令
    public void LoadStart(System.Action _callBack = null)
    {
        // Show(true) does the visual reset of gauge, texts and start button; this only restarts
        // the timer and replaces any earlier callback.
        mCallBack = _callBack;
        mLoadTime = 0.0f;
        mIsLoad = true;

    }

    //広告の表示非表示指定
    public void Show(bool _flg = true,bool _isChallenge = false)
    {
        //ロード開始
        if (mGauge != null)
        {
            // The gauge is emptied even when hiding.
            mGauge.fillAmount = 0.0f;
        }

        if (_flg)
        {
            //ロード中になったら非表示にするもの
            if (mStartButton != null && mStartButton.gameObject.activeSelf)
            {
                mStartButton.gameObject.SetActive(false);
            }
            if (LoadingText_End != null)
            {
                LoadingText_End.gameObject.SetActive(false);
            }
            if (LoadingText_Now != null)
            {
                LoadingText_Now.gameObject.SetActive(true);
            }
        }


        // Deactivating this object also stops Update, so a load in progress halts until the panel
        // is active again.
        gameObject.SetActive(_flg);
        //上部に表示されているかどうか
        if (!_isChallenge)
        {
            transform.SetLocalPositionY(0.0f);
        }
        else
        {
            // Challenge mode raises the panel to a local Y of 208; otherwise it sits at 0.
            transform.SetLocalPositionY(208.0f);
        }
    }

    //スタート押下時に呼ばれるコールバック
    public void ClickStart()
    {
        // The start button becomes active only when loading completes, and Show hides it again, so
        // earlier clicks are ignored.
        if (!mStartButton.gameObject.activeSelf)
        {
            return;
        }
        Debug.Log("広告非表示");
        AdManager.Instance.ShowNativeAd(0, false,false);
        mIsReservation = false;

        if(mCallBack != null)
        {
            mCallBack();
        }
    }

    //広告押下時の処理
    public void ClickCheck()
    {
        StartCoroutine(_ClickCheck());
    }
    IEnumerator _ClickCheck()
    {
        // WaitForSeconds uses scaled time, so a timeScale of 0 holds the event back.
        yield return new WaitForSeconds(0.4f);
        if(mAdClickEvent != null)
        {
            mAdClickEvent();
        }
    }

    //広告押下時に呼ばれるコールバック
    public void SetAdClickEvent(System.Action _event)
    {
        mAdClickEvent = _event;

        if (mAdTex != null && mAdTex.GetComponent<Button>() != null)
        {
            // RemoveAllListeners drops only listeners added from script, so repeated calls replace
            // the handler instead of stacking it, and also discard any house-ad listener set
            // earlier.
            mAdTex.GetComponent<Button>().onClick.RemoveAllListeners();
            mAdTex.GetComponent<Button>().onClick.AddListener(() => ClickCheck());
        }

        if (mAdButton != null && mAdButton.GetComponent<Button>() != null)
        {
            mAdButton.GetComponent<Button>().onClick.RemoveAllListeners();
            mAdButton.GetComponent<Button>().onClick.AddListener(() => ClickCheck());
        }
    }

    public void SetHouseAdClickListener(int _no)
    {
        mHouseAdNo = _no;

        if (mAdTex.GetComponent<Button>() != null)
        {
            mAdTex.GetComponent<Button>().onClick.RemoveAllListeners();
            // The lambda reads mHouseAdNo at click time rather than capturing _no.
            mAdTex.GetComponent<Button>().onClick.AddListener(() => AdClick(mHouseAdNo));
        }
        if (mAdButton != null)
        {
            mAdButton.GetComponent<Button>().onClick.RemoveAllListeners();
            mAdButton.GetComponent<Button>().onClick.AddListener(() => AdClick(mHouseAdNo));
        }

        
    }

    //自社が提供する広告のクリック時飛ぶリンク
    public void AdClick(int _no)
    {
        // Only 0 and 1 open a store page; any other number does nothing.
        switch (_no)
        {
            case 0:
                Application.OpenURL("market://details?id=jp.co.dravito.lormerio.turnworldcenter");
                Debug.Log("turnworldcenter");

                break;
            case 1:
                // Number 1 picks one of two store listings depending on
                // Define.IsEnglishLanguage().
                if (Define.IsEnglishLanguage())
                {
                    Application.OpenURL("market://details?id=jp.co.dravito.lormerio.strike_gate");
                }
                else
                {
                    Application.OpenURL("market://details?id=jp.co.dravito.lormerio.strike_gate_dx");
                }
                Debug.Log("strike_gate");

                break;
        }
    }
}
