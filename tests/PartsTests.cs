// The parts that no scene of the four joins: each test builds their objects as a scene would, or
// calls the persistent managers as a game script would, and runs the frame loop.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using B = Host.Build;

namespace Tests
{
	public class PartsTests : GameTest
	{
		/// <summary>
		/// A row type for the table test, whose three properties match the three header columns of
		/// the CSV written below, in the same order.
		/// </summary>
		private class Dish : MasterBase
		{
			public int Id { get; set; }
			public string Name { get; set; }
			public double Mass { get; set; }
		}

		[Fact]
		public void MasterTable_LoadsGoodRowsAndSkipsBadOnes()
		{
			string dir = Path.Combine(Data, "Resources", "Master");
			Directory.CreateDirectory(dir);
			// The CSV holds a header, one full row, an empty line and a row without its Mass
			// value. The asserts expect the full row to load, the empty line to pass without a
			// message, and only the short row to be reported, so exactly one message is printed.
			File.WriteAllText(Path.Combine(dir, "Dish.csv"), "Id,Name,Mass\r\n1,Plate,1.5\r\n\r\n2,Cup\r\n");
			MasterTableBase<Dish> table = new MasterTableBase<Dish>();

			// On a device whose locale writes decimals with a comma, as the German one does.
			CultureInfo culture = CultureInfo.CurrentCulture;
			// With a culture that writes decimals with a comma, the assert that Mass is 1.5
			// requires "1.5" to parse without regard to the current culture. The finally puts the
			// old culture back even if Load throws.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			string printed;
			try { printed = Printed(() => table.Load("Master/Dish")); }
			finally { CultureInfo.CurrentCulture = culture; }

			// Assert.Single checks that exactly one row was loaded and returns it for the field
			// checks.
			Dish dish = Assert.Single(table.All);
			Assert.Equal(1, dish.Id);
			Assert.Equal("Plate", dish.Name);
			Assert.Equal(1.5, dish.Mass);
			// Printed removes carriage returns, so the message is compared against a bare newline
			// whatever line ending the writer uses.
			Assert.Equal("can't load: 2,Cup\n", printed);
		}

		[Fact]
		public void Localize_ShowsDeviceLanguageOnStartAndEnable_AndLocalizeFlips()
		{
			// m_LocalizeList is static, so the finally clears it to keep what this test's
			// components added from carrying into later tests in the same process.
			try
			{
				// The language is set before Build, so the new components find Japanese when they
				// start.
				Language("ja_JP.UTF-8");
				GameObject label = null;
				Engine.Build(() =>
				{
					label = B.Obj("Label");
					B.Add<Text>(label);
					LocalizeUIText text = B.Add<LocalizeUIText>(label);
					// B.Set is given field names as strings, so each name, including the differing
					// case of Text_JP and TEXT_EN, must match the component's field exactly.
					B.Set(text, "Text_JP", "スタート");
					B.Set(text, "TEXT_EN", "Start");
					GameObject logo = B.Obj("Logo");
					B.Add<Image>(logo);
					LocalizeUIImage image = B.Add<LocalizeUIImage>(logo);
					B.Set(image, "Image_JP", Pic("logo_jp"));
					B.Set(image, "Image_EN", Pic("logo_en"));
				});
				// One Step runs the components' start, which shows the Japanese text and image of
				// the device language.
				Engine.Step();
				Assert.Contains("Label: text \"スタート\"", Look());
				Assert.Contains("Logo: image logo_jp", Look());

				// Localize switches every registered component to the other language, so both
				// label and logo change to English together.
				LocalizeUI.Localize();
				Assert.Contains("Label: text \"Start\"", Look());
				Assert.Contains("Logo: image logo_en", Look());

				// Disabling and enabling only the label makes it show the device language again,
				// while the logo, not re-enabled, keeps English. This separates the refresh done
				// on enable from the global switch.
				label.SetActive(false);
				label.SetActive(true);
				Assert.Contains("Label: text \"スタート\"", Look());
				Assert.Contains("Logo: image logo_en", Look());
			}
			finally
			{
				LocalizeUI.m_LocalizeList.Clear();
			}
		}

		[Fact]
		public void TransitionControl_GivesEachTransitionThePointerState()
		{
			// Three child objects each take one kind of transition (a tint, a sprite swap and an
			// animator), so one pointer call can be checked against all three kinds at once.
			Button button = null;
			TransitionControl control = null;
			Image tint = null, swap = null;
			Animator anim = null;
			Engine.Build(() =>
			{
				GameObject go = B.Obj("Button");
				B.Add<Image>(go);
				button = B.Add<Button>(go);
				control = B.Add<TransitionControl>(go);
				tint = B.Add<Image>(B.Obj("Tint", go));
				swap = B.Add<Image>(B.Obj("Swap", go));
				swap.sprite = Pic("Normal");
				anim = B.Add<Animator>(B.Obj("Anim", go));
				anim.runtimeAnimatorController = new RuntimeAnimatorController();
				TransitionCustom[] list = { Custom(tint, Selectable.Transition.ColorTint), Custom(swap, Selectable.Transition.SpriteSwap), Custom(anim, Selectable.Transition.Animation) };
				// Only the swap entry gets a sprite state. Its normal sprite is the one already
				// set on the Swap image, named Normal, and this state names the other three.
				list[1].transitionState.spriteState = new SpriteState { highlightedSprite = Pic("Highlighted"), pressedSprite = Pic("Pressed"), disabledSprite = Pic("Disabled") };
				// m_Selectable ties the control to the button whose interactable flag drives the
				// Disabled case at the end.
				B.Set(control, "m_Selectable", button);
				B.Set(control, "m_Transition", list.ToList());
			});
			// The tint is named by comparing it with the four colors of the default color block,
			// so the control is expected to use those defaults.
			ColorBlock colors = ColorBlock.defaultColorBlock;
			Func<string> shown = () =>
			{
				// Each word of the result names the state one transition shows: the tint by its
				// color, the swap by its override sprite's name, and the animator by the first of
				// the four bools that is set, or "-" when none is. When all agree it reads, for
				// example, "Pressed Pressed Pressed".
				string c = tint.color == colors.normalColor ? "Normal" : tint.color == colors.highlightedColor ? "Highlighted" : tint.color == colors.pressedColor ? "Pressed" : tint.color == colors.disabledColor ? "Disabled" : "?";
				string t = new[] { "Normal", "Highlighted", "Pressed", "Disabled" }.FirstOrDefault(anim.GetBool) ?? "-";
				return c + " " + swap.overrideSprite.name + " " + t;
			};
			// The handlers are called directly rather than through input, so an event built
			// without an event system is enough.
			PointerEventData e = new PointerEventData(null);

			Engine.Step();
			Assert.Equal("Normal Normal Normal", shown());
			// Enter, down, up and exit go Highlighted, Pressed, Highlighted, Normal. Up returns to
			// Highlighted, not Normal, because exit has not yet been called.
			control.OnPointerEnter(e);
			Assert.Equal("Highlighted Highlighted Highlighted", shown());
			control.OnPointerDown(e);
			Assert.Equal("Pressed Pressed Pressed", shown());
			control.OnPointerUp(e);
			Assert.Equal("Highlighted Highlighted Highlighted", shown());
			control.OnPointerExit(e);
			Assert.Equal("Normal Normal Normal", shown());
			// Selection alone also shows Highlighted.
			control.OnSelect(e);
			Assert.Equal("Highlighted Highlighted Highlighted", shown());
			// The change of interactable shows only after a frame Step, which turns all three to
			// Disabled.
			button.interactable = false;
			Engine.Step();
			Assert.Equal("Disabled Disabled Disabled", shown());
		}

		[Fact]
		public void DialogWindow_OpensWithTweensAndCloses()
		{
			// ShowDialog instantiates the dialog, hence the "(Clone)" suffix in the name used to
			// find it.
			AdManager.Instance.ShowDialog();
			Engine.Step();
			DialogWindow dialog = Find<DialogWindow>("NotMovieDialog(Clone)");
			// Right after opening, the window is still scaled small. Half a second later it has
			// reached full scale and its back sprite shows at half alpha.
			Assert.True(dialog.mDialogWindow.transform.localScale.x < 0.5f);

			Run("wait 0.5");
			Assert.Equal(1f, dialog.mDialogWindow.transform.localScale.x, 2);
			Assert.Contains("MainAnchor/NotMovieDialog(Clone)/Back: sprite dialog_back alpha 0.50", Look());

			// Pressing close and waiting out the half second removes the dialog object from the
			// scene.
			Run("press NotMovieDialog(Clone) CloseButton", "wait 0.5");
			Assert.DoesNotContain("NotMovieDialog", Look());
		}

		[Fact]
		public void SpriteButton_PressAndReleaseOverItInvokesEndAction()
		{
			int clicks = 0;
			Engine.Build(() =>
			{
				// The 100-square collider around 320,568 covers x from 270 to 370 and y from 518
				// to 618. A touch at 340,550 falls inside it and one at 100,100 falls outside.
				GameObject go = B.Obj("OkButton", null, 320, 568);
				B.Add<BoxCollider2D>(go).size = new Vector2(100, 100);
				SpriteButton button = B.Add<SpriteButton>(go);
				button.endAction = new UnityEvent();
				button.endAction.AddListener(() => clicks++);
			});

			// Press and release off the button adds no click; the same held on the button for a
			// tenth of a second adds one.
			Run("touch 100 100", "wait 0.1", "release");
			Assert.Equal(0, clicks);
			Run("touch 340 550", "wait 0.1", "release");
			Assert.Equal(1, clicks);
			// A quick tap elsewhere, and a press begun off the button and dragged onto it, are no clicks.
			Run("touch 100 100", "release", "touch 100 100", "drag 240 450 0.2", "release");
			Assert.Equal(1, clicks);
		}

		[Fact]
		public void DragObject_MovesByTheDelta()
		{
			GameObject go = null, handle = null;
			uTools.uDragObject drag = null, handleDrag = null;
			Engine.Build(() =>
			{
				// The window starts at 10,20. A delta of 30,-12 moves it to 40,8, and the handle's
				// delta of 5,5 then moves the window to 45,13.
				go = B.Obj("Window", null, 10, 20);
				B.Add<RectTransform>(go);
				drag = B.Add<uTools.uDragObject>(go);
				// A handle that drags its window.
				handle = B.Obj("Handle", go, 0, 50);
				B.Add<RectTransform>(handle);
				handleDrag = B.Add<uTools.uDragObject>(handle);
				// target points the handle's drag at the window's RectTransform, so the handle
				// moves its parent and keeps its own local offset of 0,50.
				handleDrag.target = go.GetComponent<RectTransform>();
			});
			Engine.Step();

			drag.OnDrag(new PointerEventData(null) { delta = new Vector2(30, -12) });
			Run("wait 0.1");
			Assert.Equal(new Vector3(40, 8, 0), go.transform.localPosition);
			handleDrag.OnDrag(new PointerEventData(null) { delta = new Vector2(5, 5) });
			Run("wait 0.1");
			Assert.Equal(new Vector3(45, 13, 0), go.transform.localPosition);
			Assert.Equal(new Vector3(0, 50, 0), handle.transform.localPosition);
		}

		[Fact]
		public void FpsEachSecond_LongAdTitleScrollsAndWraps_ShortOneStays()
		{
			TextMesh fps = null;
			Text longTitle = null, shortTitle = null;
			Engine.Build(() =>
			{
				// FpsMeasure writes into the TextMesh set as displayText. The text is still empty
				// at 0.4 s and shows a rate near 60 at 3.5 s.
				fps = B.Text("Fps", null, "");
				B.Add<FpsMeasure>(fps.gameObject).displayText = fps;
				// Forty wide characters overflow the 200-wide text box while "Ad" fits, and only
				// the long title is expected to move.
				longTitle = ScrollingTitle("LongTitle", new string('あ', 40));
				shortTitle = ScrollingTitle("ShortTitle", "Ad");
			});

			// With START_INTERVAL 0.5 the long title has not moved at 0.4 s. At 1.5 s, one second
			// past the interval, it is left of -50. At 3.5 s it is right of 100, so it has wrapped
			// to the right side and is scrolling in again.
			Run("wait 0.4");
			Assert.Equal(0f, longTitle.rectTransform.localPosition.x);
			Assert.Equal("", fps.text);
			Run("wait 1.1");
			Assert.True(longTitle.rectTransform.localPosition.x < -50f);
			Run("wait 2");
			Assert.True(longTitle.rectTransform.localPosition.x > 100f);
			Assert.Equal(0f, shortTitle.rectTransform.localPosition.x);
			// The pattern accepts 59 to 61 rather than one exact figure.
			Assert.Matches("^FPS (59|60|61)$", fps.text);
		}

		[Fact]
		public void BillingManager_KeepsShopPoint()
		{
			// ShopPoint and Points read back the same saved value. Neither window call, for either
			// item name, prints anything or changes the 300.
			BillingManager.instance.ShopPoint = 300;
			string printed = Printed(() =>
			{
				BillingManager.instance.ShowBillingWindow("point_1000");
				BillingManager.instance.ShowBillingWindow("no_such_sku");
			});
			Assert.Equal("", printed);
			Assert.Equal(300, Points);

			// After Restart the value is still 300, so it was stored with the save data and not
			// only in memory.
			Restart();
			Assert.Equal(300, BillingManager.instance.ShopPoint);
		}

		[Fact]
		public void GameCenter_ReportsThroughThePlugin_AndWritesAchievementIds()
		{
			// The expected text fixes both the order and the count of lines. An index with an
			// entry reports its id, index 80 prints "Nothing Achievement", and a string id is
			// passed through as given.
			GameCenterManagerCustom gc = GameCenterManagerCustom.instance;
			string printed = Printed(() =>
			{
				gc.ReportAchievement(0);
				gc.ReportAchievement(80);
				gc.ReportAchievement("achievement_custom");
				gc.SubmitLeaderBoard(0, 12);
				gc.SubmitLeaderBoard(1, 5);
				gc.ShowAchivement();
			});
			Assert.Equal("[GameCenter] achievement strikegate.Get.9.mission.stars\nNothing Achievement\n"
				+ "[GameCenter] achievement achievement_custom\n[GameCenter] score 12 leaderboard_endless\n"
				+ "Nothing LeaderBoard\nNothing LeaderBoard\n[GameCenter] show achievements\n", printed);

			// The resource file and the output folder are created under the test's data folder,
			// where the call is expected to find them.
			string res = Path.Combine(Data, "Plugins", "Android", "res", "values");
			string output = Path.Combine(Data, "Manager", "GoogleManager");
			Directory.CreateDirectory(res);
			Directory.CreateDirectory(output);
			File.WriteAllText(Path.Combine(res, "ids.xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<resources>\n"
				+ "  <string name=\"app_id\">1234</string>\n  <string name=\"achievement_first_clear\">CgkI1</string>\n"
				+ "  <string name=\"achievement_ten_clears\">CgkI2</string>\n</resources>\n");
			GameCenterManagerCustom.OutPutAchievementString();
			// Only the names starting with "achievement_" are written, each quoted and followed by
			// a comma; app_id is left out.
			Assert.Equal("\"achievement_first_clear\",\n\"achievement_ten_clears\",\n", File.ReadAllText(Path.Combine(output, "achievementdata.txt")));
		}

		[Fact]
		public void AdManagerCalls_ReachTheAdNetworks()
		{
			// Balance is static, so its value is saved here and restored in finally, keeping the
			// 30 set below out of later tests.
			int balance = TapjoyUnity.Tapjoy.Balance;
			try
			{
				// Each language change is followed by a Restart. The expected output differs by
				// language: imobile lines for Japanese, AdMob lines for English.
				Language("ja_JP.UTF-8");
				Restart();
				AdManager ad = AdManager.Instance;
				string jp = Printed(() =>
				{
					ad.ShowBanner(AdManager.BANNER_POS.TOP, true);
					ad.ShowBanner(AdManager.BANNER_POS.TOP, false);
					ad.ShowInterstitial(1);
					ad.ShowiMobileSpotWall();
					ad.ShowiMobileTextPopUp();
				});
				// The regex captures the banner's view number in group 1, and \1 requires the hide
				// call to name the same view.
				Assert.Matches(@"^\[Ad\] imobile banner imobile_banner_top TOP view (\d+)\n\[Ad\] imobile view \1 visible False\n"
					+ @"\[Ad\] imobile show imobile_spot_in_1\n\[Ad\] imobile show imobile_wall\n\[Ad\] imobile show imobile_textpopup\n$", jp);

				Language("en_US.UTF-8");
				Restart();
				ad = AdManager.Instance;
				// 30 is the balance the offer wall reports, the amount it spends, and the value
				// GetRewardPoint passes to its callback.
				TapjoyUnity.Tapjoy.Balance = 30;
				int reward = 0;
				string en = Printed(() =>
				{
					ad.ShowBanner(AdManager.BANNER_POS.TOP, true);
					ad.AdmobBannerRefresh(AdManager.BANNER_POS.TOP);
					ad.AdmobBannerDestroy(AdManager.BANNER_POS.TOP);
					ad.AdmobBannerRefresh(AdManager.BANNER_POS.TOP);
					ad.AdmobCreateBannerCustomPos(AdManager.BANNER_POS.TOP, 100, 200);
					ad.ShowInterstitial(0);
				});
				// Refresh and destroy must name the banner that show printed. The second refresh,
				// after destroy, prints nothing, since the next expected line is the
				// custom-position create with any number.
				Assert.Matches(@"^\[Ad\] AdMob banner (\d+) show\n\[Ad\] AdMob banner \1 refresh\n\[Ad\] AdMob banner \1 destroy\n"
					+ @"\[Ad\] AdMob banner \d+ create BANNER at 100,200\n"
					+ @"\[Ad\] AdMob interstitial unit admob_interstitial\n\[Ad\] AdMob interstitial load\n\[Ad\] AdMob interstitial show\n$", en);

				string rest = Printed(() =>
				{
					ad.ShowShare("Share", "Pull it!");
					ad.ShowShareLine("a b&c");
					ad.ShowShareTwitter("hi");
					ad.ShowTapjoyOfferWall();
					ad.GetRewardPoint(p => reward = p);
					ad.FelloActive(false);
					ad.ShowNativeAd(0);
					// Invoking the ad image's onClick does what a tap does and prints the store
					// link checked below.
					Find<Button>("AdManager/NativeAd0/AdImage").onClick.Invoke();
				});
				Assert.Contains("[Share] Share / Pull it!", rest);
				// The shared text is escaped as a URL query: the space becomes + and & becomes
				// %26.
				Assert.Contains("[OpenURL] http://line.naver.jp/R/msg/text/?a+b%26c\n", rest);
				// OrdinalIgnoreCase accepts either case of hex digits in the percent escapes.
				Assert.Contains("[OpenURL] http://twitter.com/intent/tweet?text=hi+%23%e4%bf%ba", rest, StringComparison.OrdinalIgnoreCase);
				Assert.Contains("[Ad] Tapjoy offer wall\n[Ad] Tapjoy balance 30\n", rest);
				Assert.Contains("[Ad] Tapjoy spend 30\n", rest);
				Assert.Equal(30, reward);
				Assert.Contains("[Ad] Fello ads off", rest);
				Assert.Contains("NativeAd0/Title: text \"World Spin\"", Look());
				Assert.Contains("[OpenURL] market://details?id=jp.co.dravito.lormerio.turnworldcenter", rest);
			}
			finally
			{
				TapjoyUnity.Tapjoy.Balance = balance;
			}
		}

		[Fact]
		public void TablePieces_ReactToTiltInAHostStage()
		{
			// Stage 24 holds a wine glass, a candle, a fork, a vase and a figure plate, on the rich table.
			SingletonMonoBehaviour<GameManager>.Instance.selectStageNo = 23;
			// LoadLevel goes straight to Main without the title and stage select. The 4-second
			// wait covers the countdown.
			Application.LoadLevel("Main");
			Run("wait 4");
			GameObject glass = Host.Game.FindActive("WineGlass"), candle = Host.Game.FindActive("Candle"), plate = Host.Game.FindActive("FigurePlate");
			Assert.Equal("JuiceWhiteWine", glass.GetComponent<CupWater>().waterRenderer.sharedMaterial.name);
			Assert.StartsWith("Vase", Host.Game.FindActive("Vase").GetComponent<MatChangeObj>().renderer.sharedMaterial.name);
			Assert.Null(Host.Game.FindActive("TableSimple"));
			TableSet table = Find<TableSet>("TableRich");
			// Thirty calls to SetChair are expected to leave every chair active.
			for (int i = 0; i < 30; i++) table.SetChair();
			Assert.All(table.chair, c => Assert.True(c.activeSelf));
			Assert.True(candle.GetComponentInChildren<Light>().enabled);
			// The figure has no Rigidbody until its plate tilts. After the plate turns 30 degrees
			// it has one, and the candle tipped 45 degrees turns off its light and stops its
			// flame.
			Assert.Null(Host.Game.FindActive("Figure").GetComponent<Rigidbody>());

			plate.transform.rotation = Quaternion.Euler(0, 0, 30);
			candle.transform.rotation = Quaternion.Euler(45, 0, 0);
			Run("wait 0.1");
			Assert.NotNull(Host.Game.FindActive("Figure").GetComponent<Rigidbody>());
			Assert.False(candle.GetComponentInChildren<Light>().enabled);
			Assert.False(candle.GetComponentInChildren<ParticleSystem>().isPlaying);
			// No overflow exists yet, since only the plate and candle were tipped.
			Assert.Null(Host.Game.FindActive("WaterOverflow(Clone)"));

			// Tipping the glass 60 degrees hides its liquid and spawns an overflow effect one unit
			// along the glass's up axis from its position, in the color the assert gives.
			glass.transform.rotation = Quaternion.Euler(60, 0, 0);
			Run("wait 0.1");
			Assert.False(glass.GetComponent<CupWater>().waterRenderer.enabled);
			ParticleSystem spill = Find<ParticleSystem>("WaterOverflow(Clone)");
			Assert.Equal(new Color(1f, 1f, 100f / 255f, 1f), spill.startColor);
			Assert.Equal(glass.transform.position + glass.transform.up, spill.transform.position);
		}

		[Fact]
		public void DishOnTheFloor_EndsTheStageInGameOver()
		{
			// This test plays from boot: the help page is closed first, then the title's Start,
			// hand, stage and ad gate lead into Main.
			Run("wait 2", "press HelpPage HelpEnd", "press SceneTitle StartButtonDown", "wait 3", "press StageSelectScene SelectHand",
				"press Stage01 StageSelect", "wait 6", "press NativeAd0 ClickStart", "wait 5");
			Assert.Contains("scene: Main", Look());
			Assert.DoesNotContain("GameOverBack", Look());

			// SendMessage delivers a floor collision to the plate's OnCollisionEnter as a contact
			// would.
			Host.Game.FindActive("Plate").SendMessage("OnCollisionEnter", new Collision { gameObject = Host.Game.FindActive("Floor") });
			Run("wait 1.5");
			Assert.Contains("GameOver/GameOverBack: sprite gameover_back", Look());
			// 1.5 s later the crash clip and the losing clip are both playing.
			string[] sounds = UnityEngine.Object.FindObjectOfType<AudioManager>().GetComponents<AudioSource>().Where(s => s.isPlaying && s.clip != null).Select(s => s.clip.name).ToArray();
			Assert.Contains("dish_crash_03", sounds);
			Assert.Contains("table_lose_01", sounds);
		}

		[Fact]
		public void ClothPauseStopsPhysics_BackCameraFillsScreen_ClearKeyPlaysDirection()
		{
			tk2dCamera cam = null;
			ClearDirection clear = null;
			Engine.Build(() =>
			{
				// ClothPause is expected to set fixedDeltaTime to 0, and BackCameraManager to
				// widen a camera set to the top half of the screen to the whole screen.
				B.Add<ClothPause>(B.Obj("ClothPause"));
				cam = B.Add<tk2dCamera>(B.Obj("BackCamera"));
				cam.CameraSettings.rect = new Rect(0, 0.5f, 1, 0.5f);
				B.Add<BackCameraManager>(cam.gameObject);
				clear = B.Add<ClearDirection>(B.Obj("ClearDirection"));
				clear.clearEffect = B.Add<ParticleSystem>(clear.gameObject);
				clear.clearSprite = B.Sprite("ClearText", clear.gameObject, "clear_text");
			});
			Run("wait 0.1");
			Assert.Equal(0f, Time.fixedDeltaTime);
			Assert.Equal(new Rect(0, 0, 1, 1), cam.CameraSettings.rect);
			Assert.False(clear.clearEffect.isPlaying);

			// Key A starts the clear effect. The text starts scaled under 0.2, reaches full scale
			// with its rotation settled near 0 by 1.1 s, and has faded to alpha 0 by 1.6 s.
			Run("key A");
			Assert.True(clear.clearEffect.isPlaying);
			Assert.True(clear.clearSprite.transform.localScale.x < 0.2f);
			Run("wait 1.1");
			Assert.Equal(1f, clear.clearSprite.transform.localScale.x, 2);
			float z = clear.clearSprite.transform.localEulerAngles.z;
			// localEulerAngles returns 0 to 360, so a rotation near zero may read just under 360;
			// both sides are accepted.
			Assert.True(z < 0.5f || z > 359.5f);
			Run("wait 0.5");
			Assert.Equal(0f, clear.clearSprite.color.a, 2);
		}

		// What the calls print on the console meanwhile.
		private static string Printed(Action act)
		{
			// The console writer is swapped only for the call. The finally restores the previous
			// one, the base class's capture writer, so later Run output is still collected.
			TextWriter was = Console.Out;
			StringWriter w = new StringWriter();
			Console.SetOut(w);
			try
			{
				act();
			}
			finally
			{
				Console.SetOut(was);
			}
			// Carriage returns are removed so that expected text can use \n alone.
			return w.ToString().Replace("\r", "");
		}

		private static Sprite Pic(string name)
		{
			// A blank 4 by 4 texture is enough, since the tests tell sprites apart only by name.
			Sprite s = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
			s.name = name;
			return s;
		}

		private static TransitionCustom Custom(Component target, Selectable.Transition kind)
		{
			// The TransitionCustom goes on the target's own object. targetGraphic is set only when
			// the target is a Graphic, so the Animator entry gets null.
			TransitionCustom t = B.Add<TransitionCustom>(target.gameObject);
			t.transitionState.transition = kind;
			t.transitionState.targetGraphic = target as Graphic;
			return t;
		}

		// A native ad's title text, 200 wide, under the scroll script of its panel.
		private static Text ScrollingTitle(string name, string title)
		{
			// The Text is a child of the panel holding the scroll script. B.Set gives it a speed
			// of 100 and a half-second wait before scrolling starts.
			GameObject panel = B.Obj(name);
			Text text = B.Add<Text>(B.Obj("Text", panel));
			text.text = title;
			text.rectTransform.sizeDelta = new Vector2(200, 40);
			NativeAdTextScroll scroll = B.Add<NativeAdTextScroll>(panel);
			B.Set(scroll, "mText", text);
			B.Set(scroll, "SCROLL_SPEED", 100f);
			B.Set(scroll, "START_INTERVAL", 0.5f);
			return text;
		}
	}
}
