// Builds the StageSelect scene: the hand carousel, the four stage pages with 60 stage buttons, and their dialogs.
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The cameras come first, then the scene component and camera anchors, then the two panels and
	/// the dialogs that hang under the fixed camera's MainAnchor.
	/// </summary>
	public static class StageSelectBuilder
	{
		// Page and hand spacing, in 2D world units (pixels): one screen width.
		private const float Spacing = 640f;

		/// <summary>
		/// Indexed by hand number alongside HandNamesEnglish and HandPrices; all three hold 16
		/// entries and the hand loop runs to Define.MAX_HAND.
		/// </summary>
		private static readonly string[] HandNames = {
			"ふつうの手", "手袋", "ロボット", "モンスター", "ガイコツ", "ネコ", "クマ", "カニ",
			"宇宙人", "忍者", "騎士", "シェフ", "おばけ", "黄金の手", "手品師", "王様"
		};
		private static readonly string[] HandNamesEnglish = {
			"Plain Hand", "Glove", "Robot", "Monster", "Skeleton", "Cat", "Bear", "Crab",
			"Alien", "Ninja", "Knight", "Chef", "Ghost", "Golden Hand", "Magician", "King"
		};
		/// <summary>
		/// Points needed to release each hand; hand 0 costs nothing.
		/// </summary>
		private static readonly int[] HandPrices = { 0, 200, 300, 300, 500, 500, 500, 800, 800, 800, 1000, 1000, 1000, 1500, 2000, 3000 };

		public static void Build()
		{
			// The stage camera (Camera.main) pans over the pages; the fixed 2D camera "tk2dCamera" shows the panels
			// and dialogs, up at y 3000.
			TitleBuilder.Camera2D("StageCamera", 0, 0, true);
			GameObject hud = TitleBuilder.Camera2D("tk2dCamera", 0, 3000, false);
			// The rig Camera2D builds must hold a child named MainAnchor, or Find returns null and
			// .gameObject throws.
			GameObject anchor = hud.transform.Find("MainAnchor").gameObject;

			GameObject root = Host.Build.Obj("StageSelectScene");
			StageSelectScene scene = Host.Build.Add<StageSelectScene>(root);
			for (int i = 0; i < 4; i++)
			{
				// The array is written, not created, so StageSelectScene must supply four slots;
				// anchors sit at x 0, 640, 1280 and 1920, z -10, over the four pages.
				scene.cameraAnchor[i] = Host.Build.Obj("CameraAnchor" + i, root, i * Spacing, 0, -10);
			}
			// A single frame prefab, kept asleep in a holder, is shared by all 60 stage buttons.
			GameObject frame = Host.Build.Sprite("ButtonFrame", Host.Build.Holder(root), "btn_stageselect_frame").gameObject;

			BuildHandPanel(scene, anchor);
			BuildStagePanel(scene, frame);

			// Dialogs of the hand panel.
			scene.mHandReleasePanel = Host.Build.Obj("HandReleasePanel", anchor, 0, 0, -5);
			// The release dialog sits at z -5 in front of the hand panel, its texts filled later
			// by StageSelectScene.
			Host.Build.Sprite("Window", scene.mHandReleasePanel, "dialog_release");
			scene.mReleaseDialogText1 = Host.Build.Text("Text1", scene.mHandReleasePanel, "", 0, 80);
			scene.mReleaseDialogText2 = Host.Build.Text("Text2", scene.mHandReleasePanel, "", 0, 20);
			Host.Build.Sprite("YesButton", scene.mHandReleasePanel, "btn_yes", -120, -100);
			Host.Build.Sprite("NoButton", scene.mHandReleasePanel, "btn_no", 120, -100);
			scene.mHandReleasePanel.SetActive(false);

			scene.mPointNonePanel = Host.Build.Obj("PointNonePanel", anchor, 0, 0, -5);
			// The window art is picked by language once, at build time.
			Host.Build.Sprite("Window", scene.mPointNonePanel, Define.IsEnglishLanguage() ? "dialog_point_none_english" : "dialog_point_none");
			Host.Build.Sprite("OkButton", scene.mPointNonePanel, "btn_ok", 0, -100);
			scene.mPointNonePanel.SetActive(false);

			// At z -6 it stands in front of the z -5 dialogs.
			GameObject pointGet = Host.Build.Obj("PointGetWindow", anchor, 0, 0, -6);
			scene.mPointGetWindow = Host.Build.Add<PointGetDirection>(pointGet);
			scene.mPointGetWindow.pointGetWindow = Host.Build.Sprite("Window", pointGet, Define.IsEnglishLanguage() ? "point_get_window_english" : "point_get_window").gameObject;
			Host.Build.Sprite("CloseButton", scene.mPointGetWindow.pointGetWindow, "btn_close", 0, -150);
			scene.mPointGetWindow.pointEffect = Host.Build.Add<ParticleSystem>(Host.Build.Obj("PointEffect", pointGet));
			pointGet.SetActive(false);

			// Both effects stay active under the anchor.
			scene.releaseEffect = Host.Build.Add<ParticleSystem>(Host.Build.Obj("ReleaseEffect", anchor));
			scene.releaseFirstEffect = Host.Build.Add<ParticleSystem>(Host.Build.Obj("ReleaseFirstEffect", anchor));
		}

		private static void BuildHandPanel(StageSelectScene scene, GameObject anchor)
		{
			GameObject panel = Host.Build.Obj("HandSelectPanel", anchor);
			scene.mHandSelectPanel = panel;
			// The backdrop is pushed back to z 10, behind the carousel.
			Host.Build.Sprite("Back", panel, "hand_select_back").transform.localPosition = new Vector3(0, 0, 10);
			Host.Build.Sprite("Title", panel, Define.IsEnglishLanguage() ? "hand_select_title_english" : "hand_select_title", 0, 500);

			// The carousel: the row slides by one spacing a hand; hand N sits at -N spacings, so at anchor N it is
			// in the middle.
			GameObject row = Host.Build.Obj("HandRow", panel);
			// The far end is (MAX_HAND - 1) spacings away: with 16 hands, 15 × 640 = 9600.
			GameObject end = Host.Build.Obj("HandRowEnd", panel, (Define.MAX_HAND - 1) * Spacing, 0);
			scene.mScrollManagerHand = Scroll("HandScroll", panel, row, end, Define.MAX_HAND);

			scene.mHandSelect = new HandSelect[Define.MAX_HAND];
			for (int n = 0; n < Define.MAX_HAND; n++)
			{
				// Hand n sits at -n × 640: Hand03 at -1920, so when the row settles on stop 3 at
				// +1920 it is centred.
				GameObject go = Host.Build.Obj("Hand" + n.ToString("00"), row, -n * Spacing, 0);
				HandSelect hand = Host.Build.Add<HandSelect>(go);
				scene.mHandSelect[n] = hand;
				hand.mStageSelectScene = scene;
				hand.mHandNo = n;
				hand.mReleasePoint = HandPrices[n];
				hand.mHandName = HandNames[n];
				hand.mHandNameEnglish = HandNamesEnglish[n];
				// Hands 0 to 9 read Hands1, 10 to 15 Hands2.
				tk2dSpriteCollectionData col = Art.Hands(n);
				hand.mHandRight = Host.Build.Sprite("Right", go, "Par_" + n + "_0", col: col);
				hand.mHandRight.transform.localPosition = new Vector3(90, 0, 0);
				hand.mHandLeft = Host.Build.Sprite("Left", go, "Par_" + n + "_0", col: col);
				// Created with the "_0" sprite, then switched to the "_1" one.
				hand.mHandLeft.SetSprite("Par_" + n + "_1");
				hand.mHandLeft.transform.localPosition = new Vector3(-90, 0, 0);
				hand.mFadeImage = Host.Build.Sprite("Fade", go, "hand_fade").gameObject;
				// The fade overlay is black at half alpha.
				hand.mFadeImage.GetComponent<tk2dSprite>().color = new Color(0, 0, 0, 0.5f);
				hand.mLockImage = Host.Build.Sprite("Lock", go, "hand_lock", 0, 0).gameObject;
				hand.mPriceText = Number("Price", go, 0, -180);
				hand.mNameText = Host.Build.Text("Name", go, "", 0, 200);
			}

			scene.mRightArrowHand = Host.Build.Sprite("RightArrowHand", panel, "arrow_right", 270, 0);
			scene.mLeftArrowHand = Host.Build.Sprite("LeftArrowHand", panel, "arrow_left", -270, 0);
			scene.mButtonFrame = Host.Build.Sprite("SelectButtonFrame", panel, "btn_frame", 0, -330);
			// The select button starts showing "Return".
			scene.mButtonSprite = Host.Build.Sprite("SelectButton", panel, "Return", 0, -330);
			Host.Build.Sprite("BackButton", panel, "btn_back", -230, -480);
			Host.Build.Sprite("PointLabel", panel, "point_label", -120, 400);
			scene.mNumberSpriteManager = Number("Point", panel, 60, 400);
			scene.mPointGetButton = Host.Build.Sprite("PointGetButton", panel, Define.IsEnglishLanguage() ? "btn_point_get_english" : "btn_point_get", 230, -480);
		}

		private static void BuildStagePanel(StageSelectScene scene, GameObject frame)
		{
			// A root object, not under MainAnchor, so the stage camera sees the pages; only its
			// HUD child is lifted to the fixed camera's height.
			GameObject panel = Host.Build.Obj("StageSelectPanel");
			scene.mStageSelectPanel = panel;

			// The page scroll moves a plain marker; StageSelectScene pans the camera to the page it settles on.
			GameObject marker = Host.Build.Obj("StageScrollMarker", panel);
			// Four stops end at 3 × 640 = 1920.
			GameObject end = Host.Build.Obj("StageScrollEnd", panel, 3 * Spacing, 0);
			ScrollManager scroll = Scroll("StageScroll", panel, marker, end, 4);
			scene.mScrollManagerStage = scroll;

			// The panel's own buttons, seen by the fixed camera.
			GameObject ui = Host.Build.Obj("StageHUD", panel, 0, 3000);
			Host.Build.Sprite("Title", ui, Define.IsEnglishLanguage() ? "stage_select_title_english" : "stage_select_title", 0, 470);
			scene.mRightArrowStage = Host.Build.Sprite("RightArrowStage", ui, "arrow_right", 270, -40);
			scene.mLeftArrowStage = Host.Build.Sprite("LeftArrowStage", ui, "arrow_left", -270, -40);
			Host.Build.Sprite("TitleButton", ui, "btn_title", -220, -480);
			scene.mHandSelectButton = Host.Build.Sprite("HandSelectButton", ui, "btn_hand_select", 220, -480).gameObject;

			// Four pages of 15 stages, 3 across and 5 down.
			for (int p = 0; p < 4; p++)
			{
				// Page p sits at x p × 640, under CameraAnchor p.
				GameObject page = Host.Build.Obj("Page" + (p + 1), panel, p * Spacing, 0);
				for (int k = 0; k < 15; k++)
				{
					// Stage number p × 15 + k + 1: page 2 (p 1), k 4 is stage 20, column 4 % 3 = 1
					// at x 0, row 4 / 3 = 1 at y 170; the bottom row sits at y -280.
					int no = p * 15 + k + 1;
					// Named Stage01 to Stage60 by the "00" format.
					tk2dSprite sprite = Host.Build.Sprite("Stage" + no.ToString("00"), page, "btn_stageselect", (k % 3 - 1) * 180, 320 - (k / 3) * 150);
					StageSelectButton button = Host.Build.Add<StageSelectButton>(sprite.gameObject);
					button.stageNum = no;
					button.mButtonFrame = frame;
					button.mScrollManager = scroll;
					button.mStageSelectScene = scene;
					button.numSprite = Number("No", sprite.gameObject, 0, 0);
					button.lockObj = Host.Build.Sprite("Lock", sprite.gameObject, "stage_lock", 0, 0).gameObject;
				}
			}
		}

		// A sideways scroll with one stop a spacing; a drag of 100 px or more moves one stop. Touches anywhere count.
		private static ScrollManager Scroll(string name, GameObject parent, GameObject target, GameObject end, int stops)
		{
			ScrollManager scroll = Host.Build.Add<ScrollManager>(Host.Build.Obj(name, parent));
			// Only the horizontal axis scrolls.
			scroll.mScrollTypeVertical = ScrollManager.SCROLL_TYPE.NONE;
			scroll.mScrollTypeHorizon = ScrollManager.SCROLL_TYPE.RIGHT;
			scroll.mScrollTypeDepth = ScrollManager.SCROLL_TYPE.NONE;
			scroll.mScrollObj = target;
			scroll.mEndAnchor = end;
			// 20 pixels of movement start a scroll; 200 pixels of overscroll are allowed past
			// either end.
			scroll.EFFECTIVE_NEED_LENGTH = new Vector2(20f, 0f);
			scroll.AUTO_SCROLL_FLG = true;
			scroll.AUTO_SCROLL_SPEED = 10f;
			scroll.AUTO_SCROLL_NEED_LENGTH = 100f;
			scroll.SCROLL_OVER_LENGTH = new Vector3(200f, 0f, 0f);
			scroll.mEffectAreaCenter = Vector2.zero;
			// A 100000-pixel square around the origin covers any touch.
			scroll.mEffectAreaSize = new Vector2(100000f, 100000f);
			scroll.mAutoScrollAnchor = new Vector3[stops];
			// One stop per spacing: 0, 640, 1280 and so on, up to stops - 1.
			for (int i = 0; i < stops; i++) scroll.mAutoScrollAnchor[i] = new Vector3(i * Spacing, 0, 0);
			Host.Build.Set(scroll, "SHOW_TOUCH_AREA", false);
			return scroll;
		}

		private static NumberSpriteManager Number(string name, GameObject parent, float x, float y)
		{
			NumberSpriteManager number = Host.Build.Add<NumberSpriteManager>(Host.Build.Obj(name, parent, x, y));
			// The common collection holds the digit sprites num_0 to num_9.
			number.mCollection = Art.Common;
			return number;
		}
	}
}
