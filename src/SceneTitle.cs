/*
 * Runs the title screen. On first launch Start opens help once, then picks a random hand pair and
 * cloth material. It animates the title in, sets the sound button from the BGM state, restarts the
 * title music and requests banner, interstitial and native ads. Update alternates the
 * intensive-line sprites. The Start and Endless buttons begin a scene load, tween the hands toward
 * anchors and swap the hand sprites from the Par_ set to the Gur_ set.
 */
using UnityEngine;

public class SceneTitle : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key; a missing key reads as 1, which opens help.
    /// </summary>
    private string SAVE_HELP_ISOPEN = "SAVE_HELP_ISOPEN";
    public tk2dButtonController mSoundButton;
	public tk2dSprite knife;
	public tk2dSprite fork;
    public GameObject helpWindowAnchor;
    public HelpPage mHelpPage;

	public GameObject titleObj;
	public GameObject startButton;
	public GameObject debugWindow;

	public GameObject handR;
	public GameObject handL;
	public GameObject anchor;

	public tk2dSprite rightHand;
	public tk2dSprite leftHand;
	public GameObject handAnchor;

	public ClothRenderer clothRenderer;
	public Material []titleClothMat;

	/// <summary>
	/// Set once in Start and reused by both play buttons, so the Gur_ sprites match the Par_ pair
	/// shown.
	/// </summary>
	int nowHandNo = 0;

    public tk2dSprite IntensiveLineAnimTop;
    public tk2dSprite IntensiveLineAnimBottom;
    /// <summary>
    /// Seconds elapsed since the last sprite swap; frameRate is the swap interval in seconds.
    /// </summary>
    float timeCnt = 0;
    /// <summary>
    /// Alternates between 1 and 2 to build the sprite names.
    /// </summary>
    int nowSpriteNo = 1;
    public float frameRate;

	public tk2dSpriteCollectionData handData1;
	public tk2dSpriteCollectionData handData2;
    void Start()
    {
        // The flag is written to 0 right after, so help auto-opens only on the first run.
        if (PlayerPrefs.GetInt(SAVE_HELP_ISOPEN, 1) == 1)
        {
            HelpButtonDown();
            PlayerPrefs.SetInt(SAVE_HELP_ISOPEN, 0);
        }

		AdManager.Instance.ShowBanner (AdManager.BANNER_POS.BOTTOM, true);

		// The integer Random.Range excludes its upper bound, so the index runs from 0 to MAX_HAND
		// - 1.
		nowHandNo = Random.Range(0, Define.MAX_HAND);

		// Indices below 10 use handData1, the rest use handData2; both hands share the chosen
		// collection.
		tk2dSpriteCollectionData collectionData = nowHandNo < 10 ? handData1 : handData2;
		rightHand.Collection = collectionData;
		leftHand.Collection = collectionData;

		rightHand.SetSprite("Par_"+nowHandNo+"_0");
		// SetSprite returns false when the name is not found, so the left hand falls back to the
		// right hand's _0 sprite.
		if(leftHand.SetSprite("Par_"+nowHandNo+"_1") == false)
			leftHand.SetSprite("Par_"+nowHandNo+"_0");




		clothRenderer.material = titleClothMat[Random.Range(0, titleClothMat.Length)];

        // Runs together with the rotate tween below; both take 1.5 s, and only the rotate's
        // completion calls EndTween.
        iTween.ScaleTo(titleObj, iTween.Hash(new object[] {
            "x", 1.0f,
            "y", 1.0f,
            "time", 1.5f,
            "looptype", iTween.LoopType.none,
            "islocal", true,
            "easeType", iTween.EaseType.easeInOutBack
        }));


        iTween.RotateTo(titleObj, iTween.Hash(new object[] {
            "z", 0f,
            "time", 1.5f,
            "looptype", iTween.LoopType.none,
            "islocal", true,
            "easeType", iTween.EaseType.easeInOutBack,
            "oncomplete", "EndTween",
            "oncompletetarget", gameObject
        }));

        // Makes the button texture show the current BGM state.
        if (SingletonMonoBehaviour<AudioManager>.Instance.isBgmVolume())
        {
            mSoundButton.TextureName = "btn_sound_on";
        }
        else
        {
            mSoundButton.TextureName = "btn_sound_off";
        }

        // ほんの少しの音量ならオンにさせてあげる
        if (SingletonMonoBehaviour<AudioManager>.Instance.GetBGMVolume() > 0 && SingletonMonoBehaviour<AudioManager>.Instance.GetBGMVolume() < 0.1f)
        {
            SingletonMonoBehaviour<AudioManager>.Instance.ChangeBGMVolume(1f);
        }

		// Stopping first means the title track restarts even if it was already playing.
		SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();
        SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("Title", 0.9f, 0f);
		AdManager.Instance.ShowInterstitial(0);
		AdManager.Instance.RequestNativeAd(0);
		AdManager.Instance.RequestNativeAd(1);
    }

    // Hashで、ScaleToの終了通知を受け取るとコールバックメソッドを呼んでほしい
    private void EndTween()
    {
        // 縮小用のiTween（これもニュートラルなポジションでは無い）
        iTween.ScaleTo(titleObj, iTween.Hash(new object[] {
            "x", 0.9f, // ※別の値にすると汚くなるよ
            "y", 0.9f, // ※別の値にすると汚くなるよ
            "time", 2.0f,
            "looptype", iTween.LoopType.pingPong,
            "islocal", true,
            "easeType", iTween.EaseType.linear
        }));
    }

    void Update()
    {
        timeCnt += Time.deltaTime;

        // Resetting to 0 drops any overshoot, so each swap comes slightly later than frameRate.
        if (timeCnt > frameRate)
        {
            timeCnt = 0;
            // Toggles 1 → 2 → 1, giving a two-frame loop.
            nowSpriteNo = nowSpriteNo == 1 ? 2 : 1;

            IntensiveLineAnimTop.SetSprite("Intensive line" + nowSpriteNo + "_Top");
            IntensiveLineAnimBottom.SetSprite("Intensive line" + nowSpriteNo + "_Bottom");
        }

        // The Home, Escape and Menu keys all lead to the same AdManager call.
        if (Input.GetKeyDown(KeyCode.Home) || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
        {
			AdManager.Instance.ShowBead ();
        }
    }

    /// <summary>
    /// Same flow as StartButtonDown but loads Endless; the load starts before the hand tweens are
    /// queued.
    /// </summary>
    public void EndlessButtonDown()
    {
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button2_01", 0f);
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel ("Endless", 1.0f);
		// No islocal is given, so the hands move to anchor's world position over 0.5 s.
		iTween.MoveTo (handR, iTween.Hash ("x", anchor.transform.position.x, 
			"y", anchor.transform.position.y, 
			"z", anchor.transform.position.z, 
			"time", 0.5f,
			"easeType", iTween.EaseType.easeInBack
			));
		iTween.MoveTo (handL, iTween.Hash ("x", anchor.transform.position.x, 
			"y", anchor.transform.position.y, 
			"z", anchor.transform.position.z, 
			"time", 0.5f,
			"easeType", iTween.EaseType.easeInBack
			));

		// The sprite hands head to handAnchor rather than anchor.
		iTween.MoveTo (rightHand.gameObject, iTween.Hash ("x", handAnchor.transform.position.x, 
			"y", handAnchor.transform.position.y, 
			"z", handAnchor.transform.position.z, 
			"time", 0.5f,
			"easeType", iTween.EaseType.easeInBack
			));
		iTween.MoveTo (leftHand.gameObject, iTween.Hash ("x", handAnchor.transform.position.x, 
			"y", handAnchor.transform.position.y, 
			"z", handAnchor.transform.position.z, 
			"time", 0.5f,
			"easeType", iTween.EaseType.easeInBack
			));

		// Uses the same left-hand fallback as Start, with the Gur_ prefix.
		rightHand.SetSprite("Gur_"+nowHandNo+"_0");
		if(leftHand.SetSprite("Gur_"+nowHandNo+"_1") == false)
			leftHand.SetSprite("Gur_"+nowHandNo+"_0");
    }

    /// <summary>
    /// Loads StageSelect; otherwise identical to EndlessButtonDown.
    /// </summary>
    public void StartButtonDown()
    {
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button2_01", 0f);
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel ("StageSelect", 1.0f);
		iTween.MoveTo (handR, iTween.Hash ("x", anchor.transform.position.x, 
			"y", anchor.transform.position.y, 
			"z", anchor.transform.position.z, 
			"time", 0.5f,
			"easeType", iTween.EaseType.easeInBack
			));
		iTween.MoveTo (handL, iTween.Hash ("x", anchor.transform.position.x, 
			"y", anchor.transform.position.y, 
			"z", anchor.transform.position.z, 
			"time", 0.5f,
			"easeType", iTween.EaseType.easeInBack
			));

		iTween.MoveTo (rightHand.gameObject, iTween.Hash ("x", handAnchor.transform.position.x, 
			"y", handAnchor.transform.position.y, 
			"z", handAnchor.transform.position.z, 
			"time", 0.5f,
			"easeType", iTween.EaseType.easeInBack
			));
		iTween.MoveTo (leftHand.gameObject, iTween.Hash ("x", handAnchor.transform.position.x, 
			"y", handAnchor.transform.position.y, 
			"z", handAnchor.transform.position.z, 
			"time", 0.5f,
			"easeType", iTween.EaseType.easeInBack
			));
		rightHand.SetSprite("Gur_"+nowHandNo+"_0");
		if(leftHand.SetSprite("Gur_"+nowHandNo+"_1") == false)
			leftHand.SetSprite("Gur_"+nowHandNo+"_0");
    }

    public void HelpButtonDown()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button_01", 0f);
        mHelpPage.HelpStart();
    }

    /// <summary>
    /// Only plays the click sound; HelpEnd is not called here.
    /// </summary>
    public void HelpCloseButtonDown()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button_01", 0f);
    }

	public void ShareButtonDown()
	{
		// The share text language follows Define.IsEnglishLanguage.
		if (!Define.IsEnglishLanguage ())
			SocialConnector.Share ("[俺に引けないテーブルクロスはない！！]" + System.Environment.NewLine + System.Environment.NewLine + "引いて！引いて！引きまくれ！！" + System.Environment.NewLine + "テーブルクロス引きがアプリで登場！" + System.Environment.NewLine + System.Environment.NewLine + "アプリURL：https://play.google.com/store/apps/details?id=jp.co.dravito.lormerio.tableclothpull");
		else
			SocialConnector.Share ("[There's no tablecloth I can't pull!!]" + System.Environment.NewLine + System.Environment.NewLine + "A new gaming experience!" + System.Environment.NewLine + "Try your hands at this tablecloth-pulling game!" + System.Environment.NewLine + System.Environment.NewLine + "App URL：https://play.google.com/store/apps/details?id=jp.co.dravito.lormerio.tableclothpull");
	}

	/// <summary>
	/// Plays the click sound, then opens an external store page.
	/// </summary>
	public void LormeRioButtonDown(){
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button_01", 0f);
		Application.OpenURL("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
	}

    /// <summary>
    /// Sets both volumes to 0 or 1 depending on whether BGM is currently audible, and updates the
    /// texture to match.
    /// </summary>
    public void SoundButtonDown()
    {
        if (SingletonMonoBehaviour<AudioManager>.Instance.isBgmVolume())
        {
            mSoundButton.TextureName = "btn_sound_off";
            SingletonMonoBehaviour<AudioManager>.Instance.ChangeVolume(0f, 0f);
        }
        else
        {
            mSoundButton.TextureName = "btn_sound_on";
            SingletonMonoBehaviour<AudioManager>.Instance.ChangeVolume(1f, 1f);
        }
        // The click plays after the volume change.
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("table_button_01", 0f);
    }

    /// <summary>
    /// Shows the debug window.
    /// </summary>
    void DebugButtonDown()
    {
        debugWindow.SetActive(true);
    }

    void DebugInitButtonDown()
    {
        // Resets the first-run flag and flushes it to storage before the Title scene reloads.
        PlayerPrefsFast.SetBool(Define.SAVE_ISFIRST, true);
        PlayerPrefsFast.Flush();
        SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Title", 0.5f);
    }
}
