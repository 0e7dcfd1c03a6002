// Builds the Title scene: the persistent managers, the 2D camera and the title screen with its help page.
using UnityEngine;

namespace Host
{
	public static class TitleBuilder
	{
		/// <summary>
		/// Calls Managers.Make first, then makes the main 2D camera (tagged MainCamera and
		/// orthographic), before any title object is built.
		/// </summary>
		public static void Build()
		{
			Managers.Make();
			Camera2D("tk2dCamera", 0, 0, true);

			GameObject root = Host.Build.Obj("SceneTitle");
			SceneTitle title = Host.Build.Add<SceneTitle>(root);
			title.handData1 = Art.Hands1;
			title.handData2 = Art.Hands2;
			title.frameRate = 0.1f;

			GameObject line = Host.Build.Obj("IntensiveLine", root);
			Host.Build.Add<TitleIntensiveLine>(line);
			title.IntensiveLineAnimTop = Host.Build.Sprite("IntensiveLineTop", line, "Intensive line1_Top");
			// Sprite here takes no position, so each line is placed afterwards: top at y 400,
			// bottom at y -400, both at z 5.
			title.IntensiveLineAnimTop.transform.localPosition = new Vector3(0, 400, 5);
			title.IntensiveLineAnimBottom = Host.Build.Sprite("IntensiveLineBottom", line, "Intensive line1_Bottom");
			title.IntensiveLineAnimBottom.transform.localPosition = new Vector3(0, -400, 5);

			GameObject cloth = Host.Build.Obj("TitleCloth", root, 0, -150, 10);
			title.clothRenderer = Host.Build.Add<ClothRenderer>(cloth);
			// The title cloth's materials, in the order red, blue, check.
			title.titleClothMat = new Material[] { Art.Mat("cloth_red"), Art.Mat("cloth_blue"), Art.Mat("cloth_check") };

			title.knife = Host.Build.Sprite("Knife", root, "knife", 250, -150);
			title.fork = Host.Build.Sprite("Fork", root, "fork", -250, -150);

			title.titleObj = Host.Build.Sprite("TitleLogo", root, "title_logo", 0, 320).gameObject;
			// The logo starts shrunk to a fifth of its size and turned 30 degrees about z.
			title.titleObj.transform.localScale = new Vector3(0.2f, 0.2f, 1f);
			title.titleObj.transform.localRotation = Quaternion.Euler(0, 0, 30f);

			title.startButton = Host.Build.Sprite("StartButton", root, "btn_start", 0, 40).gameObject;
			Host.Build.Sprite("EndlessButton", root, "btn_endless", 0, -80);
			Host.Build.Sprite("HelpButton", root, "btn_help", -225, -430);
			// Only the sound button gets a tk2dButtonController, so its sprite can later be
			// switched by name away from "btn_sound_on".
			title.mSoundButton = Host.Build.Add<tk2dButtonController>(Host.Build.Sprite("SoundButton", root, "btn_sound_on", -75, -430).gameObject);
			Host.Build.Sprite("ShareButton", root, "btn_share", 75, -430);
			Host.Build.Sprite("LormeRioButton", root, "btn_lormerio", 225, -430);
			Host.Build.Sprite("DebugButton", root, "btn_debug", 270, 530);

			// At z -5 the debug window sits in front of the root's other sprites; it stays
			// inactive until it is turned on.
			title.debugWindow = Host.Build.Obj("DebugWindow", root, 0, 0, -5);
			Host.Build.Sprite("Window", title.debugWindow, "debug_window");
			Host.Build.Sprite("DebugInitButton", title.debugWindow, "btn_debug_init", 0, 0);
			title.debugWindow.SetActive(false);

			// Both hands move to anchor when a game starts; the hand sprites inside them move to handAnchor.
			title.handR = Host.Build.Obj("HandR", root, 160, -230);
			title.rightHand = Host.Build.Sprite("RightHand", title.handR, "Par_0_0", col: Art.Hands1);
			title.handL = Host.Build.Obj("HandL", root, -160, -230);
			title.leftHand = Host.Build.Sprite("LeftHand", title.handL, "Par_0_1", col: Art.Hands1);
			// anchor and handAnchor both start at (0, -250), 20 below the two hands at y -230.
			title.anchor = Host.Build.Obj("HandMoveAnchor", root, 0, -250);
			title.handAnchor = Host.Build.Obj("HandAnchor", root, 0, -250);

			// Help page: closed (inactive) until HelpStart.
			title.helpWindowAnchor = Host.Build.Obj("HelpWindowAnchor", null, 0, 0, -10);
			GameObject help = Host.Build.Obj("HelpPage", title.helpWindowAnchor);
			HelpPage page = Host.Build.Add<HelpPage>(help);
			page.mBackImage = Host.Build.Sprite("Back", help, "help_back");
			// Color.clear makes the back image fully transparent at first.
			page.mBackImage.color = Color.clear;
			page.mHelpPage = Host.Build.Sprite("Page", help, Define.IsEnglishLanguage() ? "help_page_english" : "help_page");
			// The page starts 1000 to the left of its anchor, and at z -1 in front of its back
			// image.
			page.mHelpPage.transform.localPosition = new Vector3(-1000f, 50f, -1f);
			Host.Build.Sprite("CloseButton", page.mHelpPage.gameObject, "btn_close", 230, 420);
			help.SetActive(false);
			title.mHelpPage = page;
		}

		// A 2D (orthographic) camera with its "MainAnchor" child, tagged MainCamera when main.
		public static GameObject Camera2D(string name, float x, float y, bool main)
		{
			// Placed at z -10; MainAnchor at local z 10 then sits at world z 0, e.g. (x, y, 0).
			GameObject go = Host.Build.Obj(name, null, x, y, -10);
			Camera cam = Host.Build.Add<Camera>(go);
			cam.orthographic = true;
			// With this tag Camera.main finds this camera; with main false it stays untagged.
			if (main) go.tag = "MainCamera";
			Host.Build.Add<tk2dCamera>(go);
			Host.Build.Obj("MainAnchor", go, 0, 0, 10);
			return go;
		}
	}
}
