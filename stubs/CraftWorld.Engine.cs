// Stand-in for the CraftWorld voxel world engine (chunks, terrain, saving), which is not rebuilt
// here: it opens the world that UI_Controller left for scene 0, and each world stands as its
// folder under DataPath.
using System.IO;
using UnityEngine;

namespace CraftWorld
{
    public class Engine : MonoBehaviour
    {
        public static Engine EngineInstance;
        public static int ChunkSpawnDistance;
        public static bool bAutoSave;
        public static bool m_CanSendPush;
        public static int TerrainType;
        public static string WorldName;
        public static string DataPath;

        public int lChunkSpawnDistance = 12;

        void Awake()
        {
            EngineInstance = this;
            DataPath = Application.persistentDataPath + "/Worlds";
            WorldName = PlayerPrefs.GetString("WorldName", "World");
            TerrainType = PlayerPrefs.GetInt("TerrainType", 0);
            bool bNew = Global.loadType == Global.LoadType.New || !Directory.Exists(DataPath + "/" + WorldName);
            Debug.Log("Engine: opens " + (bNew ? "new" : "existing") + " world " + WorldName + ", terrain type " + TerrainType);
            Directory.CreateDirectory(DataPath + "/" + WorldName);
        }

        public static void SaveWorldInstant()
        {
            Directory.CreateDirectory(DataPath + "/" + WorldName);
            File.WriteAllText(DataPath + "/" + WorldName + "/World.txt", "TerrainType " + TerrainType + "\n");
            Debug.Log("Engine: saved world " + WorldName);
        }
    }
}
