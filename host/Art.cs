// Placeholder art, as the scenes' assets: sprite collections, blank materials and silent sound clips.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static class Art
	{
		// Every sprite name the code asks for by name (hands apart); Build.Sprite adds the builders' own names.
		public static readonly tk2dSpriteCollectionData Common = Collection(
			"btn_sound_on", "btn_sound_off",
			"Return", "Release", "Return_english", "Release_english",
			"Count1", "Count2", "CountGo",
			"Intensive line1_Top", "Intensive line2_Top", "Intensive line1_Bottom", "Intensive line2_Bottom",
			"btn_stageselect_release",
			"num_0", "num_1", "num_2", "num_3", "num_4", "num_5", "num_6", "num_7", "num_8", "num_9");

		// Hands 0-9 and 10-15 as the code splits them; hand 12 has no "_1" sprites.
		public static readonly tk2dSpriteCollectionData Hands1 = HandCollection(0, 9);
		public static readonly tk2dSpriteCollectionData Hands2 = HandCollection(10, 15);

		// Every sound the code plays by name.
		private static readonly string[] Sounds = {
			"Title", "Main",
			"table_button_01", "table_button2_01", "cloth_catch_01", "cloth_pull_01",
			"table_win_01", "table_lose_01", "Camera",
			"dish_crash_03", "glass_crash_02", "wine_crash_01", "dish_down_01", "glass_down_01"
		};

		public static tk2dSpriteCollectionData Hands(int handNo)
		{
			return handNo < 10 ? Hands1 : Hands2;
		}

		public static Material Mat(string name)
		{
			Material m = new Material();
			m.name = name;
			return m;
		}

		public static AudioClip[] Clips
		{
			get
			{
				AudioClip[] clips = new AudioClip[Sounds.Length];
				for (int i = 0; i < Sounds.Length; i++) clips[i] = AudioClip.Create(Sounds[i], 4410, 1, 44100, false);
				return clips;
			}
		}

		private static tk2dSpriteCollectionData Collection(params string[] names)
		{
			tk2dSpriteCollectionData col = new tk2dSpriteCollectionData();
			col.spriteNames.AddRange(names);
			return col;
		}

		private static tk2dSpriteCollectionData HandCollection(int first, int last)
		{
			List<string> names = new List<string>();
			for (int n = first; n <= last; n++)
			{
				names.Add("Par_" + n + "_0");
				names.Add("Gur_" + n + "_0");
				if (n == 12) continue;
				names.Add("Par_" + n + "_1");
				names.Add("Gur_" + n + "_1");
			}
			return Collection(names.ToArray());
		}
	}
}
