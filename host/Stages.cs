// The host's table world: the 60 generated stage sets and the tables, cloths, floor, cameras and HUD parts that the
// Main and Endless scenes share, built in code as Unity's scenes and prefabs held them.
using System;
using UnityEngine;
using B = Host.Build;

namespace Host
{
	// Geometry (world units). A frame moves a hand's z by deltaPosition.y * PULL_SPEED_Z (4) / 60, so a drag of D px
	// moves it D / 15; the cloth moves by the mean move of the two hand colliders.
	// - Hands start at local (+-1.8, 7.5, 2.55), where EndlessScene.CreateTable resets them, under a HandAnchor at
	//   (0, 5.5, 6): world (+-1.8, 13, 8.55). At y 13 the hand sprites that follow them come out on the screen (the
	//   stand-in's projection ignores the camera's tilt); at z 8.55 the debug move to the origin (Space,
	//   DebugNewStage) pulls the cloth clear. The x limits (0.5..4) hold them. A move that leaves the hands more than 4.5
	//   apart is dropped: 3.6 apart in x, a frame may move a hand at most 2.7 in z, i.e. a drag of at most 40 px a
	//   frame (400 px over >= 0.17 s).
	// - The cloth: a 16x16 grid, 6 wide (7 on the rich table), z 8.55 (front edge, at the hands) to 15.55 (back), back
	//   row first, so MeshPosUpdate's 254 vertices keep the whole back row and its top 15 z are the back edge (index 0
	//   and the tail stay zero and sort last, as the cloth stays at z > 0).
	// - Dishes stand at z 10.2 (the first of every set) to 14.
	// - The hand-over line is at z 0.5: both hands cross it after a move of 8.05 (two fingers, > 121 px); the input stops
	//   there with the back edge at <= 7.5, in front of every dish: clear (400 px would move 26.7).
	// - A release after 12..80 px (0.8..5.3: a hand turns active at 0.8) leaves the back edge behind the dish at 10.2,
	//   the cloth still under it: game over 1 s after the check.
	public static class Stages
	{
		public const float TOP_Y = 13f, TABLE_Z = 12f;
		const float HAND_X = 1.8f, HAND_Y = 7.5f, HAND_Z = 2.55f, SHIFT_Z = 6f, FRONT_Z = HAND_Z + SHIFT_Z, DEPTH = 7f, HAND_OVER_Z = 0.5f;

		// The world, the 2D camera and the HUD both scenes share; sets the fields MainScene and EndlessScene name alike.
		// Returns the 2D camera's MainAnchor.
		public static GameObject World(MonoBehaviour scene, GameObject prefabs, tk2dSpriteCollectionData hands,
			out GameObject handAnchor, out GameObject clothAnchor, out GameObject floor)
		{
			GameObject cam = B.Obj("Main Camera", null, 0, 17, -2);
			cam.tag = "MainCamera";
			B.Add<Camera>(cam);
			B.Add<BackCameraManager>(B.Add<tk2dCamera>(B.Obj("BackCamera")).gameObject);
			B.Set(scene, "directionalLight", B.Add<Light>(B.Obj("Directional light", null, 0, 20, 0)));

			floor = B.Obj("Floor", null, 0, 0, TABLE_Z);
			floor.tag = "Floor";
			floor.transform.rotation = Quaternion.Euler(90, 0, 0);
			B.Set(scene, "mFloorMesh", B.Add<MeshRenderer>(floor));
			B.Set(scene, "mFloorMat", Mats("Floor", typeof(StageData.FloorType)));
			B.Set(scene, "mClothMat", Mats("Cloth", typeof(StageData.ClothType)));

			handAnchor = B.Obj("HandAnchor", null, 0, TOP_Y - HAND_Y, SHIFT_Z);
			B.Set(scene, "handObj", new GameObject[] { Hand("HandR", handAnchor, HAND_X), Hand("HandL", handAnchor, -HAND_X) });
			B.Set(scene, "handOverAnchor", new GameObject[] { B.Obj("HandOverAnchor", null, 0, TOP_Y, HAND_OVER_Z) });
			clothAnchor = B.Obj("ClothAnchor");
			GameObject[] anchors = new GameObject[3], cloths = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				anchors[i] = B.Obj("ClothAnchor" + i, clothAnchor, 0, TOP_Y, FRONT_Z);
				cloths[i] = Cloth(prefabs, i == 2 ? 7f : 6f);
			}
			B.Set(scene, "clothAnchor", anchors);
			B.Set(scene, "clothObj", cloths);
			B.Set(scene, "mClothFreezCol", B.Add<BoxCollider>(B.Obj("ClothFreeze", null, 0, TOP_Y, 18)));
			B.Set(scene, "stageAnchor", B.Obj("StageAnchor", null, 0, TOP_Y, 0));
			B.Set(scene, "stagePrf", Sets(prefabs));

			GameObject cam2 = B.Obj("tk2dCamera");
			Camera c2 = B.Add<Camera>(cam2);
			c2.orthographic = true;
			B.Add<tk2dCamera>(cam2);
			B.Set(scene, "mTk2dCamera", c2);
			GameObject ui = B.Obj("MainAnchor", cam2);
			B.Set(scene, "handSprite", new tk2dSprite[] {
				B.Sprite("Hand", B.Obj("HandSpriteR", ui, 150, -450, 20), "Par_0_0", col: hands),
				B.Sprite("Hand", B.Obj("HandSpriteL", ui, -150, -450, 20), "Par_0_0", col: hands) });
			B.Set(scene, "mStartDirectionNo", Hidden(B.Sprite("Count", ui, "Count3")));
			B.Set(scene, "mCameraFlashImage", Hidden(B.Sprite("Flash", ui, "flash")));
			B.Sprite("PauseButton", ui, "btn_pause", -260, 500);
			GameObject pause = B.Obj("PausePanel", ui);
			Buttons(pause, -200, "Resume", "Retry", "Title", "Menu", "ScreenShot");
			pause.SetActive(false);
			B.Set(scene, "gamePausePanel", pause);
			TextMesh mass = B.Text("MassCnt", ui, "0");
			mass.gameObject.SetActive(false);
			B.Set(scene, "massCntText", mass);
			return ui;
		}

		static GameObject Hand(string name, GameObject parent, float x)
		{
			GameObject go = B.Obj(name, parent, x, HAND_Y, HAND_Z);
			B.Add<Hand>(go);
			B.Add<BoxCollider>(go);
			return go;
		}

		static T Hidden<T>(T c) where T : Component
		{
			c.gameObject.SetActive(false);
			return c;
		}

		// Button sprites "<Name>Button" showing "btn_<name>", in a centred row 130 apart at height y.
		public static tk2dSprite[] Buttons(GameObject parent, float y, params string[] names)
		{
			tk2dSprite[] list = new tk2dSprite[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				list[i] = B.Sprite(names[i] + "Button", parent, "btn_" + names[i].ToLowerInvariant());
				list[i].transform.localPosition = new Vector3((i - (names.Length - 1) * 0.5f) * 130, y, 0);
			}
			return list;
		}

		public static Material[] Mats(string prefix, Type names)
		{
			string[] n = Enum.GetNames(names);
			Material[] m = new Material[n.Length];
			for (int i = 0; i < n.Length; i++) m[i] = Art.Mat(prefix + n[i]);
			return m;
		}

		// A cloth grid, back row first, with its front edge at the prefab's origin.
		static GameObject Cloth(GameObject prefabs, float width)
		{
			GameObject go = B.Obj("Cloth", prefabs);
			Vector3[] v = new Vector3[256];
			for (int r = 0; r < 16; r++)
				for (int c = 0; c < 16; c++)
					v[r * 16 + c] = new Vector3(width * (c / 15f - 0.5f), 0, DEPTH * (15 - r) / 15f);
			B.Add<InteractiveCloth>(go).vertices = v;
			B.Add<ClothRenderer>(go);
			return go;
		}

		// A table with its top tagged "Table" and four chairs that SetChair may show.
		public static TableSet Table(string name, GameObject parent)
		{
			GameObject go = B.Obj(name, parent, 0, 0, TABLE_Z);
			B.Obj("Top", go, 0, TOP_Y - 0.1f, 0).tag = "Table";
			TableSet t = B.Add<TableSet>(go);
			t.chair = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				t.chair[i] = B.Obj("Chair" + i, go, i < 2 ? -4 : 4, 0, i % 2 == 0 ? -2 : 2);
				t.chair[i].SetActive(false);
			}
			return t;
		}

		// The 60 stage sets "Set01".."Set60": data varied by number, 2 to 5 dishes from z 10.2 (the first) to 14.
		static GameObject[] Sets(GameObject prefabs)
		{
			ParticleSystem spill = B.Add<ParticleSystem>(B.Obj("WaterOverflow", prefabs));
			Material[] juice = Mats("Juice", typeof(CupWater.JuiceList));
			Material[] vase = { Art.Mat("Vase0"), Art.Mat("Vase1"), Art.Mat("Vase2"), Art.Mat("Vase3") };
			GameObject[] sets = new GameObject[Define.MAX_STAGE];
			for (int n = 0; n < sets.Length; n++)
			{
				sets[n] = B.Obj("Set" + (n + 1).ToString("00"), prefabs);
				StageData d = B.Add<StageData>(sets[n]);
				d.tableType = (StageData.TableType)(n % 3);
				d.clothType = (StageData.ClothType)(n / 3 % 6);
				d.floorType = (StageData.FloorType)(n / 2 % 3);
				d.mClothColor = (StageData.ClothColorType)(n * 5 % 12);
				d.mFloorColor = (StageData.FloorColorType)(n * 7 % 6);
				d.mObjMass = 5 + n % 4 * 5;
				d.mPullSpeedPercent = 0.3f + n % 6 * 0.1f;
				d.isLight = n % 8 != 7;
				d.isBGM = n % 9 != 8;
				int count = 2 + n % 4;
				for (int i = 0; i < count; i++)
				{
					float x = count == 1 ? 0 : -2.2f + 4.4f * i / (count - 1);
					float z = FRONT_Z + 1.65f + (i == 0 ? 0 : (n + i * 2) % 5 * 0.95f);
					Piece(sets[n], (n + i) % 7, n, x, z, spill, juice, vase);
				}
			}
			return sets;
		}

		// One dish: a Rigidbody, a Pauser and a TableObj, with the piece's own script.
		static void Piece(GameObject set, int kind, int n, float x, float z, ParticleSystem spill, Material[] juice, Material[] vase)
		{
			string[] names = { "Plate", "Cup", "WineGlass", "Candle", "Fork", "Vase", "FigurePlate" };
			GameObject go = B.Obj(names[kind], set, x, 0, z);
			B.Add<Rigidbody>(go);
			B.Add<Pauser>(go);
			TableObj t = B.Add<TableObj>(go);
			t.mSeList = TableObj.SeList.DishBreak;
			switch (kind)
			{
				case 0:
					if (n % 2 == 0) B.Add<Rigidbody>(B.Add<FoodObj>(B.Obj("Food", go, 0, 0.1f, 0)).gameObject);
					break;
				case 1:
				case 2:
					t.mSeList = kind == 1 ? TableObj.SeList.GlassBreak : TableObj.SeList.WineBreak;
					CupWater c = B.Add<CupWater>(go);
					c.waterRenderer = B.Add<MeshRenderer>(B.Obj("Water", go, 0, 0.3f, 0));
					c.colorList = juice;
					c.waterOverflowEffect = spill;
					c.isFixingColor = kind == 2 || n % 3 == 0;
					c.juiceList = kind == 2 ? (n % 2 == 0 ? CupWater.JuiceList.RedWine : CupWater.JuiceList.WhiteWine) : (CupWater.JuiceList)(n % 4);
					B.Add<PartsCol>(B.Obj("Bottom", go)).parts = PartsCol.Parts.Bottom;
					B.Add<PartsCol>(B.Obj("Side", go, 0, 0.3f, 0)).parts = PartsCol.Parts.Side;
					break;
				case 3:
					t.mSeList = TableObj.SeList.None;
					CandleLight l = B.Add<CandleLight>(go);
					l.fireEffect = new ParticleSystem[] { B.Add<ParticleSystem>(B.Obj("Fire", go, 0, 0.6f, 0)) };
					l.pointLight = new Light[] { B.Add<Light>(B.Obj("PointLight", go, 0, 0.8f, 0)) };
					break;
				case 4:
					t.isTableCutlery = true;
					B.Add<TableCutlery>(go);
					break;
				case 5:
					t.mSeList = TableObj.SeList.GlassBreak;
					B.Add<MeshRenderer>(go);
					B.Add<MatChangeObj>(go).mChangeMat = vase;
					B.Add<Flower>(B.Obj("Flower", go, 0, 0.5f, 0));
					break;
				case 6:
					B.Add<JintaimokeiObj>(B.Obj("Figure", go, 0, 0.1f, 0));
					break;
			}
		}
	}
}
