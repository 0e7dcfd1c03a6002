// The host's "Main" scene: one stage, as the Unity scene held it: the table world (Stages), the tables, the stage
// number, the tutorial hand and the clear, game-over and share panels. Buttons send to "MainScene".
using UnityEngine;
using B = Host.Build;

namespace Host
{
	public static class MainBuilder
	{
		public static void Build()
		{
			MainScene scene = B.Add<MainScene>(B.Obj("MainScene"));
			GameObject prefabs = B.Holder(scene.gameObject);
			GameObject handAnchor, clothAnchor, floor;
			GameObject ui = Stages.World(scene, prefabs, Art.Hands1, out handAnchor, out clothAnchor, out floor);
			scene.spCollectionHand1 = Art.Hands1;
			scene.spCollectionHand2 = Art.Hands2;
			scene.tableObj = new TableSet[] { Stages.Table("TableSimple", null), Stages.Table("TableOldWood", null), Stages.Table("TableRich", null) };

			NumberSpriteManager num = B.Add<NumberSpriteManager>(B.Obj("Number", B.Obj("StageNo", ui, 270, 700)));
			num.mCollection = Art.Common;
			scene.numSprite = num;
			scene.tutorialHand = B.Sprite("TutorialHand", ui, "tutorial_hand").gameObject;

			GameObject share = B.Obj("SharePanel", ui);
			B.Sprite("ShareBack", share, "share_panel");
			Stages.Buttons(share, -200, "Yes", "No");
			share.SetActive(false);
			scene.gameSharePanel = share;

			// The panel shows the clear text, the presents and the buttons; GameClear itself stays active for its coroutine.
			GameObject panel = B.Obj("GameClearPanel", ui);
			GameClear clear = B.Add<GameClear>(B.Obj("GameClear", ui));
			clear.mMainScene = scene;
			clear.backSprite = B.Sprite("ClearBack", clear.gameObject, "clear_back").gameObject;
			clear.backSprite.SetActive(false);
			clear.mClearEffect = B.Add<ParticleSystem>(B.Obj("ClearEffect", clear.gameObject));
			clear.mClearText = B.Sprite("ClearText", panel, "clear_text", 0, 300);
			clear.mClearText.transform.localScale = new Vector3(0.1f, 0.1f, 1);
			clear.mTweenAnchorPos = new GameObject[] { B.Obj("PresentAnchor0", panel, 250, -100),
				B.Obj("PresentAnchor1", panel, -200, -100), B.Obj("PresentAnchor2", panel, 0, -100), B.Obj("PresentAnchor3", panel, 200, -100) };
			clear.mFirstClearPresent = Present("FirstClearPresent", panel, "present_first");
			clear.mNotMoceClearPresent = Present("NotMoveClearPresent", panel, "present_notmove");
			clear.mTimeClearPresent = Present("TimeClearPresent", panel, "present_time");
			clear.mButtonList = Stages.Buttons(panel, -350, "Retry", "Next", "Menu");
			panel.SetActive(false);
			scene.gameclearPanel = panel;
			scene.mGameClear = clear;

			// Off screen until StartDirection drops the title and buttons in.
			GameOver over = B.Add<GameOver>(B.Obj("GameOver", ui));
			over.mGameOverTitle = B.Sprite("GameOverTitle", over.gameObject, "gameover_text", 0, 900).gameObject;
			tk2dSprite[] buttons = Stages.Buttons(over.gameObject, -900, "Retry", "Title");
			over.mRetryButton = buttons[0].gameObject;
			over.mTitleButton = buttons[1].gameObject;
			over.backSprite = B.Sprite("GameOverBack", over.gameObject, "gameover_back").gameObject;
			over.backSprite.SetActive(false);
			scene.mGameOver = over;
		}

		static GameObject Present(string name, GameObject parent, string sprite)
		{
			return B.Sprite(name, parent, sprite, 500, -100).gameObject;
		}
	}
}
