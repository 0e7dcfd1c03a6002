// Tests of the Title scene's jobs, played through the host.
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class TitleTests : GameTest
	{
		/// <summary>
		/// The first AudioSource on AudioManager is the BGM source, as the sound test's comment
		/// says.
		/// </summary>
		private static AudioSource Bgm
		{
			get { return Find<AudioManager>("AudioManager").GetComponents<AudioSource>()[0]; }
		}

		private static string Sprite(string name)
		{
			return Find<tk2dSprite>(name).spriteName;
		}

		[Fact]
		public void FirstLaunchSetsUpSaveOpensHelpShowsHandAndAsksForAds()
		{
			// The test starts from an empty save, and one second lets the Title startup run.
			string printed = Run("wait 1");

			// The default of -1 separates a key that was never written from one that holds 0, so
			// these asserts prove that the first launch wrote each key.
			Assert.Equal(0, PlayerPrefs.GetInt(Define.SAVE_STAGE_ISUNLOCK + "000", -1));
			Assert.Equal(1, PlayerPrefs.GetInt(Define.SAVE_HAND_ISUNLOCK + "000", -1));
			Assert.Equal(0, PlayerPrefs.GetInt(Define.SAVE_HAND_ISUNLOCK + "001", -1));
			Assert.Equal(0, PlayerPrefs.GetInt(Define.SAVE_POINT, -1));
			Assert.Contains("HelpWindowAnchor/HelpPage/Page: sprite help_page", Look());

			// Hand sprites are named "Par_<hand>_<side>": "Par_7_0" parses as hand 7 and expects
			// "Par_7_1" on the left, except hand 12, which shows its right sprite on both sides.
			string right = Sprite("RightHand");
			int hand = int.Parse(right.Split('_')[1]);
			Assert.Equal("Par_" + hand + "_0", right);
			Assert.InRange(hand, 0, 15);
			Assert.Equal(hand == 12 ? "Par_12_0" : "Par_" + hand + "_1", Sprite("LeftHand"));

			Assert.True(Bgm.isPlaying);
			Assert.Equal("Title", Bgm.clip.name);
			Assert.Matches(@"\[Ad\] AdMob banner \d+ show", printed);
			Assert.Contains("[Ad] AdMob interstitial show", printed);
			Assert.Contains("[Ad] imobile native request imobile_native_0", printed);
			Assert.Contains("[Ad] imobile native request imobile_native_1", printed);

			// After a restart the save already exists, so the help page must not open again.
			Restart();
			Run("wait 1");
			Assert.Null(Find<HelpPage>("HelpPage"));
			Assert.Contains("scene: Title", Look());
		}

		[Fact]
		public void HandWithoutLeftSpriteShowsItsRightSpriteTwice()
		{
			Run("wait 0.1");
			// The hand is random on each launch, so this restarts up to 400 times until hand 12 is
			// drawn; if it never is, the Assert below fails.
			for (int i = 0; i < 400 && Sprite("RightHand") != "Par_12_0"; i++)
			{
				Restart();
				Run("wait 0.1");
			}
			Assert.Equal("Par_12_0", Sprite("RightHand"));
			Assert.Equal("Par_12_0", Sprite("LeftHand"));

			// Start turns both hands into their "Gur_" form, and hand 12 keeps using its right
			// sprite for the left hand.
			Run("press SceneTitle StartButtonDown");
			Assert.Equal("Gur_12_0", Sprite("RightHand"));
			Assert.Equal("Gur_12_0", Sprite("LeftHand"));
		}

		[Fact]
		public void StartFadesIntoStageSelect()
		{
			// Half a second after Start the fade is still running and the scene has not changed;
			// one more second finishes it.
			Run("wait 1", "press HelpPage HelpEnd", "wait 1", "press SceneTitle StartButtonDown", "wait 0.5");
			Assert.True(Find<FadeManager>("FadeManager").isFading);
			Assert.Contains("scene: Title", Look());

			Run("wait 1");
			Assert.Contains("scene: StageSelect", Look());
		}

		[Fact]
		public void EndlessGoesThroughTheNativeAdGate()
		{
			// After 1.5 s the gauge is between 5% and 50% full and the start button does not exist
			// yet.
			Run("wait 1", "press HelpPage HelpEnd", "wait 1", "press SceneTitle EndlessButtonDown", "wait 1.5");
			Assert.InRange(Find<UnityEngine.UI.Image>("AdManager/NativeAd0/Gauge").fillAmount, 0.05f, 0.5f);
			Assert.Null(Find<UnityEngine.UI.Image>("AdManager/NativeAd0/StartButton"));

			// A ClickStart before the button appears leaves the scene at Title.
			Run("press NativeAd0 ClickStart", "wait 1");
			Assert.Contains("scene: Title", Look());

			// The load lasts 3 to 5 s: the start button is still hidden at 2.9 s and shows by 5.1 s.
			Run("wait 1.4");
			Assert.Null(Find<UnityEngine.UI.Image>("AdManager/NativeAd0/StartButton"));
			Run("wait 2.2");
			Assert.NotNull(Find<UnityEngine.UI.Image>("AdManager/NativeAd0/StartButton"));
			Assert.Equal(1f, Find<UnityEngine.UI.Image>("AdManager/NativeAd0/Gauge").fillAmount);

			// Once loaded, ClickStart leads into Endless and NativeAd0 is no longer active.
			Run("press NativeAd0 ClickStart", "wait 3");
			Assert.Contains("scene: Endless", Look());
			Assert.Null(Host.Game.FindActive("NativeAd0"));
		}

		[Fact]
		public void HelpOpensIgnoresASecondOpenAndSlidesOut()
		{
			Run("wait 1", "press HelpPage HelpEnd", "wait 1");
			Assert.Null(Find<HelpPage>("HelpPage"));

			Run("press SceneTitle HelpButtonDown", "wait 1");
			HelpPage page = Find<HelpPage>("HelpPage");
			// A local x of 0, checked to one decimal place, means the help page has fully slid in.
			Assert.Equal(0f, page.mHelpPage.transform.localPosition.x, 1);

			// A second open while the page is showing leaves it where it is.
			Run("press SceneTitle HelpButtonDown");
			Assert.Equal(0f, page.mHelpPage.transform.localPosition.x, 1);

			// The slide-out takes between 0.3 and 0.8 s, after which the HelpPage object is gone.
			Run("press HelpPage HelpEnd", "wait 0.3");
			Assert.NotNull(Find<HelpPage>("HelpPage"));
			Run("wait 0.5");
			Assert.Null(Find<HelpPage>("HelpPage"));
		}

		[Fact]
		public void SoundButtonMutesAndRestoresAndTheSettingSurvivesARestart()
		{
			// Source 0 is the BGM; the SE sources take turns, and each keeps the volume its last sound played at.
			AudioSource[] sources = Find<AudioManager>("AudioManager").GetComponents<AudioSource>();
			// The first press mutes, so its click plays on an SE source at volume 0; the second
			// press unmutes, and its click plays on another source, which leaves one silent
			// source.
			Func<int> silentSe = () => Array.FindAll(sources, s => s != sources[0] && s.volume == 0f).Length;
			Run("wait 1", "press SceneTitle SoundButtonDown");
			Assert.Equal("btn_sound_off", Sprite("SoundButton"));
			Assert.Equal(0f, sources[0].volume);
			Assert.Equal(1, silentSe());

			Run("press SceneTitle SoundButtonDown");
			Assert.Equal("btn_sound_on", Sprite("SoundButton"));
			Assert.True(sources[0].volume > 0f);
			Assert.Equal(1, silentSe());

			// The third press mutes again, and after Restart that setting is read back from the
			// save.
			Run("press SceneTitle SoundButtonDown");
			Restart();
			Run("wait 1");
			Assert.Equal("btn_sound_off", Sprite("SoundButton"));
			Assert.Equal(0f, Bgm.volume);
		}

		[Fact]
		public void ShareFollowsTheLanguageAndTheDeveloperPageOpens()
		{
			Run("wait 1");
			// The share text follows the locale that Language sets.
			Language("ja_JP.UTF-8");
			Assert.Contains("[Share] [俺に引けないテーブルクロスはない！！]", Run("press SceneTitle ShareButtonDown"));
			Language("en_US.UTF-8");
			Assert.Contains("[Share] [There's no tablecloth I can't pull!!]", Run("press SceneTitle ShareButtonDown"));
			Assert.Contains("[OpenURL] https://play.google.com/store/apps/dev?id=", Run("press SceneTitle LormeRioButtonDown"));
		}

		[Fact]
		public void BackKeyShowsTheBeadAd()
		{
			Run("wait 1");
			Assert.Contains("[Ad] Bead show", Run("key Escape"));
		}

		[Fact]
		public void DebugWindowAndInitWriteTheFirstRunKeyAndReloadTitle()
		{
			Run("wait 1", "press HelpPage HelpEnd", "wait 1", "press SceneTitle DebugButtonDown");
			Assert.Contains("SceneTitle/DebugWindow/Window: sprite debug_window", Look());
			SceneTitle before = Find<SceneTitle>("SceneTitle");
			string prefs = Path.Combine(Data, "PlayerPrefs.txt");
			// No PlayerPrefs file exists before DebugInit; afterwards it holds the first-run key
			// as a tab-separated integer entry with value 1.
			Assert.False(File.Exists(prefs));

			Run("press SceneTitle DebugInitButtonDown");
			Assert.Contains("i\t" + Define.SAVE_ISFIRST + "\t1", File.ReadAllText(prefs));

			// After 1.5 s Title is loaded again: the debug window is gone and SceneTitle is a new
			// instance.
			Run("wait 1.5");
			Assert.Contains("scene: Title", Look());
			Assert.DoesNotContain("DebugWindow", Look());
			Assert.NotSame(before, Find<SceneTitle>("SceneTitle"));
		}
	}
}
