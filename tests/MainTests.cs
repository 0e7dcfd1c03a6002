// The Main scene's jobs: the countdown, a clean pull and its clear, game over, pause, the screenshot, the
// review dialog and the debug keys, played through the host as a player would.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MainTests : GameTest
	{
		const string Clean = "drag 0 -400 0 -400 0.5";

		// Title -> StageSelect (hand 0) -> the stage's button -> the native-ad gate -> Main; `after` seconds later.
		// Main starts at once: 3 at 0 s, Go at 3 s, the tutorial hand of stage 1 at 5 s without a touch.
		private void EnterStage(int no, string after = "5")
		{
			Run("press SceneTitle StartButtonDown", "wait 3", "press StageSelectScene SelectHand",
				"press Stage" + no.ToString("00") + " StageSelect", "wait 6", "press NativeAd0 ClickStart", "wait " + after);
		}

		// Two fingers on the hands, dragged back by `drag`, released; the result is out 3 s later.
		private string Pull(string drag = Clean)
		{
			return Run("touch 480 400 160 400", drag, "release", "wait 3");
		}

		// From a cleared or failed stage, or a pause: load the stage again and wait past its countdown.
		private void Retry()
		{
			Run("press MainScene Retry", "wait 4");
		}

		private static bool SePlayed(string clip)
		{
			return Find<AudioManager>("AudioManager").GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip != null && s.clip.name == clip);
		}

		[Fact]
		public void CountdownIgnoresTouches_TutorialHandOnStage1()
		{
			EnterStage(1, "0.5");
			Assert.Contains("MainAnchor/Count: sprite Count3", Look());

			Run("touch 480 400 160 400", Clean);
			Assert.Contains("HandSpriteR/Hand: sprite Par_0_0", Look());
			Run("release", "wait 2.5");
			string look = Look();
			Assert.Contains("MainAnchor/Count: sprite CountGo", look);
			Assert.DoesNotContain("GameClearPanel", look);
			Assert.DoesNotContain("TutorialHand", look);

			Run("wait 2");
			Assert.Contains("MainAnchor/TutorialHand: sprite tutorial_hand", Look());
			Run("touch 480 400", "wait 0.1");
			look = Look();
			Assert.Contains("HandSpriteR/Hand: sprite Gur_0_0", look);
			Assert.DoesNotContain("TutorialHand", look);
		}

		[Fact]
		public void CleanPullClears_FirstClearPointsOnlyOnce()
		{
			EnterStage(1);
			string printed = Pull();
			string look = Look();
			Assert.Contains("GameClearPanel/ClearText: sprite clear_text", look);
			Assert.Contains("GameClearPanel/FirstClearPresent", look);
			Assert.Contains("GameClearPanel/NotMoveClearPresent", look);
			Assert.Contains("GameClearPanel/TimeClearPresent", look);
			Assert.Contains("GameClearPanel/NextButton: sprite btn_next", look);
			Assert.Equal(200, Points);
			Assert.Equal(1, PlayerPrefs.GetInt(Define.SAVE_STAGE_ISUNLOCK + "000"));
			Assert.True(SePlayed("table_win_01"));
			Assert.Contains("[Ad] AdMob interstitial show", printed);

			// A replay of the cleared stage: no first-clear present, no 100 points.
			Retry();
			Pull();
			look = Look();
			Assert.Contains("GameClearPanel/ClearText: sprite clear_text", look);
			Assert.DoesNotContain("FirstClearPresent", look);
			Assert.InRange(Points, 200, 300);
		}

		[Fact]
		public void NextButtonFollowsGroupRule_NextButtonDownLoadsNextStage()
		{
			// Stage 3 ends a group: its Next shows only once two stages of the group are cleared.
			EnterStage(3);
			Pull();
			Assert.Contains("GameClearPanel/RetryButton", Look());
			Assert.DoesNotContain("GameClearPanel/NextButton", Look());

			Run("press MainScene MenuButtonDown", "wait 3");
			Assert.Contains("scene: StageSelect", Look());
			EnterStage(2);
			Pull();
			Run("press MainScene NextButtonDown", "wait 4");
			Assert.Equal(2, PlayerPrefs.GetInt(Define.SAVE_SELECT_STAGE_NO));
			Assert.Contains("StageNo/Number: number 03", Look());
			Pull();
			Assert.Contains("GameClearPanel/NextButton: sprite btn_next", Look());
		}

		[Fact]
		public void LastStageHidesNext_AndNextGoesToStageSelect()
		{
			// Two stages of the group before 45 cleared, and 43 of its own group, as the save file holds them: the
			// group rule alone would show Next on clearing 45.
			foreach (string no in new string[] { "039", "040", "042" }) PlayerPrefs.SetInt(Define.SAVE_STAGE_ISUNLOCK + no, 1);
			Restart();
			EnterStage(45);
			Assert.Contains("StageNo/Number: number 45", Look());
			Pull();
			string look = Look();
			Assert.Contains("GameClearPanel/RetryButton", look);
			Assert.DoesNotContain("GameClearPanel/NextButton", look);

			Run("press MainScene NextButtonDown", "wait 2");
			Assert.Contains("scene: StageSelect", Look());
			Assert.Equal(44, PlayerPrefs.GetInt(Define.SAVE_SELECT_STAGE_NO));
		}

		[Fact]
		public void EarlyReleaseIsGameOver()
		{
			EnterStage(1);
			string printed = Pull("drag 0 -40 0 -40 0.2");
			string look = Look();
			Assert.DoesNotContain("GameClearPanel", look);
			Assert.Contains("GameOver/GameOverTitle: sprite gameover_text", look);
			Assert.Contains("GameOver/RetryButton: sprite btn_retry", look);
			Assert.Contains("GameOver/TitleButton: sprite btn_title", look);
			Assert.Contains("AdManager/NativeAd1/", look);
			Assert.True(SePlayed("table_lose_01"));
			Assert.Equal(0, Points);
			Assert.Equal(0, PlayerPrefs.GetInt(Define.SAVE_STAGE_ISUNLOCK + "000"));
		}

		[Fact]
		public void PauseResumeRetryMenuTitle_PauseStopsTablePieces()
		{
			EnterStage(1);
			Run("press MainScene Pause");
			Assert.Contains("PausePanel/ResumeButton", Look());
			Assert.False(Find<TableObj>("Plate").enabled);
			Assert.False(Find<CupWater>("Cup").enabled);
			// A pull while paused does nothing.
			Pull();
			Assert.DoesNotContain("GameClearPanel", Look());

			Run("press MainScene Resume");
			Assert.DoesNotContain("PausePanel", Look());
			Assert.True(Find<TableObj>("Plate").enabled);
			Run("key Escape");
			Assert.Contains("PausePanel/ResumeButton", Look());

			Run("press MainScene Retry", "wait 1");
			string look = Look();
			Assert.Contains("MainAnchor/Count: sprite Count", look);
			Assert.DoesNotContain("PausePanel", look);

			Run("wait 3", "press MainScene Pause", "press MainScene MenuButtonDown", "wait 2");
			Assert.Contains("scene: StageSelect", Look());
			Run("press Stage01 StageSelect", "wait 6", "press NativeAd0 ClickStart", "wait 5",
				"key Escape", "press MainScene TitleButtonDown", "wait 2");
			Assert.Contains("scene: Title", Look());
		}

		[Fact]
		public void ScreenShotSavesJpegAndShares()
		{
			EnterStage(1);
			Run("press MainScene ScreenShotButtonDown", "wait 2");
			Assert.Contains("SharePanel/YesButton", Look());
			Texture first = Find<MeshRenderer>("ScreenShotThumbnail").material.mainTexture;
			Assert.NotNull(first);
			Assert.True(ScreenShotManager.Instance.IsCompleteScreenShot());
			Assert.True(SePlayed("Camera"));
			string file = Path.Combine(Data, "external", "DCIM", "Camera", "table_cloth_img.jpg");
			byte[] bytes = File.ReadAllBytes(file);
			Assert.Equal(new byte[] { 0xFF, 0xD8 }, bytes.Take(2).ToArray());
			string shared = Run("press MainScene YesButtonDown");
			Assert.Contains("[Share] There's no tablecloth I can't pull!!", shared);
			Assert.Contains(" " + file, shared);

			// No resumes play; taken from the pause panel, No goes back to it.
			Run("press MainScene NoButtonDown");
			Assert.DoesNotContain("SharePanel", Look());
			Assert.False(Pauser.isPause);
			Run("press MainScene Pause", "press MainScene ScreenShotButtonDown", "wait 2");
			Assert.DoesNotContain("PausePanel", Look());
			// The second shot frees the first one's texture.
			Assert.True(first == null);
			Run("press MainScene NoButtonDown");
			Assert.Contains("PausePanel/ResumeButton", Look());
			Assert.True(Pauser.isPause);
		}

		[Fact]
		public void ReviewDialogOnFifthAndTenthClear()
		{
			EnterStage(1);
			// Four clears behind, as the save file would hold.
			PlayerPrefs.SetInt(Define.SAVE_REVIEW_COUNT, 4);
			Assert.Contains("[Dialog] ", Pull());
			Assert.DoesNotContain("[OpenURL]", Run("dialog no"));
			Assert.Equal(0, PlayerPrefs.GetInt(Define.SAVE_REVIEW_FLG));

			// "no" leaves it to ask again on the 10th clear; "yes" opens the store and never asks again.
			Retry();
			PlayerPrefs.SetInt(Define.SAVE_REVIEW_COUNT, 9);
			Assert.Contains("[Dialog] ", Pull());
			Assert.Contains("[OpenURL] market://details?id=", Run("dialog yes"));
			Assert.Equal(1, PlayerPrefs.GetInt(Define.SAVE_REVIEW_FLG));
			Retry();
			PlayerPrefs.SetInt(Define.SAVE_REVIEW_COUNT, 19);
			Assert.DoesNotContain("[Dialog] ", Pull());
		}

		[Fact]
		public void SpaceKeyClears_DebugNextStage()
		{
			EnterStage(1);
			Run("key Space", "wait 3");
			Assert.Contains("GameClearPanel/ClearText: sprite clear_text", Look());

			Run("press MainScene DebugNextStage", "wait 2");
			Assert.Equal(1, PlayerPrefs.GetInt(Define.SAVE_SELECT_STAGE_NO));
			Assert.Contains("StageNo/Number: number 02", Look());
		}
	}
}
