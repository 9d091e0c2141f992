/*
 * Saves, loads and resets the progress held in PlayerHandler's static fields in a binary file
 * named game.game in the working directory. All three methods share one field order: the scene
 * name as a length-prefixed string, four level flags, then prevDoorLocation and sceneEnterLocation
 * as three floats each. Changing one method's order without the others makes reads misalign.
 */
using System.IO;
using UnityEngine;
using FMODUnity;
using UnityEngine.SceneManagement;

static class GamePersist
{
    public static void SaveGame()
    {
        using (BinaryWriter writer =
            new BinaryWriter(File.Open("game.game", FileMode.OpenOrCreate)))
        {
            writer.Write(PlayerHandler.CurrentScene);
            writer.Write(PlayerHandler.level1Complete);
            writer.Write(PlayerHandler.level2Complete);
            writer.Write(PlayerHandler.level3Complete);
            writer.Write(PlayerHandler.level4Complete);
            writer.Write(PlayerHandler.prevDoorLocation.x);
            writer.Write(PlayerHandler.prevDoorLocation.y);
            writer.Write(PlayerHandler.prevDoorLocation.z);
            writer.Write(PlayerHandler.sceneEnterLocation.x);
            writer.Write(PlayerHandler.sceneEnterLocation.y);
            writer.Write(PlayerHandler.sceneEnterLocation.z);
        }
    }

    public static void LoadGame()
    {
        using (BinaryReader reader =
            new BinaryReader(File.Open("game.game", FileMode.OpenOrCreate)))
        {
            // A new or empty file leaves PlayerHandler's static defaults untouched, so a first run
            // starts fresh.
            if (reader.BaseStream.Length == 0)
                return;
            // Each read must match the write order in SaveGame exactly; a truncated file throws
            // EndOfStreamException.
            PlayerHandler.CurrentScene = reader.ReadString();
            PlayerHandler.level1Complete = reader.ReadBoolean();
            PlayerHandler.level2Complete = reader.ReadBoolean();
            PlayerHandler.level3Complete = reader.ReadBoolean();
            PlayerHandler.level4Complete = reader.ReadBoolean();
            PlayerHandler.prevDoorLocation.x = reader.ReadSingle();
            PlayerHandler.prevDoorLocation.y = reader.ReadSingle();
            PlayerHandler.prevDoorLocation.z = reader.ReadSingle();
            PlayerHandler.sceneEnterLocation.x = reader.ReadSingle();
            PlayerHandler.sceneEnterLocation.y = reader.ReadSingle();
            PlayerHandler.sceneEnterLocation.z = reader.ReadSingle();
            // Logs the loaded state to the console.
            Debug.Log(PlayerHandler.CurrentScene);
            Debug.Log($"{PlayerHandler.level1Complete}, {PlayerHandler.level2Complete}, {PlayerHandler.level3Complete}, {PlayerHandler.level4Complete}");
            Debug.Log($"{PlayerHandler.prevDoorLocation}");
            Debug.Log($"{PlayerHandler.sceneEnterLocation}");
        }
    }

    public static void ResetGame()
    {
        using (BinaryWriter writer =
            new BinaryWriter(File.Open("game.game", FileMode.OpenOrCreate)))
        {
            // Writes the same layout as SaveGame with starting values: MainScene, all four levels
            // incomplete, both positions at the origin.
            writer.Write("MainScene");
            for(int i = 0; i < 4; ++i)
                writer.Write(false);
            for (int i = 0; i < 6; ++i)
                writer.Write(0f);
        }
    }
}
