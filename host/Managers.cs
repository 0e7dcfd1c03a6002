// The persistent managers, made by the Title builder each time it runs; the copies a reload makes destroy themselves.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Each manager is its own root object; those with fields set by Build.Set may hold them
	/// privately, and Set throws MissingFieldException if the name is absent on every base type.
	/// </summary>
	public static class Managers
	{
		public static void Make()
		{
			Build.Add<GameManager>(Build.Obj("GameManager"));

			GameObject fade = Build.Obj("FadeManager");
			FadeManager fadeManager = Build.Add<FadeManager>(fade);
			// The collider object is a child of the fade object, so it moves and deactivates with
			// it.
			Build.Set(fadeManager, "fadeBackCollider", Build.Obj("FadeBackCollider", fade));

			// Art.Clips creates a new set of clips on every access.
			Build.Add<AudioManager>(Build.Obj("AudioManager")).mClips = Art.Clips;

			MakeAdManager();
			MakeScreenShotManager();

			GameCenterManagerCustom gc = Build.Add<GameCenterManagerCustom>(Build.Obj("GameCenterManagerCustom"));
			// Both leaderboard lists hold the same single id.
			gc.ANDROID_LEADERBOARD_ID = new string[] { "leaderboard_endless" };
			gc.IOS_LEADERBOARD_ID = new string[] { "leaderboard_endless" };

			BillingManager billing = Build.Add<BillingManager>(Build.Obj("BillingManager"));
			// Points are saved under Define.SAVE_POINT; each setting maps a SKU to the points it
			// grants, as "point_5000" grants 5000.
			billing.PointPrefsKey = Define.SAVE_POINT;
			billing.base64EncodedPublicKey = "";
			billing.mBillingSettings = new BillingManager.BillingSetting[] {
				new BillingManager.BillingSetting { SKU = "point_1000", GetPoint = 1000 },
				new BillingManager.BillingSetting { SKU = "point_5000", GetPoint = 5000 }
			};
		}

		private static void MakeAdManager()
		{
			GameObject go = Build.Obj("AdManager");
			AdManager ad = Build.Add<AdManager>(go);
			ad.I_MOBILE_PUBLISHER_ID = "imobile_publisher";
			ad.I_MOBILE_MEDIA_ID = "imobile_media";
			ad.I_MOBILE_SPOT_IN_ID_0 = "imobile_spot_in_0";
			ad.I_MOBILE_SPOT_IN_ID_1 = "imobile_spot_in_1";
			ad.I_MOBILE_SPOT_BANNER_TOP_ID = "imobile_banner_top";
			ad.I_MOBILE_SPOT_BANNER_BOTTOM_ID = "imobile_banner_bottom";
			ad.I_MOBILE_SPOT_WALL_ID = "imobile_wall";
			ad.I_MOBILE_NATIVE_ID_0 = "imobile_native_0";
			ad.I_MOBILE_NATIVE_ID_1 = "imobile_native_1";
			ad.I_MOBILE_TEXTPOPUP_ID = "imobile_textpopup";
			ad.I_MOBILE_PERCENTAGE = 100;
			ad.UNITY_ADS_ID = "unityads_game";
			ad.BEAD_ID = "bead";
			ad.ADCOLONY_APP_ID = "adcolony_app";
			ad.ADCOLONY_ZONE_ID = "adcolony_zone";
			ad.ADMOB_AD_TOP_ID = "admob_top";
			ad.ADMOB_AD_BOTTOM_ID = "admob_bottom";
			ad.ADMOB_AD_INTERSTITIAL_ID = "admob_interstitial";
			ad.ADMOB_AD_RECTANGLE_ID = "admob_rectangle";
			ad.ADMOB_AD_INTERSTITIAL_TITLE_PERCENT = 100;
			ad.ADMOB_AD_INTERSTITIAL_RESULT_PERCENT = 100;
			// Two 4x4 named textures per list, so Look shows their names.
			ad.mNativeHouseAd = new Texture2D[] { Texture("house_ad_0"), Texture("house_ad_1") };
			ad.mNativeHouseAdEn = new Texture2D[] { Texture("house_ad_en_0"), Texture("house_ad_en_1") };

			Build.Add<FelloAd>(Build.Obj("FelloAd", go));
			// Each of the three native-ad params gets its own hidden panel under the ad object.
			ad.mImNativeAdParam.mAdObj = NativeAd("NativeAd0", go);
			ad.mImNativeAdParam2.mAdObj = NativeAd("NativeAd1", go);
			ad.mImNativeAdParam3.mAdObj = NativeAd("NativeAd2", go);

			// The "no video" dialog, instantiated under tk2dCamera/MainAnchor.
			GameObject dialog = Build.Obj("NotMovieDialog", Build.Holder(go));
			// The dialog sits under an inactive holder, so its DialogWindow stays asleep until a
			// copy is made.
			ad.mNotMovieDialog = dialog;
			DialogWindow window = Build.Add<DialogWindow>(dialog);
			// The window opens with a back-overshoot ease and closes with the reverse, over 0.3
			// seconds, with the backdrop at half alpha.
			Build.Set(window, "mOpenEaseType", iTween.EaseType.easeOutBack);
			Build.Set(window, "mCloseEaseType", iTween.EaseType.easeInBack);
			Build.Set(window, "mTime", 0.3f);
			Build.Set(window, "mBackColorAlpha", 0.5f);
			window.mBackFade = Build.Sprite("Back", dialog, "dialog_back");
			window.mDialogWindow = Build.Sprite("Window", dialog, "dialog_not_movie").gameObject;
			// The language is read once, when the scene is built, so the message does not follow a
			// later language change.
			string text = Define.IsEnglishLanguage() ? "No video is available now.\nPlease try again later." : "現在動画がありません。\nしばらくしてからお試しください。";
			Build.Text("Message", window.mDialogWindow, text);
			Build.Sprite("CloseButton", window.mDialogWindow, "btn_close");
		}

		// A native-ad panel, hidden until AdManager.ShowNativeAd.
		private static NativeAdManager NativeAd(string name, GameObject parent)
		{
			GameObject go = Build.Obj(name, parent);
			// The panel is deactivated before its components are added, so they do not wake until
			// the panel is shown.
			go.SetActive(false);
			NativeAdManager ad = Build.Add<NativeAdManager>(go);
			ad.mAdTitle = Build.Add<Text>(Build.Obj("Title", go, 0, 120));
			ad.mAdDescription = Build.Add<Text>(Build.Obj("Description", go, 0, 60));
			GameObject tex = Build.Obj("AdImage", go, 0, -60);
			ad.mAdTex = Build.Add<RawImage>(tex);
			// The image and the ad button each get a Button so the UI can click them.
			Build.Add<Button>(tex);
			GameObject button = Build.Obj("AdButton", go, 0, -160);
			ad.mAdButton = Image(button, "native_ad_button");
			Build.Add<Button>(button);
			ad.mGauge = Image(Build.Obj("Gauge", go, 0, -240), "native_gauge");
			GameObject start = Build.Obj("StartButton", go, 0, -320);
			// The start button and the loaded text begin hidden; the loading text starts visible.
			start.SetActive(false);
			Build.Set(ad, "mStartButton", Image(start, "native_start"));
			Build.Set(ad, "LoadingText_Now", Image(Build.Obj("LoadingNow", go, 0, -280), "native_loading"));
			GameObject end = Build.Obj("LoadingEnd", go, 0, -280);
			end.SetActive(false);
			Build.Set(ad, "LoadingText_End", Image(end, "native_loaded"));
			// One linear curve, rising from 0 at time 0 to 1 at time 1.
			Build.Set(ad, "AnimetionCarve", new List<AnimationCurve> { new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)) });
			return ad;
		}

		private static Image Image(GameObject go, string sprite)
		{
			Image image = Build.Add<Image>(go);
			// The sprite covers the whole 4x4 texture with its pivot at the bottom-left; its name
			// is copied so Look reports the image by name.
			image.sprite = UnityEngine.Sprite.Create(Texture(sprite), new Rect(0, 0, 4, 4), Vector2.zero);
			image.sprite.name = sprite;
			return image;
		}

		private static Texture2D Texture(string name)
		{
			Texture2D t = new Texture2D(4, 4);
			t.name = name;
			return t;
		}

		/// <summary>
		/// The dialog and thumbnail start hidden; the thumbnail renders with a material named
		/// "screenshot", and TEST is set through reflection.
		/// </summary>
		private static void MakeScreenShotManager()
		{
			GameObject go = Build.Obj("ScreenShotManager");
			ScreenShotManager ss = Build.Add<ScreenShotManager>(go);
			GameObject dialog = Build.Obj("ScreenShotDialog", go);
			dialog.SetActive(false);
			GameObject thumb = Build.Obj("ScreenShotThumbnail", go);
			thumb.SetActive(false);
			Build.Add<MeshRenderer>(thumb).material = Art.Mat("screenshot");
			Build.Set(ss, "mDialogObject", dialog);
			Build.Set(ss, "mScreenShotObject", thumb);
			Build.Set(ss, "TEST", false);
		}
	}
}
