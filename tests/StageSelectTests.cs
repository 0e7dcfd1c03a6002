// Tests of the StageSelect scene's jobs, played through the host.
using System;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class StageSelectTests : GameTest
	{
		// Sets the device language, then goes from the title to the stage select, as a player does.
		private string Enter(string language = "en_US.UTF-8")
		{
			// The language is set before the press so the scene starts with it; the return value
			// is what the transition printed.
			Language(language);
			return Run("press SceneTitle StartButtonDown", "wait 3");
		}

		[Fact]
		public void FirstEntryOpensHandPanelWithPointsAndBrowsesHandsWrapping()
		{
			// Points are saved before entering so the panel shows 350 on arrival.
			PlayerPrefs.SetInt(Define.SAVE_POINT, 350);
			Enter();
			string look = Look();
			Assert.Contains("scene: StageSelect", look);
			Assert.Contains("HandSelectPanel/Point: number 350", look);
			Assert.Contains("HandRow/Hand00/Right: sprite Par_0_0", look);
			Assert.Contains("HandSelectPanel/SelectButton: sprite Return_english", look);
			Assert.DoesNotContain("StageSelectPanel/", look);

			// Left from the first hand wraps to the last, Hand15, and right from there wraps back
			// to Hand00. The button shows Release on the locked hand and Return on the unlocked
			// one.
			Run("press StageSelectScene LeftButtonDownHand", "wait 1");
			look = Look();
			Assert.Contains("HandRow/Hand15/Name: text \"King\"", look);
			Assert.Contains("HandSelectPanel/SelectButton: sprite Release_english", look);
			Assert.DoesNotContain("HandRow/Hand00/", look);

			Run("press StageSelectScene RightButtonDownHand", "wait 1");
			look = Look();
			Assert.Contains("HandRow/Hand00/Name: text \"Plain Hand\"", look);
			Assert.Contains("HandSelectPanel/SelectButton: sprite Return_english", look);
		}

		[Fact]
		public void SelectHandOpensStagesOrNoPointsOrReleasesAndSavesHand()
		{
			Enter();
			// With 0 points, selecting the locked Hand01 opens the no-points panel instead of the
			// release dialog.
			Run("press StageSelectScene RightButtonDownHand", "wait 1", "press StageSelectScene SelectHand");
			Assert.Contains("PointNonePanel/Window: sprite dialog_point_none_english", Look());
			Run("press StageSelectScene PointNoneButtonDown");
			Assert.DoesNotContain("PointNonePanel/", Look());

			// At 250 points the release dialog opens. Declining keeps 250, and accepting spends
			// 200, leaving 50.
			PlayerPrefs.SetInt(Define.SAVE_POINT, 250);
			Run("press StageSelectScene SelectHand");
			string look = Look();
			Assert.Contains("HandReleasePanel/Text1: text \"Unlock\"", look);
			Assert.Contains("HandReleasePanel/Text2: text \"Glove ?\"", look);
			Run("press StageSelectScene HandNotRelease");
			Assert.DoesNotContain("HandReleasePanel/", Look());
			Assert.Equal(250, Points);

			Run("press StageSelectScene SelectHand", "press StageSelectScene HandRelease", "wait 0.3");
			Assert.Equal(50, Points);
			Assert.Equal(1, PlayerPrefs.GetInt(Define.SAVE_HAND_ISUNLOCK + "001", 0));
			// At 0.3 s into the release the Point display is still counting between 250 and 50 and
			// the lock sprite still shows. By 0.6 s the lock is gone, and by 1.6 s the display
			// rests at 50.
			Assert.InRange(int.Parse(Find<NumberSpriteManager>("Point").mNumber), 51, 249);
			Assert.Contains("Hand01/Lock: sprite hand_lock", Look());
			Run("wait 0.3");
			Assert.DoesNotContain("Hand01/Lock", Look());
			Run("wait 1");
			look = Look();
			Assert.Contains("HandSelectPanel/Point: number 50", look);
			Assert.Contains("HandSelectPanel/SelectButton: sprite Return_english", look);

			// Selecting the unlocked hand opens the stage pages and saves its index, 1.
			Run("press StageSelectScene SelectHand");
			Assert.Contains("StageSelectPanel/Page1/Stage01", Look());
			Assert.DoesNotContain("HandSelectPanel/", Look());
			Assert.Equal(1, PlayerPrefs.GetInt(Define.SAVE_SELECT_HAND, 0));

			Run("press StageSelectScene HandSelectButtonDown");
			Assert.Contains("HandSelectPanel/Point: number 50", Look());
			Assert.DoesNotContain("StageSelectPanel/", Look());
		}

		[Fact]
		public void ConfirmDialogIsJapaneseOnAJapaneseDevice()
		{
			PlayerPrefs.SetInt(Define.SAVE_POINT, 200);
			Enter("ja_JP.UTF-8");
			Run("press StageSelectScene RightButtonDownHand", "wait 1");
			// On a Japanese device the sprite has no language suffix. The trailing \n makes sure
			// the name ends there and is not Release_english.
			Assert.Contains("HandSelectPanel/SelectButton: sprite Release\n", Look());
			Run("press StageSelectScene SelectHand");
			string look = Look();
			Assert.Contains("HandReleasePanel/Text1: text \"手袋\"", look);
			Assert.Contains("HandReleasePanel/Text2: text \"を解放しますか？\"", look);
		}

		[Fact]
		public void VideoGivesTwoHundredPointsOnceThenNoVideoDialog()
		{
			Enter();
			// A video closed early (AppLovin) or reported failed (AdColony) gives nothing and starts no wait.
			try
			{
				// These flags are static, so finally sets them back to true, leaving finished,
				// ready videos for the presses below and for later tests.
				AppLovin.Finish = AdColony.Finish = false;
				Assert.Contains("[Ad] AppLovin rewarded video", Run("press StageSelectScene PointGetButton", "wait 1"));
				// With the first video not ready, the press falls back to the second network.
				AppLovin.Ready = false;
				Assert.Contains("[Ad] AdColony video", Run("press StageSelectScene PointGetButton", "wait 1"));
				Assert.Equal(0, Points);
			}
			finally
			{
				AppLovin.Finish = AdColony.Finish = AppLovin.Ready = true;
			}
			// A finished video grants 200 once. A second press plays no video and opens the
			// no-movie dialog, with points still at 200.
			string printed = Run("press StageSelectScene PointGetButton", "wait 1");
			Assert.Contains("[Ad] AppLovin rewarded video", printed);
			Assert.Equal(200, Points);
			string look = Look();
			Assert.Contains("HandSelectPanel/Point: number 200", look);
			Assert.Contains("PointGetWindow/Window: sprite point_get_window_english", look);
			Run("press PointGetWindow CloseWindow");
			Assert.DoesNotContain("PointGetWindow/", Look());

			printed = Run("press StageSelectScene PointGetButton", "wait 1");
			Assert.DoesNotContain("rewarded video", printed);
			Assert.Equal(200, Points);
			Assert.Contains("tk2dCamera/MainAnchor/NotMovieDialog(Clone)/Window", Look());
		}

		[Fact]
		public void ArrowsAndDragMoveBetweenPagesSaveThePageAndHideEndArrows()
		{
			Enter();
			Run("press StageSelectScene SelectHand", "wait 1");
			string look = Look();
			Assert.Contains("Page1/Stage01", look);
			Assert.Contains("StageHUD/RightArrowStage", look);
			Assert.DoesNotContain("StageHUD/LeftArrowStage", look);

			// Dragging -300 from 500,500 swipes to page 2, whose first stage is 16. Pages start at
			// stages 1, 16, 31 and so on, and SAVE_SELECT_STAGE holds the zero-based page, 1 here.
			Run("touch 500 500", "drag -300 0 0.3", "release", "wait 1");
			look = Look();
			Assert.Contains("Page2/Stage16", look);
			Assert.DoesNotContain("Page1/Stage01", look);
			Assert.Contains("StageHUD/LeftArrowStage", look);
			Assert.Equal(1, PlayerPrefs.GetInt(Define.SAVE_SELECT_STAGE, -1));

			// Two right presses reach page 4, saved as 3, where the right arrow is hidden. One
			// left press returns to page 3, saved as 2.
			Run("press StageSelectScene RightButtonDownStage", "wait 1", "press StageSelectScene RightButtonDownStage", "wait 1");
			look = Look();
			Assert.Contains("Page4/Stage60", look);
			Assert.DoesNotContain("StageHUD/RightArrowStage", look);
			Assert.Equal(3, PlayerPrefs.GetInt(Define.SAVE_SELECT_STAGE, -1));

			Run("press StageSelectScene LeftButtonDownStage", "wait 1");
			Assert.Contains("Page3/Stage31", Look());
			Assert.Equal(2, PlayerPrefs.GetInt(Define.SAVE_SELECT_STAGE, -1));
		}

		[Fact]
		public void AnchorNumberMovesCountFromTheScrollStart()
		{
			ScrollManager scroll = null;
			GameObject row = null;
			Engine.Build(() =>
			{
				// The row starts at x 50 and the anchors are offsets from that start. Move(1) puts
				// it at 50 + 600 = 650, and ForcingMove(0) scrolls it back to 50 within the
				// 2-second wait at speed 10.
				row = Host.Build.Obj("Row", null, 50, 0);
				scroll = Host.Build.Add<ScrollManager>(Host.Build.Obj("Scroll"));
				scroll.mScrollObj = row;
				scroll.AUTO_SCROLL_SPEED = 10f;
				scroll.mAutoScrollAnchor = new Vector3[] { Vector3.zero, new Vector3(600, 0, 0) };
			});
			Engine.Step();

			scroll.Move(1);
			Assert.Equal(new Vector3(650, 0, 0), row.transform.localPosition);
			scroll.ForcingMove(0);
			Run("wait 2");
			Assert.Equal(new Vector3(50, 0, 0), row.transform.localPosition);
		}

		[Fact]
		public void GroupsOpenByTwoClearsOpenStagesGoThroughNativeAdIntoMain()
		{
			// Stages 1 and 3 cleared open 4-6; stage 4 alone does not open 7-9. Stage 5 was played last.
			PlayerPrefs.SetInt(Define.SAVE_STAGE_ISUNLOCK + "000", 1);
			// Save keys use the zero-based stage index in three digits, so 000, 002 and 003 mark
			// stages 1, 3 and 4, and SAVE_SELECT_STAGE_NO 4 is stage 5.
			PlayerPrefs.SetInt(Define.SAVE_STAGE_ISUNLOCK + "002", 1);
			PlayerPrefs.SetInt(Define.SAVE_STAGE_ISUNLOCK + "003", 1);
			PlayerPrefs.SetInt(Define.SAVE_SELECT_STAGE_NO, 4);
			// Restart boots again on the same save, as a relaunch after these values were stored.
			Restart();
			Enter();
			Run("press StageSelectScene SelectHand", "wait 1");
			string look = Look();
			// Cleared stages show the release sprite, and the trailing \n tells btn_stageselect
			// apart from btn_stageselect_release. Stage 7 is locked, and stage 5, the last played,
			// carries the frame.
			Assert.Contains("Page1/Stage01: sprite btn_stageselect\n", look);
			Assert.Contains("Page1/Stage02: sprite btn_stageselect_release\n", look);
			Assert.Contains("Page1/Stage04: sprite btn_stageselect\n", look);
			Assert.DoesNotContain("Stage04/Lock", look);
			Assert.Contains("Page1/Stage06: sprite btn_stageselect_release\n", look);
			Assert.Contains("Page1/Stage07: sprite btn_stageselect\n", look);
			Assert.Contains("Stage07/Lock: sprite stage_lock", look);
			Assert.Contains("Stage05/ButtonFrame(Clone)", look);
			Assert.DoesNotContain("Stage01/ButtonFrame", look);

			// Pressing the locked Stage07 stays in stage select, opens no native ad gate and
			// leaves the saved stage at 4.
			Run("press Stage07 StageSelect", "wait 2");
			Assert.Contains("scene: StageSelect", Look());
			Assert.Null(Find<Transform>("NativeAd0"));
			Assert.Equal(4, PlayerPrefs.GetInt(Define.SAVE_SELECT_STAGE_NO, -1));

			// An open stage shows the native ad gate after 6 s, and its start loads Main on stage
			// 06.
			Run("press Stage06 StageSelect", "wait 6");
			look = Look();
			Assert.Contains("scene: StageSelect", look);
			Assert.Contains("AdManager/NativeAd0/StartButton", look);
			Run("press NativeAd0 ClickStart", "wait 3");
			look = Look();
			Assert.Contains("scene: Main", look);
			Assert.Contains("StageNo/Number: number 06", look);
		}

		[Fact]
		public void TitleButtonOrBackKeyLeadsToTitle()
		{
			Enter();
			// The back key from the stage pages goes to the title. Unlike the first entry, the
			// second entry opens directly on the stage pages.
			Run("press StageSelectScene SelectHand", "key Escape", "wait 2");
			Assert.Contains("scene: Title", Look());

			Run("press SceneTitle StartButtonDown", "wait 3");
			Assert.Contains("StageSelectPanel/Page1/Stage01", Look());
			Run("press StageSelectScene TitleButtonDown", "wait 2");
			Assert.Contains("scene: Title", Look());
		}
	}
}
