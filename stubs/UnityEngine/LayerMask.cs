// Stand-in for UnityEngine.LayerMask: a bit mask of layers, with the engine's built-in layer names and the game's own.
namespace UnityEngine
{
	public struct LayerMask
	{
		int m_Mask;

		// Built-in layers as in the engine; the game's own layers where the code gives their number
		// (HUD = 8 and FPS = 16 in GameConstants, 11 and 12 in FireworksWeaponScript); the rest take free slots.
		static readonly string[] s_Names = BuildNames();

		static string[] BuildNames()
		{
			string[] names = new string[32];
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
			names[8] = "HUD";
			names[9] = "Wall";
			names[10] = "BodyPart";
			names[11] = "OnlyCollideBossWall";
			names[12] = "OnlyCollideBoss";
			names[13] = "OnlyCollideWall";
			names[14] = "NonTouchable";
			names[15] = "MaskedByBoss";
			names[16] = "FPS";
			return names;
		}

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		public static string LayerToName(int layer)
		{
			if (layer < 0 || layer >= 32)
				return "";
			return s_Names[layer] ?? "";
		}

		public static int NameToLayer(string layerName)
		{
			if (layerName == null)
				return -1;
			for (int i = 0; i < s_Names.Length; i++)
				if (s_Names[i] == layerName)
					return i;
			return -1;
		}

		public static int GetMask(params string[] layerNames)
		{
			if (layerNames == null)
				return 0;
			int mask = 0;
			foreach (string n in layerNames)
			{
				int layer = NameToLayer(n);
				if (layer != -1)
					mask |= 1 << layer;
			}
			return mask;
		}
	}
}
