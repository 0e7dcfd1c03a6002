// The host's "Endless" scene, as the Unity scene held it: the table world (Stages), table prefabs that
// EndlessScene.CreateTable places 10 units apart, the time gauge, the first-run help and the result panel.
// Buttons send to "EndlessScene".
using UnityEngine;
using B = Host.Build;

namespace Host
{
	public static class EndlessBuilder
	{
		public static void Build()
		{
			EndlessScene scene = B.Add<EndlessScene>(B.Obj("EndlessScene"));
			GameObject prefabs = B.Holder(scene.gameObject);
			// EndlessScene never switches collections, so its hand sprites hold all 16 hands.
			tk2dSpriteCollectionData hands = new tk2dSpriteCollectionData();
			hands.spriteNames.AddRange(Art.Hands1.spriteNames);
			hands.spriteNames.AddRange(Art.Hands2.spriteNames);
			GameObject ui = Stages.World(scene, prefabs, hands, out scene.handAnchor, out scene.clothAncho, out scene.mFloorObj);
			// Indexed 0 for most table types, 1 for School, 2 for OldWood; instantiated where "Table" stands.
			scene.tablePrf = new GameObject[] { Stages.Table("TableSimple", prefabs).gameObject,
				Stages.Table("TableSchool", prefabs).gameObject, Stages.Table("TableOldWood", prefabs).gameObject };
			scene.table = B.Obj("Table", null, 0, 0, Stages.TABLE_Z);

			scene.mLimitTimeBack = B.Sprite("LimitTimeBack", ui, "time_back", 500, 500).gameObject;
			scene.mLimitTimeText = B.Text("LimitTime", scene.mLimitTimeBack, "");
			scene.timePlusText = B.Text("TimePlus", ui, "+1.5", 200, 430);
			scene.timePlusText.color = new Color(1, 1, 1, 0);
			scene.mFirstSprite = B.Sprite("FirstHelp", ui, "endless_help").gameObject;
			scene.mFirstSprite.SetActive(false);

			ClearDirection clear = B.Add<ClearDirection>(B.Obj("ClearDirection", ui));
			clear.clearEffect = B.Add<ParticleSystem>(clear.gameObject);
			clear.clearSprite = B.Sprite("ClearText", clear.gameObject, "clear_text");
			clear.clearSprite.color = new Color(1, 1, 1, 0);
			scene.clearEffect = clear;

			// Off screen until StartDirection drops the title and buttons in and shows the result.
			GameOverEndless over = B.Add<GameOverEndless>(B.Obj("GameOver", ui));
			over.mGameOverTitle = B.Sprite("GameOverTitle", over.gameObject, "gameover_text", 0, 900).gameObject;
			tk2dSprite[] buttons = Stages.Buttons(over.gameObject, -900, "Retry", "Title");
			over.mRetryButton = buttons[0].gameObject;
			over.mTitleButton = buttons[1].gameObject;
			over.backSprite = B.Sprite("GameOverBack", over.gameObject, "gameover_back").gameObject;
			over.backSprite.SetActive(false);
			GameObject result = B.Sprite("ResultPanel", over.gameObject, "result_panel").gameObject;
			over.scoreText = B.Text("Score", result, "");
			over.hscoreText = B.Text("HighScore", result, "");
			over.pointText = B.Text("Point", result, "");
			result.SetActive(false);
			over.mResultPanel = result;
			scene.mGameOver = over;
		}
	}
}
