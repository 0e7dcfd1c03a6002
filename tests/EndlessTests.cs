// The Endless scene: the first-entry help, clean pulls onto new tables, the result, pause and its buttons.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class EndlessTests : GameTest
	{
		// Title, through the native-ad gate, into Endless.
		private void Enter()
		{
			Run("press SceneTitle EndlessButtonDown", "wait 6", "press NativeAd0 ClickStart", "wait 3");
		}

		// The first entry of a run: past the help sprite and the 3-2-1 count, to Go.
		private void EnterToGo()
		{
			Enter();
			Run("press EndlessScene FirstButtonDown", "wait 3.1");
		}

		// Both hands dragged back past the hand-over line (host/Stages.cs); a clean pull on every table.
		private string Pull(string seconds = "0.5")
		{
			return Run("touch 480 400 160 400", "drag 0 -400 0 -400 " + seconds, "release");
		}

		private static float Timer()
		{
			return float.Parse(Find<TextMesh>("LimitTime").text.Split(' ')[1], CultureInfo.InvariantCulture);
		}

		// The stage sets placed so far, oldest first (each table's set stays under StageAnchor).
		private static List<string> Sets()
		{
			List<string> sets = new List<string>();
			foreach (Transform t in GameObject.Find("StageAnchor").transform) sets.Add(t.name.Replace("(Clone)", ""));
			return sets;
		}

		// The stage set of the current table, the newest under StageAnchor.
		private static StageData Current()
		{
			StageData stage = null;
			foreach (Transform t in GameObject.Find("StageAnchor").transform) stage = t.GetComponent<StageData>();
			return stage;
		}

		// The camera, the hands and a new cloth stand at table n (10 units apart), with another stage set than before;
		// the cloth is its table type's (the rich table's is 7 wide, the others 6).
		private static void NewTable(int n)
		{
			float x = n * 10;
			Assert.Equal(x, Camera.main.transform.position.x, 2);
			Vector3 hand = Host.Game.FindActive("HandR").transform.position;
			Assert.Equal(x + 1.8f, hand.x, 2);
			Assert.Equal(8.55f, hand.z, 2);
			Vector3 back = UnityEngine.Object.FindObjectOfType<InteractiveCloth>().vertices[0];
			Assert.Equal(x - (Current().tableType == StageData.TableType.Rich ? 3.5f : 3f), back.x, 2);
			Assert.Equal(15.55f, back.z, 2);
			List<string> sets = Sets();
			Assert.Equal(n + 1, sets.Count);
			Assert.NotEqual(sets[n - 1], sets[n]);
		}

		[Fact]
		public void FirstEntryWaitsBehindHelp_LaterEntryStartsAtOnce()
		{
			Enter();
			Run("wait 5");
			Assert.Contains("MainAnchor/FirstHelp: sprite endless_help", Look());
			Assert.Null(Find<tk2dSprite>("Count"));
			Assert.Equal("", Find<TextMesh>("LimitTime").text);

			Run("press EndlessScene FirstButtonDown", "wait 4");
			string look = Look();
			Assert.DoesNotContain("FirstHelp", look);
			Assert.Matches(@"LimitTime: text ""Time \d+\.\d Sec""", look);
			Assert.InRange(Timer(), 28.8f, 30f);

			// Back to the title (TitleButtonDown on the pause panel) and in again: no help this time.
			Run("press EndlessScene Pause", "press EndlessScene TitleButtonDown", "wait 1");
			Assert.Contains("scene: Title", Look());
			Enter();
			look = Look();
			Assert.Contains("scene: Endless", look);
			Assert.DoesNotContain("FirstHelp", look);
			Assert.Contains("MainAnchor/Count: sprite Count", look);
			Run("wait 3");
			Assert.InRange(Timer(), 26f, 29.9f);
		}

		[Fact]
		public void CleanPullsMoveToNewTables_AddTimeUpTo30()
		{
			EnterToGo();
			// A pull at Go clears with about 28.9 s left; the 1.5 s bonus stops at 30.
			Pull("0.2");
			float max = 0;
			for (int i = 0; i < 40; i++)
			{
				Run("wait 0.05");
				max = Math.Max(max, Timer());
			}
			Assert.Equal(30f, max);
			NewTable(1);

			for (int table = 2; table <= 3; table++)
			{
				float before = Timer(), start = Time.time;
				Pull();
				Run("wait 3");
				Assert.InRange(Timer() - (before - (Time.time - start) + 1.5f), -0.11f, 0.11f);
				NewTable(table);
			}
		}

		[Fact]
		public void NewTableTakesItsStagesClothAndPullSpeed_AndWaitsAfreshForMovingDishes()
		{
			EnterToGo();
			EndlessScene scene = UnityEngine.Object.FindObjectOfType<EndlessScene>();
			foreach (GameObject set in scene.stagePrf)
			{
				set.GetComponent<StageData>().tableType = StageData.TableType.Rich;
				set.GetComponent<StageData>().mPullSpeedPercent = 0.55f;
			}
			Pull();
			Run("wait 2.2");
			NewTable(1);
			Assert.Equal(0.55f, typeof(EndlessScene).GetField("mClearPullSpeed", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(scene));

			// A dish still moving: the check waits 1.5 s, then 3 s more before it clears anyway, whatever the table
			// before left running.
			Current().GetComponentInChildren<TableObj>().rigidbody.velocity = Vector3.right;
			Pull();
			Run("wait 3.5");
			Assert.Equal(2, Sets().Count);
			Run("wait 2.5");
			NewTable(2);
		}

		[Fact]
		public void TimeUp_ShowsResult_SavesHighScore_AddsPoints()
		{
			PlayerPrefs.SetInt(Define.SAVE_POINT, 1000);
			EnterToGo();
			string printed = "";
			for (int i = 0; i < 3; i++) printed += Pull() + Run("wait 3");
			float left = Timer();
			// Result 1 s after time-up; the counter rolls from 2 s later, over 1 s.
			printed += Run("wait " + (left + 1.2f).ToString(CultureInfo.InvariantCulture));
			string look = Look();
			Assert.DoesNotContain("LimitTime", look);
			Assert.Contains("ResultPanel/Score: text \"3\"", look);
			Assert.Contains("ResultPanel/HighScore: text \"3\"", look);
			Assert.Contains("ResultPanel/Point: text \"1000P\"", look);
			Assert.Equal(3, PlayerPrefs.GetInt(Define.SAVE_ENDLESS_SCORE, 0));
			Assert.Equal(1150, Points);
			Run("wait 2.3");
			int rolling = int.Parse(Find<TextMesh>("Point").text.TrimEnd('P'));
			Assert.InRange(rolling, 1001, 1149);
			printed += Run("wait 1");
			Assert.Equal("1150P", Find<TextMesh>("Point").text);
			Assert.DoesNotContain("interstitial show", printed);
			// The back key after the end shows the Bead ad, no pause.
			Assert.Contains("[Ad] Bead show", Run("key Escape"));
			Assert.Null(Find<Transform>("PausePanel"));

			// A retry with one cloth keeps the high score of 3.
			Run("press EndlessScene Retry", "wait 3.7");
			Pull();
			Run("wait 35");
			look = Look();
			Assert.Contains("ResultPanel/Score: text \"1\"", look);
			Assert.Contains("ResultPanel/HighScore: text \"3\"", look);
			Assert.Equal(3, PlayerPrefs.GetInt(Define.SAVE_ENDLESS_SCORE, 0));
			Assert.Equal(1200, Points);
		}

		[Fact]
		public void FailedPullEnds_Japanese_InterstitialAfterSeven()
		{
			Language("ja_JP.UTF-8");
			EnterToGo();
			for (int i = 0; i < 7; i++)
			{
				Pull("0.2");
				Run("wait 1.2");
			}
			Assert.Matches(@"^残り \d+\.\d 秒$", Find<TextMesh>("LimitTime").text);
			Assert.True(Timer() > 20);
			// Let go after 40 px: the cloth is still under a dish.
			string printed = Run("touch 480 400 160 400", "drag 0 -40 0 -40 0.2", "release", "wait 3");
			string look = Look();
			Assert.Contains("ResultPanel/Score: text \"7 枚\"", look);
			Assert.Contains("ResultPanel/HighScore: text \"7 枚\"", look);
			Assert.Contains("[Ad] imobile show imobile_spot_in_1", printed);
		}

		[Fact]
		public void PauseResumeScreenShotDebugRetryMenu()
		{
			EnterToGo();
			Run("wait 1", "key Escape");
			Assert.Contains("PausePanel/ResumeButton: sprite btn_resume", Look());
			float paused = Timer();
			Run("wait 2");
			Assert.Equal(paused, Timer());
			Run("press EndlessScene Resume", "wait 1");
			Assert.Null(Find<Transform>("PausePanel"));
			Assert.InRange(Timer(), paused - 1.1f, paused - 0.9f);

			// The shot hides the pause panel, flashes and shows the thumbnail of a JPEG in the camera folder.
			Run("press EndlessScene Pause", "press EndlessScene ScreenShotButtonDown", "wait 0.5");
			string look = Look();
			Assert.Contains("MainAnchor/Flash: sprite flash", look);
			Assert.DoesNotContain("PausePanel", look);
			Assert.NotNull(Find<MeshRenderer>("ScreenShotThumbnail").material.mainTexture);
			Assert.True(File.Exists(Path.Combine(Data, "external", "DCIM", "Camera", "table_cloth_img.jpg")));
			// The game's code leaves play paused after the shot, with no panel; the pause button resumes it.
			Run("wait 2", "press EndlessScene Pause");

			// DebugNewStage clears the table and draws the next from stages 16 and up.
			Run("press EndlessScene DebugNewStage", "wait 1.2");
			List<string> sets = Sets();
			Assert.Equal(2, sets.Count);
			Assert.InRange(int.Parse(sets[1].Substring(3)), 16, Define.MAX_STAGE);

			Run("press EndlessScene Pause", "press EndlessScene Retry", "wait 0.6");
			look = Look();
			Assert.Contains("scene: Endless", look);
			Assert.DoesNotContain("FirstHelp", look);
			Assert.Single(Sets());

			Run("wait 3.1", "press EndlessScene Pause", "press EndlessScene MenuButtonDown", "wait 1");
			Assert.Contains("scene: StageSelect", Look());
		}
	}
}
