// The start: the README's example session, from Title through StageSelect into a stage, cleared by a pull.
using Xunit;

namespace Tests
{
	public class StartTests : GameTest
	{
		[Fact]
		public void ReadmeSession_ReachesEveryStepWithoutException()
		{
			// Run returns what the commands printed, so adding every stage's output lets the final
			// asserts check the whole session for exceptions and error lines.
			string printed = Run("wait 2", "press HelpPage HelpEnd", "press SceneTitle StartButtonDown", "wait 3");
			string look = Look();
			Assert.Contains("scene: StageSelect", look);
			Assert.Contains("HandSelectPanel/Point: number 0", look);

			// Choosing a hand and stage leads through the NativeAd0 gate, and the waits give its
			// load and the scene change time to finish before Main is checked.
			printed += Run("press StageSelectScene SelectHand", "press Stage01 StageSelect", "wait 6",
				"press NativeAd0 ClickStart", "wait 5");
			look = Look();
			Assert.Contains("scene: Main", look);
			Assert.Contains("StageNo/Number: number 01", look);

			// The touch, drag and release make the pull that clears stage 01, and the last wait
			// lets the clear panel appear.
			printed += Run("touch 480 400 160 400", "drag 0 -400 0 -400 0.5", "release", "wait 3");
			Assert.Contains("GameClearPanel/ClearText: sprite clear_text", Look());
			Assert.DoesNotContain("Exception", printed);
			Assert.DoesNotContain("error:", printed);
		}
	}
}
