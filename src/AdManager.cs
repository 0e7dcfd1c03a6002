/*
 * Keeps one persistent ad controller that sets up several ad SDKs and sends banner, interstitial,
 * native, rewarded video, offer wall, share and review requests to them. Init runs from Awake and
 * keeps the first instance across scene loads. When a network is reachable at start, it registers
 * IMobileSdkAdsUnityPlugin spots for non-English players and AndroidAdMobController banners for
 * English ones. ShowBanner and ShowInterstitial repeat that same language split on every call.
 * Native ad slots are filled either by network callbacks or from the built-in house ad arrays.
 * Every rewarded video path writes one shared PlayerPrefs cooldown flag and timestamp, which
 * IsVideoAdsEffectively reads before PlayVideoAd tries each provider in turn.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class AdManager : MonoBehaviour {

	/// <summary>
	/// Selects which banner a call acts on. MAX is handled by no branch below, so passing it to any
	/// banner method does nothing.
	/// </summary>
	public enum BANNER_POS
	{
		TOP,
		BOTTOM,
		MAX
	};

	private bool mMovieAdShowFlg = false;
	private MOVIE_AD_TYPE mMovieAdShowNo = MOVIE_AD_TYPE.UNITY_ADS;
	private int mNowMovieCheckNo = 0;
	private string PREF_NOW_MOVIE_AD_NO = "PREF_NOW_MOVIE_AD_NO";
	private enum MOVIE_AD_TYPE
	{
		UNITY_ADS,			//Unityの動画広告
		APPLIPROMOTION,		//ネイティブ広告(Appli購入・Appliダウンロード・動画・シェア(4種類))
		MAX
	};

	public string I_MOBILE_PUBLISHER_ID;
	public string I_MOBILE_MEDIA_ID;
	public string I_MOBILE_SPOT_IN_ID_0;
	public string I_MOBILE_SPOT_IN_ID_1;
	public string I_MOBILE_SPOT_BANNER_TOP_ID;
	public string I_MOBILE_SPOT_BANNER_BOTTOM_ID;
	public string I_MOBILE_SPOT_WALL_ID;
	/// <summary>
	/// Chance in percent that ShowiMobileSpotIn actually shows an interstitial; 0 never shows and
	/// 100 always does. iMobileSetPercentage overwrites it at run time.
	/// </summary>
	public int I_MOBILE_PERCENTAGE;
	public string I_MOBILE_NATIVE_ID_0;
	public string I_MOBILE_NATIVE_ID_1;
	/// <summary>
	/// State for one native ad slot: the view that draws it, the last network ad received, the
	/// callback that receives it, mIsAdInit once network data has been drawn (this stops
	/// ShowNativeAd from drawing house ads over it), and mAdReceiver once a request has been sent.
	/// </summary>
	[System.Serializable]
	public struct NATIVE_AD_PARAM{
		public NativeAdManager mAdObj;
		public bool mIsAdInit;
		public IMobileNativeAdObject mAdData;
		public System.Action<IMobileNativeAdObject[]> mImAdCallBack;
		public bool mAdReceiver;
	}
	/// <summary>
	/// Slots 0 and 1 each have their own network spot. Slot 2 has none and is filled only by slot
	/// 1's callback.
	/// </summary>
	public NATIVE_AD_PARAM mImNativeAdParam;
	public NATIVE_AD_PARAM mImNativeAdParam2;
	public NATIVE_AD_PARAM mImNativeAdParam3;
	/// <summary>
	/// House ad images, indexed in step with the rows of mNativeHouseAdTitle and
	/// mNativeHouseAdDesc. mNativeHouseAdEn is used for English players and mNativeHouseAd for the
	/// rest.
	/// </summary>
	public Texture2D[] mNativeHouseAd;
	public Texture2D[] mNativeHouseAdEn;
	/// <summary>
	/// Each row is one house ad. Column 0 holds English text and column 1 Japanese text, chosen
	/// through Define.IsEnglishLanguage.
	/// </summary>
	private string [,] mNativeHouseAdTitle = new string[,]{{ "World Spin",				"世界の中心で回る"}
																,{ "Strike Gate",				"ストライクゲート"}};
	private string [,] mNativeHouseAdDesc = new string[,]{{ "Press the switch to clear! An action-puzzle game that anyone can enjoy!!",					"スイッチを押すとクリア！ 手軽に簡単に誰でもできるアクションパズルが登場！！"}
																,{ "The goal Irero to the target using the puck! Many missions are waiting for you!",				"引っ張る強さと反射がポイント！ パックを弾いてターゲットをゴールへ入れろ！"}};
	/// <summary>
	/// Index of the next house ad. Native slots 0 and 1 share it, so consecutive fills rotate
	/// through the list across both slots.
	/// </summary>
	private int mNativeHouseAdNo = 0;
	/// <summary>
	/// View ids returned by IMobileSdkAdsUnityPlugin.show when each banner is first created. They
	/// are meaningful only after the matching init flag has been set.
	/// </summary>
	private int miMobileBannerViewIdTop;
	private int miMobileBannerViewIdBottom;
	public string I_MOBILE_TEXTPOPUP_ID;

	//フェロー広告
	private FelloAd mFelloAd;

	public string UNITY_ADS_ID;
	public bool 								UNITY_ADS_TEST		= false;

	//unity動画が使用可能かどうか
	private bool mUnityAdsReadyFlg = false;
	
	//BEADのID
	public string BEAD_ID;

	public string APP_VERSION = "1.0.0";

	//AdColonyのID
	public string ADCOLONY_APP_ID = string.Empty;
	public string ADCOLONY_ZONE_ID = string.Empty;

	//Chartboostの表示パーセンテージ生成式
	private int CHARTBOOST_INTERSTITIAL_TITLE_PERCENT = 25;
	private int CHARTBOOST_INTERSTITIAL_RESULT_PERCENT = 25;
	
	//AdColony使用可能かどうか
	private bool mAdColonyReadyFlg = false;

	public string ADMOB_AD_TOP_ID;						//AdmobのtopのID
	public string ADMOB_AD_BOTTOM_ID;						//AdmobのbottomのID
	public string ADMOB_AD_INTERSTITIAL_ID;				//AdmobのinterstitialのID
	public string ADMOB_AD_RECTANGLE_ID;					//Admobrectang
	/// <summary>
	/// Chances in percent used by ShowAdmobInterstitial for _no 0 and _no 1.
	/// </summary>
	public int ADMOB_AD_INTERSTITIAL_TITLE_PERCENT;
	public int ADMOB_AD_INTERSTITIAL_RESULT_PERCENT;
	private GoogleMobileAdBanner mAdMobBannerTop;
	private GoogleMobileAdBanner mAdMobBannerBottom;
	private GoogleMobileAdBanner mAdMobTop;
	private GoogleMobileAdBanner mAdMobRectangle;
	/// <summary>
	/// Set after the first interstitial call, so the unit id is passed to the controller only once.
	/// </summary>
	private bool mAdMobInterstitialInit = false;
	
	//広告を確認するダイアログ
	public GameObject mDialogObj;					//ダイアログ
	public GameObject mDialogBack;					//外側あたり判定
	public GameObject mNotMovieDialog;				//動画がない

	//バナー使うかどうか
	private bool mTopBannerInitFlg = false;
	/// <summary>
	/// Each flag turns true once that IMobileSdkAdsUnityPlugin banner has been created. From then
	/// on ShowiMobileBanner only toggles its visibility.
	/// </summary>
	private bool mBottomBannerInitFlg = false;

	//広告時間制御
	private string MOVIE_AD_FLG = "MOVIE_AD_FLG";
	/// <summary>
	/// PlayerPrefs keys. MOVIE_AD_FLG is 1 while a reward cooldown is running, and
	/// MOVIE_AD_SAVE_TIME holds DateTime.ToBinary of the cooldown's start, stored as text.
	/// </summary>
	private string MOVIE_AD_SAVE_TIME = "MOVIE_AD_SAVE_TIME";
	/// <summary>
	/// Cooldown length in seconds that IsVideoAdsEffectively enforces between rewarded videos.
	/// </summary>
	private double MOVIE_TIME_SPAN = 60f;

	//ゲームの画面幅保持用
	private static float mGameScreenWidth;
	//ゲームの画面高保持用
	private static float mGameScreenHeight;

	//tapjoy
	private bool mTapjoyConnectSuccess = false;										//接続済みかどうか
	/// <summary>
	/// Receives the whole currency balance read from the server in
	/// HandleGetCurrencyBalanceResponse.
	/// </summary>
	public delegate void TapjoyCallMethod(int _point);
	private TapjoyCallMethod mTapjoyCallMethod;
	private bool mTapjoyRewardPointRequestWait = false;									//ポイント処理待機状態かどうか

	/// <summary>
	/// Set by the first AdManager that runs Init. Later copies destroy themselves, so this stays
	/// the single instance while it lives.
	/// </summary>
	private static AdManager instance = null;
	public static AdManager Instance {
		get { 
			return instance; 
		}
	}

	/// <summary>
	/// Static store for the game's screen size, set and read by other code. Nothing in this class
	/// reads it.
	/// </summary>
	public static void SetGameScreenWidth(float _width) {
		mGameScreenWidth = _width;
	}
	public static float GetGameScreenWidth() {
		return mGameScreenWidth;
	}
	public static void SetGameScreenHeight(float _height) {
		mGameScreenHeight = _height;
	}
	public static float GetGameScreenHeight() {
		return mGameScreenHeight;
	}

	/// <summary>
	/// Init runs in Awake, so the singleton and SDK setup are done before this component's Start
	/// configures AdColony.
	/// </summary>
	void Awake () {
		Init ();
	}

	//初期化
	private void Init() {
		// Only the first instance sets up ads. A second AdManager, such as one placed in a
		// reloaded scene, destroys its own GameObject in the else branch.
		if (null == instance) {
			instance = this;

			// Keeps the instance and its child FelloAd alive across scene loads, so the callbacks
			// registered below keep their target.
			DontDestroyOnLoad(gameObject);

			mTopBannerInitFlg = false;
			mBottomBannerInitFlg = false;

			//広告初期化
			if(Application.internetReachability != NetworkReachability.NotReachable ) {
				// With no network at start, nothing in this block is registered, and this class
				// never retries it later. Otherwise non-English players get
				// IMobileSdkAdsUnityPlugin interstitial, banner, wall and text popup spots, each
				// registered and then started, while English players get AndroidAdMobController
				// banners.
				if(!Define.IsEnglishLanguage()) {
					//I-Mobile
					IMobileSdkAdsUnityPlugin.register (I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_IN_ID_0);
					IMobileSdkAdsUnityPlugin.start (I_MOBILE_SPOT_IN_ID_0);
					IMobileSdkAdsUnityPlugin.register (I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_IN_ID_1);
					IMobileSdkAdsUnityPlugin.start (I_MOBILE_SPOT_IN_ID_1);
					IMobileSdkAdsUnityPlugin.registerInline( I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_BANNER_TOP_ID );
					IMobileSdkAdsUnityPlugin.start( I_MOBILE_SPOT_BANNER_TOP_ID );
					IMobileSdkAdsUnityPlugin.registerInline( I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_BANNER_BOTTOM_ID );
					IMobileSdkAdsUnityPlugin.start( I_MOBILE_SPOT_BANNER_BOTTOM_ID );
					IMobileSdkAdsUnityPlugin.register (I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_SPOT_WALL_ID);
					IMobileSdkAdsUnityPlugin.start (I_MOBILE_SPOT_WALL_ID);
					IMobileSdkAdsUnityPlugin.registerFullScreen(I_MOBILE_PUBLISHER_ID,
					                                          I_MOBILE_MEDIA_ID, 
					                                          I_MOBILE_TEXTPOPUP_ID);
					IMobileSdkAdsUnityPlugin.start( I_MOBILE_TEXTPOPUP_ID );
				}
				else {
					// Each Init call passes the unit id for the banner created right after it, so
					// the order Init, then create, must be kept for top, bottom and rectangle.
					// Each banner is hidden at once with ShowOnLoad cleared, so it appears only
					// when ShowBanner or ShowAdmobRectang asks for it.
					Singleton<AndroidAdMobController>.instance.Init (ADMOB_AD_TOP_ID);
					Singleton<AndroidAdMobController>.instance.TagForChildDirectedTreatment (true);
					AdmobCreateBanner(AdManager.BANNER_POS.TOP,TextAnchor.UpperCenter);
					ShowAdmobBanner(AdManager.BANNER_POS.TOP,false);

					Singleton<AndroidAdMobController>.instance.Init (ADMOB_AD_BOTTOM_ID);
					Singleton<AndroidAdMobController>.instance.TagForChildDirectedTreatment (true);
					AdmobCreateBanner(AdManager.BANNER_POS.BOTTOM,TextAnchor.LowerCenter);
					ShowAdmobBanner(AdManager.BANNER_POS.BOTTOM,false);

					Singleton<AndroidAdMobController>.instance.Init (ADMOB_AD_RECTANGLE_ID);
					Singleton<AndroidAdMobController>.instance.TagForChildDirectedTreatment (true);
					AdmobCreateRectangle(TextAnchor.LowerCenter);
					ShowAdmobRectang(false);
				}
				//Native AD
				//アドネットワーク
				IMobileSdkAdsUnityPlugin.registerInline( I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_NATIVE_ID_0 );
				// Native spots are registered for both languages, after the language-specific
				// setup.
				IMobileSdkAdsUnityPlugin.start( I_MOBILE_NATIVE_ID_0 );
				// Only the first ad in the delivered array is used.
				mImNativeAdParam.mImAdCallBack 	= delegate (IMobileNativeAdObject[] adArray){
					mImNativeAdParam.mAdData 	= adArray[0];
					if(mImNativeAdParam.mAdData != null) {
						if(mImNativeAdParam.mAdObj.mAdTitle != null) {
							// Titles longer than 13 characters are cut to their first 10 and given
							// a trailing ellipsis. A 20-character title becomes Remove(10, 10),
							// leaving 10 characters plus the suffix. A 13-character title is shown
							// whole.
							mImNativeAdParam.mAdObj.mAdTitle.text = mImNativeAdParam.mAdData.AdTitle.Length > 13 ? mImNativeAdParam.mAdData.AdTitle.Remove(10,mImNativeAdParam.mAdData.AdTitle.Length - 10) + " ・・・" :  mImNativeAdParam.mAdData.AdTitle;
						}
						if(mImNativeAdParam.mAdObj.mAdDescription != null) {
							mImNativeAdParam.mAdObj.mAdDescription.text = mImNativeAdParam.mAdData.AdDescription;
						}
						if(mImNativeAdParam.mAdObj.mAdTex != null) {
							mImNativeAdParam.mAdObj.mAdTex.texture = mImNativeAdParam.mAdData.AdImage;
						}
						mImNativeAdParam.mAdObj.SetAdClickEvent(mImNativeAdParam.mAdData.getClickListener());
						// Marks the slot as filled by the network, so ShowNativeAd stops
						// overwriting it with house ads.
						mImNativeAdParam.mIsAdInit = true;
					}
				};
				IMobileSdkAdsUnityPlugin.registerInline( I_MOBILE_PUBLISHER_ID, I_MOBILE_MEDIA_ID, I_MOBILE_NATIVE_ID_1 );
				IMobileSdkAdsUnityPlugin.start( I_MOBILE_NATIVE_ID_1 );
				// Unlike slot 0, slot 1 shows its title uncut. The same ad is also copied into
				// slot 2, which sends no request of its own and becomes ready only here.
				mImNativeAdParam2.mImAdCallBack 	= delegate (IMobileNativeAdObject[] adArray){
					mImNativeAdParam2.mAdData 	= adArray[0];
					if(mImNativeAdParam2.mAdData != null) {
						if(mImNativeAdParam2.mAdObj.mAdTitle != null) {
							mImNativeAdParam2.mAdObj.mAdTitle.text = mImNativeAdParam2.mAdData.AdTitle;
						}
						if(mImNativeAdParam2.mAdObj.mAdDescription != null) {
							mImNativeAdParam2.mAdObj.mAdDescription.text = mImNativeAdParam2.mAdData.AdDescription;
						}
						if(mImNativeAdParam2.mAdObj.mAdTex != null) {
							mImNativeAdParam2.mAdObj.mAdTex.texture = mImNativeAdParam2.mAdData.AdImage;
						}
						mImNativeAdParam2.mAdObj.SetAdClickEvent(mImNativeAdParam2.mAdData.getClickListener());
						mImNativeAdParam2.mIsAdInit = true;

						if(mImNativeAdParam3.mAdObj.mAdTitle != null) {
							mImNativeAdParam3.mAdObj.mAdTitle.text = mImNativeAdParam2.mAdData.AdTitle;
						}
						if(mImNativeAdParam3.mAdObj.mAdDescription != null) {
							mImNativeAdParam3.mAdObj.mAdDescription.text = mImNativeAdParam2.mAdData.AdDescription;
						}
						if(mImNativeAdParam3.mAdObj.mAdTex != null) {
							mImNativeAdParam3.mAdObj.mAdTex.texture = mImNativeAdParam2.mAdData.AdImage;
						}
						mImNativeAdParam3.mAdObj.SetAdClickEvent(mImNativeAdParam2.mAdData.getClickListener());
						mImNativeAdParam3.mIsAdInit = true;
					}
				};
				// The observer is registered by this GameObject's name, so the name must stay the
				// same after this call.
				IMobileSdkAdsUnityPlugin.addObserver(this.gameObject.name);

				//フェロー広告
				mFelloAd = this.transform.GetComponentInChildren<FelloAd>();
				mFelloAd.SetAdEnabled(true);
				mFelloAd.SetNotificationsEnabled(true);

				// Bead
				UnityBeadSDK bead = new UnityBeadSDK();
				bead.initializeBead480AD("YOUR_BEAD_ID");

				// Tapjoy
				// Add the Success and Failure delegate events for when you connect to Tapjoy
				TapjoyUnity.Tapjoy.OnConnectSuccess += HandleOnConnectSuccess;
				TapjoyUnity.Tapjoy.OnConnectFailure += HandleOnConnectFailure;
				
				// Add the Success and Failure delegate events requesting Tapjoy Managed Currency
				TapjoyUnity.Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrencyResponse;
				TapjoyUnity.Tapjoy.OnSpendCurrencyResponseFailure += HandleSpendCurrencyResponseFailure;
				TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
				TapjoyUnity.Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;

				// Unity
	              if (Advertisement.isSupported) {
	                  Advertisement.allowPrecache = true;
				Advertisement.Initialize (UNITY_ADS_ID , UNITY_ADS_TEST );
	              }
	              else {
	                  Debug.Log("UnityAds Platform not supported");
	              }

				// AppLovin
				AppLovin.InitializeSdk();
				AppLovin.SetUnityAdListener(this.gameObject.name);
				AppLovin.LoadRewardedInterstitial();
			}
		}
		else if (this != instance) {
			// Destroy removes the whole duplicate GameObject, not only this component.
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// AdColony is configured here, outside the reachability check. The same three calls run again
	/// from OnAdAvailabilityChange whenever it reports no video for the zone.
	/// </summary>
	void Start() {
		 AdColony.Configure(APP_VERSION, ADCOLONY_APP_ID, ADCOLONY_ZONE_ID);
		 AdColony.OnAdAvailabilityChange = OnAdAvailabilityChange;
		 AdColony.OnV4VCResult = UpdateCurrencyText;
	}

	//---------------IMobile--------------------------------------------
	public void iMobileSetPercentage(int _percentage) {
		I_MOBILE_PERCENTAGE = _percentage;
	}
	/// <summary>
	/// Shows one of two interstitial spots after a percentage roll. Any _no other than 1 uses spot
	/// 0.
	/// </summary>
	public void ShowiMobileSpotIn(int _no = 0) {
		// Random.Range(0,100) gives 0–99 and the test is <, so a value of 0 never shows, and 100
		// or more always shows.
		if( UnityEngine.Random.Range( 0, 100 ) < I_MOBILE_PERCENTAGE ) {
			switch(_no) {
			case 0:
			{
				IMobileSdkAdsUnityPlugin.show (I_MOBILE_SPOT_IN_ID_0);
			}
				break;
			case 1:
			{
				IMobileSdkAdsUnityPlugin.show (I_MOBILE_SPOT_IN_ID_1);
			}
				break;
			default:
			{
				IMobileSdkAdsUnityPlugin.show (I_MOBILE_SPOT_IN_ID_0);
			}
				break;
			}
		}
	}
	/// <summary>
	/// The first call with _flg true creates the banner and stores its view id; later calls only
	/// toggle visibility. A hide request before the banner exists does nothing, so no banner is
	/// ever created just to be hidden.
	/// </summary>
	public void ShowiMobileBanner (AdManager.BANNER_POS _pos, bool _flg = true) {
		if (_pos == BANNER_POS.TOP) {
			if (mTopBannerInitFlg) {
				IMobileSdkAdsUnityPlugin.setVisibility (miMobileBannerViewIdTop, _flg);
			} else {
				if (_flg) {
					miMobileBannerViewIdTop = IMobileSdkAdsUnityPlugin.show (
						I_MOBILE_SPOT_BANNER_TOP_ID, 
						IMobileSdkAdsUnityPlugin.AdType.NORMAL320x50, 
						IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER, 
						IMobileSdkAdsUnityPlugin.AdValignPosition.TOP,
						true);
					mTopBannerInitFlg = true;
				}
			}
		}
		else if(_pos == BANNER_POS.BOTTOM) {
			if (mBottomBannerInitFlg) {
				IMobileSdkAdsUnityPlugin.setVisibility (miMobileBannerViewIdBottom, _flg);
			} else {
				if (_flg) {
					miMobileBannerViewIdBottom = IMobileSdkAdsUnityPlugin.show (
						I_MOBILE_SPOT_BANNER_BOTTOM_ID, 
						IMobileSdkAdsUnityPlugin.AdType.NORMAL320x50,
						IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER, 
						IMobileSdkAdsUnityPlugin.AdValignPosition.BOTTOM,
						true);
					mBottomBannerInitFlg = true;
				}
			}
		}
	}
	public void ShowiMobileSpotWall() {
		IMobileSdkAdsUnityPlugin.show (I_MOBILE_SPOT_WALL_ID);
	}
	/// <summary>
	/// Every _no value shows the same text popup spot.
	/// </summary>
	public void ShowiMobileTextPopUp(int _no = 0) {
		switch(_no) {
		case 0:
		{
			IMobileSdkAdsUnityPlugin.show (I_MOBILE_TEXTPOPUP_ID);
		}
			break;
		case 1:
			{
				IMobileSdkAdsUnityPlugin.show (I_MOBILE_TEXTPOPUP_ID);
			}
			break;
		default:
		{
			IMobileSdkAdsUnityPlugin.show (I_MOBILE_TEXTPOPUP_ID);
		}
		break;
		}
	}

	/// <summary>
	/// Slots 0 and 1 fall back to the next house ad while no network ad has arrived, then show the
	/// view. Slot 0 refills only on a show request (_flg true), while slot 1 refills on every call,
	/// hides included. Each refill advances mNativeHouseAdNo.
	/// </summary>
	public void ShowNativeAd(int _no = 0,bool _flg = true,bool _isChallenge = false) {
		switch(_no) {
		case 0:
		{
			if(!mImNativeAdParam.mIsAdInit && _flg) {
				if(mImNativeAdParam.mAdObj.mAdTitle != null) {
					mImNativeAdParam.mAdObj.mAdTitle.text = mNativeHouseAdTitle[mNativeHouseAdNo,(Define.IsEnglishLanguage() ? 0 : 1)];
				}
				if(mImNativeAdParam.mAdObj.mAdDescription != null) {
					mImNativeAdParam.mAdObj.mAdDescription.text = mNativeHouseAdDesc[mNativeHouseAdNo,(Define.IsEnglishLanguage() ? 0 : 1)];
				}
				if(Define.IsEnglishLanguage()) {
					if(mImNativeAdParam.mAdObj.mAdTex != null) {
						mImNativeAdParam.mAdObj.mAdTex.texture = mNativeHouseAdEn[mNativeHouseAdNo];
					}
					mImNativeAdParam.mAdObj.SetHouseAdClickListener(mNativeHouseAdNo);
					// Wraps the shared index: with 2 images, 0 becomes 1 and 1 becomes 0. The
					// index is used again for the text rows and for the other language's images,
					// so all of these need at least as many entries as this array.
					mNativeHouseAdNo = (mNativeHouseAdNo + 1) % mNativeHouseAdEn.Length;
				}
				else {
					if(mImNativeAdParam.mAdObj.mAdTex != null) {
						mImNativeAdParam.mAdObj.mAdTex.texture = mNativeHouseAd[mNativeHouseAdNo];
					}
					mImNativeAdParam.mAdObj.SetHouseAdClickListener(mNativeHouseAdNo);
					mNativeHouseAdNo = (mNativeHouseAdNo + 1) % mNativeHouseAd.Length;
				}
			}
			// Show runs whether or not the text was refilled, and passes the challenge flag
			// through.
			mImNativeAdParam.mAdObj.Show (_flg,_isChallenge);
		}
			break;
		case 1:
		{
			if(!mImNativeAdParam2.mIsAdInit) {
				if(mImNativeAdParam2.mAdObj.mAdTitle != null) {
					mImNativeAdParam2.mAdObj.mAdTitle.text = mNativeHouseAdTitle[mNativeHouseAdNo,(Define.IsEnglishLanguage() ? 0 : 1)];
				}
				if(Define.IsEnglishLanguage()) {
					if(mImNativeAdParam2.mAdObj.mAdTex != null) {
						mImNativeAdParam2.mAdObj.mAdTex.texture = mNativeHouseAdEn[mNativeHouseAdNo];
					}
					mImNativeAdParam2.mAdObj.SetHouseAdClickListener(mNativeHouseAdNo);
					mNativeHouseAdNo = (mNativeHouseAdNo + 1) % mNativeHouseAdEn.Length;
				}
				else {
					if(mImNativeAdParam2.mAdObj.mAdTex != null) {
						mImNativeAdParam2.mAdObj.mAdTex.texture = mNativeHouseAd[mNativeHouseAdNo];
					}
					mImNativeAdParam2.mAdObj.SetHouseAdClickListener(mNativeHouseAdNo);
					mNativeHouseAdNo = (mNativeHouseAdNo + 1) % mNativeHouseAd.Length;
				}
			}
			mImNativeAdParam2.mAdObj.Show (_flg,_isChallenge);
		}
			break;
		case 2:
		{
			// Slot 2 is shown only after slot 1's callback has copied an ad into it, and then
			// always with the challenge flag false. Before that, the call shows nothing.
			if(mImNativeAdParam3.mIsAdInit) {
				Debug.Log("ネイティブ広告初期化完了の場合");
				mImNativeAdParam3.mAdObj.Show (_flg,false);
			}
			Debug.Log("mImNativeAdParam3.mAdObj.Show (_flg);");
		}
		break;
		}
	}
	/// <summary>
	/// mAdReceiver lets each slot request its network ad at most once through this method. Slot
	/// numbers other than 0 and 1 are ignored.
	/// </summary>
	public void RequestNativeAd(int _no) {
		switch(_no) {
		case 0:
		{
			if(!mImNativeAdParam.mAdReceiver) {
				IMobileSdkAdsUnityPlugin.getNativeAdData(I_MOBILE_NATIVE_ID_0,mImNativeAdParam.mImAdCallBack,true);
				mImNativeAdParam.mAdReceiver = true;
			}
		}
			break;
		case 1:
		{
			if(!mImNativeAdParam2.mAdReceiver) {
				IMobileSdkAdsUnityPlugin.getNativeAdData(I_MOBILE_NATIVE_ID_1,mImNativeAdParam2.mImAdCallBack,true);
				mImNativeAdParam2.mAdReceiver = true;
			}
		}
			break;
		}
	}
	/// <summary>
	/// Reports whether the slot's view GameObject is active itself. Unknown slot numbers give
	/// false.
	/// </summary>
	public bool IsShowNativeAd(int _no) {
		switch(_no) {
		case 0:
		{
			return mImNativeAdParam.mAdObj.gameObject.activeSelf;
		}
		case 1:
		{
			return mImNativeAdParam2.mAdObj.gameObject.activeSelf;
		}
		case 2:
		{
			return mImNativeAdParam3.mAdObj.gameObject.activeSelf;
		}
		}
		return false;
	}
	/// <summary>
	/// The callback is handed to slot 0's view only.
	/// </summary>
	public void NativeLoadStart(Action _callBack) {
		mImNativeAdParam.mAdObj.LoadStart (_callBack);
	}

	//プラグイン Callback
	private void imobileSdkAdsSpotDidReady( string value )
	{
	}

	/// <summary>
	/// On a failure message that contains a native spot id whose ad has not yet arrived, the ad
	/// data is requested again, even if RequestNativeAd already sent a request. Slot 0 is checked
	/// first, so a message containing both ids retries only slot 0.
	/// </summary>
	private void imobileSdkAdsSpotDidFail( string value )
	{
		if(!mImNativeAdParam.mIsAdInit && value.IndexOf(I_MOBILE_NATIVE_ID_0) >= 0) {
			IMobileSdkAdsUnityPlugin.getNativeAdData(I_MOBILE_NATIVE_ID_0,mImNativeAdParam.mImAdCallBack,true);
			mImNativeAdParam.mAdReceiver = true;
		}
		else if(!mImNativeAdParam2.mIsAdInit && value.IndexOf(I_MOBILE_NATIVE_ID_1) >= 0) {
			IMobileSdkAdsUnityPlugin.getNativeAdData(I_MOBILE_NATIVE_ID_1,mImNativeAdParam2.mImAdCallBack,true);
			mImNativeAdParam2.mAdReceiver = true;
		}
	}
	
	private void imobileSdkAdsSpotDidShow( string value )
	{
	}
	
	private void imobileSdkAdsSpotDidClick( string value )
	{
	}
	
	private void imobileSdkAdsSpotDidClose( string value )
	{
	}

	/// <summary>
	/// Slots 0 and 1 each roll against their own percentage. With 25, Random.Range(0,100) values 0
	/// to 24 go on and values 25 to 99 return, a 25 in 100 chance. Any other _no skips the roll and
	/// always goes on to show.
	/// </summary>
	public void ShowAdmobInterstitial(int _no) {
		switch(_no) {
		case 0:
		{
			if(UnityEngine.Random.Range(0,100) >= ADMOB_AD_INTERSTITIAL_TITLE_PERCENT) {
				return;
			}
		}
		break;
		case 1:
		{
			if(UnityEngine.Random.Range(0,100) >= ADMOB_AD_INTERSTITIAL_RESULT_PERCENT) {
				return;
			}
		}
		break;
		}
		// The unit id is set only on the first call. Every call starts a new load and then asks to
		// show it.
		if(!mAdMobInterstitialInit) {
			Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID(ADMOB_AD_INTERSTITIAL_ID);
			Singleton<AndroidAdMobController>.instance.StartInterstitialAd();
			Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
			mAdMobInterstitialInit = true;
		}
		else {
			Singleton<AndroidAdMobController>.instance.StartInterstitialAd();
			Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
		}
	}
	/// <summary>
	/// Requires the banner to exist already, made by AdmobCreateBanner or
	/// AdmobCreateBannerCustomPos. Hide also clears ShowOnLoad, and Show does not set it back.
	/// </summary>
	public void ShowAdmobBanner(AdManager.BANNER_POS _pos,bool _flg = true){
		switch(_pos) {
		case BANNER_POS.TOP:
		{
			if (_flg) {
				mAdMobBannerTop.Show();
			} else {
				mAdMobBannerTop.Hide ();
				mAdMobBannerTop.ShowOnLoad = false;
			}
		}
			break;
		case BANNER_POS.BOTTOM:
		{
			if (_flg) {
				mAdMobBannerBottom.Show();
			} else {
				mAdMobBannerBottom.Hide ();
				mAdMobBannerBottom.ShowOnLoad = false;
			}
		}
			break;
		}
	}
	public void ShowAdmobRectang(bool _flg = true) {
		if (_flg) {
			mAdMobRectangle.Show();
		} else {
			mAdMobRectangle.Hide ();
			mAdMobRectangle.ShowOnLoad = false;
		}
	}

	/// <summary>
	/// Refresh is skipped for a banner that was never created or was destroyed by
	/// AdmobBannerDestroy.
	/// </summary>
	public void AdmobBannerRefresh(AdManager.BANNER_POS _pos) {
		switch(_pos) {
		case BANNER_POS.TOP:
			{
				if(mAdMobBannerTop != null) {
					mAdMobBannerTop.Refresh();
				}
			}
			break;
		case BANNER_POS.BOTTOM:
			{
				if(mAdMobBannerBottom != null) {
					mAdMobBannerBottom.Refresh();
				}
			}
			break;
		}
	}

	/// <summary>
	/// Destroys the banner through the controller and drops the reference. After that, Refresh
	/// skips this position, and showing it needs a new create call first.
	/// </summary>
	public void AdmobBannerDestroy(AdManager.BANNER_POS _pos) {
		switch(_pos) {
		case BANNER_POS.TOP:
			{
				Singleton<AndroidAdMobController>.instance.DestroyBanner(mAdMobBannerTop.id);
				mAdMobBannerTop = null;
			}
			break;
		case BANNER_POS.BOTTOM:
			{
				Singleton<AndroidAdMobController>.instance.DestroyBanner(mAdMobBannerBottom.id);
				mAdMobBannerBottom = null;
			}
			break;
		}
	}

	/// <summary>
	/// Replaces the stored banner for that position with a new one at the given coordinates. This
	/// method does not destroy the previous banner object.
	/// </summary>
	public void AdmobCreateBannerCustomPos(BANNER_POS _pos,int _xPos = 320,int _yPos = 568){
		//Screenの大きさに合わせて調整必要
		switch(_pos) {
		case BANNER_POS.TOP:
			{
				mAdMobBannerTop = Singleton<AndroidAdMobController>.instance.CreateAdBanner (_xPos,_yPos,GADBannerSize.BANNER);
			}
			break;
		case BANNER_POS.BOTTOM:
			{
				mAdMobBannerBottom = Singleton<AndroidAdMobController>.instance.CreateAdBanner (_xPos,_yPos,GADBannerSize.BANNER);
			}
			break;
		}
	}
	/// <summary>
	/// Same as the method above, but placed by TextAnchor. Init uses UpperCenter for the top banner
	/// and LowerCenter for the bottom one.
	/// </summary>
	public void AdmobCreateBanner(BANNER_POS _pos,TextAnchor _setPos) {
		switch(_pos) {
		case BANNER_POS.TOP:
			{
				mAdMobBannerTop = Singleton<AndroidAdMobController>.instance.CreateAdBanner (_setPos,GADBannerSize.BANNER);
			}
			break;
		case BANNER_POS.BOTTOM:
			{
				mAdMobBannerBottom = Singleton<AndroidAdMobController>.instance.CreateAdBanner (_setPos,GADBannerSize.BANNER);
			}
			break;
		}
	}
	/// <summary>
	/// The rectangle uses MEDIUM_RECTANGLE size and is kept in its own field, apart from the two
	/// banners.
	/// </summary>
	public void AdmobCreateRectangle(TextAnchor _setPos) {
		mAdMobRectangle = Singleton<AndroidAdMobController>.instance.CreateAdBanner (_setPos,GADBannerSize.MEDIUM_RECTANGLE);
	}

	//Unity動画プレイヤー
	public void PlayUnityAds () {
		// Plays only when ready and initialized, and pauses the game while playing. Only a
		// Finished result grants points and starts the cooldown, the same bookkeeping as the
		// AdColony and AppLovin reward handlers.
		if (Advertisement.isReady() && Advertisement.isInitialized) {
			var options = new ShowOptions { 
				pause = true, 
				resultCallback = result => { 
					if (result == ShowResult.Finished) {
						//動画広告の再生が終了したときの処理
						Debug.Log("UnityAds 再生終了");

						SingletonMonoBehaviour<StageSelectScene>.Instance.PointGet();

						PlayerPrefs.SetInt(MOVIE_AD_FLG,1);
						System.DateTime saveTime = System.DateTime.Now;
						// Stored as DateTime.ToBinary text so IsVideoAdsEffectively can read it
						// back with Convert.ToInt64 and DateTime.FromBinary.
						PlayerPrefs.SetString(MOVIE_AD_SAVE_TIME, saveTime.ToBinary ().ToString ());
						PlayerPrefs.Save();
					}
					else if (result == ShowResult.Skipped) {
						//動画をスキップしたときの処理
						Debug.Log("UnityAds 動画スキップ");
					}
					else if (result == ShowResult.Failed) {
						Debug.Log("UnityAds 再生失敗");
						//失敗したときの処理
					}
				} 
			};
			// A null zone id asks for the default zone.
			Advertisement.Show(null, options);
		}
	}

	//Bead
	public void ShowBead() {
		// A new UnityBeadSDK wrapper is made on each call instead of keeping the one from Init.
		UnityBeadSDK bead = new UnityBeadSDK();
		bead.show480AD();
	}

	//バナー表示
	public void ShowBanner(AdManager.BANNER_POS _pos , bool _flg) {
		// Does nothing without a network. Otherwise the language picks the same provider Init set
		// up, so each language only touches banners created for it.
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			if(!Define.IsEnglishLanguage())
				ShowiMobileBanner (_pos , _flg);
			else
				ShowAdmobBanner(_pos , _flg);
		}
	}
	//インタースティシャル
	public void ShowInterstitial(int _no = 0) {
		// Non-English players get interstitial spot 1 for _no 1 and spot 0 for anything else.
		// English players pass _no on to ShowAdmobInterstitial, where only 0 and 1 are gated by a
		// percentage roll.
		if(Application.internetReachability != NetworkReachability.NotReachable) {
			if(!Define.IsEnglishLanguage())
			{
				switch(_no) {
				case 0:
					ShowiMobileSpotIn(0);
				break;
				case 1:
					ShowiMobileSpotIn(1);
				break;
				default:
					ShowiMobileSpotIn(0);
				break;
				}
			}else
				ShowAdmobInterstitial(_no);
		}
	}

	//動画プレイヤー
	public void PlayVideoAd() {
		// Inside the cooldown, the no-video dialog is shown instead. Otherwise providers are tried
		// in a fixed order: the AppLovin rewarded interstitial, then AdColony if the zone has a
		// video and its availability callback has marked it ready, then Unity Ads. The dialog
		// appears only when none of them is ready.
		if (IsVideoAdsEffectively ()) {

			if (AppLovin.IsIncentInterstitialReady() || AppLovin.IsPreloadedInterstitialVideo()) {
				AppLovin.ShowRewardedInterstitial();
			}
			else if (AdColony.IsVideoAvailable(ADCOLONY_ZONE_ID) && mAdColonyReadyFlg) {
				Debug.Log(gameObject.name + " triggered playing a video ad.");
				AdColony.ShowV4VC(false,ADCOLONY_ZONE_ID);
			}
			else if(Advertisement.isReady () && Advertisement.isInitialized){
				PlayUnityAds ();
			}else{ 
				ShowDialog ();
			}
		}
		else {
			ShowDialog ();
		}
	}
	//シェア
	public void ShowShare (string _title, string _text) {
		// Hands the title and text to the platform share intent with no image.
		AndroidSocialGate.StartShareIntent (_title, _text, string.Empty);
	}
	//LINEシェア
	public void ShowShareLine(string _text) {
		// The text is URL-escaped as UTF-8 and appended to the messaging share address.
		Application.OpenURL(
			"http://line.naver.jp/R/msg/text/?" + 
			WWW.EscapeURL(_text , System.Text.Encoding.UTF8));
	}
	//ツイッターシェア
	public void ShowShareTwitter(string _text) {
		// A fixed hashtag is appended before escaping, so it is encoded as part of the shared
		// text.
		Application.OpenURL(
			"http://twitter.com/intent/tweet?text=" + 
			WWW.EscapeURL(_text + " #俺に引けないテーブルクロスはない！！"));
	}

	//フェロー広告
	public void FelloActive(bool _flg) {
		// Needs Init to have found FelloAd, which happens only when a network was reachable at
		// start.
		mFelloAd.SetAdEnabled(_flg);
	}

	/// <summary>
	/// Converts a pixel size to density-independent units using the display density, rounding to
	/// nearest. For example, 150 px at density 3.0 gives 50.5, truncated to 50, and 100 px at
	/// density 1.5 gives 66.67 + 0.5, truncated to 67. Runs only where the Android Java classes are
	/// available.
	/// </summary>
	private static int getDensitySize(int size)
	{
		var displayMetricsPx = new AndroidJavaObject("android.util.DisplayMetrics");
		var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		var windowManager = currentActivity.Call<AndroidJavaObject>("getWindowManager");
		var defaultDisplay = windowManager.Call<AndroidJavaObject>("getDefaultDisplay");
		defaultDisplay.Call ("getMetrics", displayMetricsPx);
		float density = displayMetricsPx.Get<float>("density");
		return (int)(size / density + 0.5f);
	}

	/// <summary>
	/// Returns false while the cooldown is running. Once MOVIE_TIME_SPAN seconds have passed, it
	/// also clears the flag and saves, so the check has a side effect. For example, after a reward
	/// at time T, a call at T+45s returns false and a call at T+60s clears the flag and returns
	/// true. With no flag set it returns true.
	/// </summary>
	public bool IsVideoAdsEffectively() {
		if (PlayerPrefs.GetInt (MOVIE_AD_FLG) == 1) {
			// Whenever the flag is 1, the saved string must be a valid number, or Convert.ToInt64
			// throws. Each reward handler writes both keys together.
			System.DateTime loadTime = System.DateTime.FromBinary (Convert.ToInt64 (PlayerPrefs.GetString (MOVIE_AD_SAVE_TIME)));
			System.DateTime nowTime = System.DateTime.Now;
			TimeSpan timeSpan = nowTime - loadTime;
			if (timeSpan.TotalSeconds >= MOVIE_TIME_SPAN) {
				PlayerPrefs.SetInt (MOVIE_AD_FLG, 0);
				PlayerPrefs.Save ();
				return true;
			} else {
				return false;
			}
		}
		return true;
	}

	//広告の生成確認
	public void ShowDialog() {
		// The dialog prefab is placed under the object found at this path, so that object must
		// exist in the current scene.
		GameObject anchor = GameObject.Find ("tk2dCamera/MainAnchor");
		GameObject obj = (GameObject)GameObject.Instantiate (mNotMovieDialog);
		obj.transform.SetParent(anchor.transform);
		obj.transform.localPosition = new Vector3(0f , 0f , 5f);
	}

	public void ClickDialog() {
	}

	//ダイアログのクローズタイマー
	private IEnumerator _DialogClose() {
		yield return new WaitForSeconds (0.5f);
	}

	//TapjoyOfferWallの表示
	public void ShowTapjoyOfferWall() {
		// Does nothing until the connect success handler has run.
		if(!mTapjoyConnectSuccess) { return; }
		TapjoyUnity.Tapjoy.ShowOffers();
	}
	
	//Tapjoyのポイント獲得
	public void GetRewardPoint(TapjoyCallMethod _method) {
		// While a previous balance is still being spent, the new callback is dropped and no
		// request is sent. A stored callback stays in place through zero-balance responses until a
		// positive balance arrives.
		if(!mTapjoyConnectSuccess) { return; }
		if(!mTapjoyRewardPointRequestWait) {
			mTapjoyCallMethod = _method;
			TapjoyUnity.Tapjoy.GetCurrencyBalance();
		}
	}

	#region Tapjoy Callbacks/Events
	// Called when the Tapjoy Connect call succeeded
	void HandleOnConnectSuccess()
	{
		Debug.Log("HandleOnConnectSuccess");
		mTapjoyConnectSuccess = true;
	}
	
	// Called when the Tapjoy Connect call fails
	void HandleOnConnectFailure()
	{
		Debug.Log("HandleOnConnectFailure");
	}
	
	// Called when the currency balance has been received
	public void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
	{
		Debug.Log("C#: HandleGetCurrencyBalanceResponse: currencyName: " + currencyName + ", balance: " + balance);
		if(!mTapjoyConnectSuccess) { return; }
		// The whole positive balance is handed to the game first, then spent on the server.
		// mTapjoyRewardPointRequestWait blocks new balance requests until the spend succeeds. If
		// the spend fails, the flag stays set and further GetRewardPoint calls do nothing.
		if(balance > 0 && mTapjoyCallMethod != null) {
			mTapjoyRewardPointRequestWait = true;
			mTapjoyCallMethod(balance);
			mTapjoyCallMethod = null;
			TapjoyUnity.Tapjoy.SpendCurrency(balance);
		}
	}
	
	// Called when getting Tapjoy Managed Currency balance fails
	public void HandleGetCurrencyBalanceResponseFailure(string error)
	{
		Debug.Log("C#: HandleGetCurrencyBalanceResponseFailure: " + error);
	}
	
	// Called when the user has successfully spent currency
	public void HandleSpendCurrencyResponse(string currencyName, int balance)
	{
		Debug.Log("C#: HandleSpendCurrencyResponse: currencyName: " + currencyName + ", balance: " + balance);
		// Clears the wait, so GetRewardPoint can send requests again.
		mTapjoyRewardPointRequestWait = false;
	}
	
	// Called when spending Tapjoy Managed Currency fails
	public void HandleSpendCurrencyResponseFailure(string error)
	{
		Debug.Log("C#: HandleSpendCurrencyResponseFailure: " + error);
	}
	#endregion
	
	//AdColony
	public void OnAdAvailabilityChange(bool available, string zoneIdChanged) {
	    // A callback reporting no video, or naming another zone, clears the ready flag and
	    // reconfigures AdColony with the same handlers. PlayVideoAd then skips AdColony until an
	    // available callback for ADCOLONY_ZONE_ID arrives.
	    if(available && ADCOLONY_ZONE_ID == zoneIdChanged) {
			mAdColonyReadyFlg = true;
			Debug.Log("OnAdAvailabilityChange : true;");
		}else {
			AdColony.Configure(APP_VERSION, ADCOLONY_APP_ID, ADCOLONY_ZONE_ID);
			AdColony.OnAdAvailabilityChange = OnAdAvailabilityChange;
			AdColony.OnV4VCResult = UpdateCurrencyText;
			mAdColonyReadyFlg = false;
			Debug.Log("OnAdAvailabilityChange : false;");
		}
	}

	/// <summary>
	/// AdColony V4VC result handler, registered in Start and again on every reconfigure.
	/// </summary>
	public void UpdateCurrencyText(bool success, string currencyName, int currencyAwarded) {
	    Debug.Log("OnV4VCResult WAS JUST TRIGGERED.");
	        
		Debug.Log("Was Successful: " + success);
		
		Debug.Log("--------------------------------");

		// Points and the cooldown only follow a successful V4VC result.
		if (!success) return;
		SingletonMonoBehaviour<StageSelectScene>.Instance.PointGet();
		
		PlayerPrefs.SetInt(MOVIE_AD_FLG,1);
		System.DateTime saveTime = System.DateTime.Now;
		PlayerPrefs.SetString(MOVIE_AD_SAVE_TIME, saveTime.ToBinary ().ToString ());
		PlayerPrefs.Save();
	}

	private void onAppLovinEventReceived(string ev) {
		// Events are matched by substring. Reward approval grants points and starts the cooldown
		// like the other reward paths. Once a rewarded ad is hidden, the next one is loaded. Load
		// success and failure events are ignored.
		if ( ev.Contains("REWARDAPPROVEDINFO") )
		{
			SingletonMonoBehaviour<StageSelectScene>.Instance.PointGet();
			
			PlayerPrefs.SetInt(MOVIE_AD_FLG,1);
			System.DateTime saveTime = System.DateTime.Now;
			PlayerPrefs.SetString(MOVIE_AD_SAVE_TIME, saveTime.ToBinary ().ToString ());
			PlayerPrefs.Save();
		}
		else if ( ev.Contains("LOADEDREWARDED") )
		{
		}
		else if ( ev.Contains("LOADREWARDEDFAILED") )
		{
		}
		else if ( ev.Contains("HIDDENREWARDED") )
		{
			AppLovin.LoadRewardedInterstitial();
		}
	}

	/// <summary>
	/// Shows the review prompt only when the PlayerPrefs value under Define.SAVE_REVIEW_FLG + 1 is
	/// 0, which includes a key that was never set.
	/// </summary>
	public void ShowReviewDialog() {
		if (PlayerPrefs.GetInt (Define.SAVE_REVIEW_FLG + 1) == 0) {
			ShowReview ();
		}
	}

	private void ShowReview() {
		// A second check on Define.SAVE_REVIEW_FLG itself. It becomes 1 only after the player
		// accepts, so declining or closing lets the prompt appear again on later calls.
		if (PlayerPrefs.GetInt (Define.SAVE_REVIEW_FLG) == 0) {
			string text;
			if(Define.IsEnglishLanguage()) {
				text = "If you enjoy playing [There's no tablecloth I can't pull!],"
					+ Environment.NewLine + "please take a moment to rate the app. Thank you for your support!";
			} else {
				text = "『俺に引けないテーブルクロスはない!!』をプレイしていただきありがとうございます！"
					+ Environment.NewLine + "もしよろしければこのアプリの評価をお願いします！";
			}
			if (Define.IsEnglishLanguage()) {
				DialogManager.Instance.SetLabel ("Rate Now", "Not now", "Close");
			} else {
				DialogManager.Instance.SetLabel ("今すぐ評価！", "あとで", "Close");
			}
			DialogManager.Instance.ShowSelectDialog(
				text,
				delegate(bool result) {
				if (result) {
					Application.OpenURL ("market://details?id=jp.co.dravito.lormerio.tableclothpull");
					PlayerPrefs.SetInt (Define.SAVE_REVIEW_FLG,1);
					PlayerPrefs.Save ();
				}
			});
		}
	}
}
