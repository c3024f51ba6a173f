/*
 * Owns the in-memory SaveData: Awake reads save.json from the persistent data path, or starts a
 * new SaveData when the file is absent. Changes such as SetPlayerName stay in memory until
 * SaveGameData writes the whole object as indented JSON. Other classes read and modify saveData
 * directly, then call SaveGameData.
 */
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

public class SaveGameManager : MonoBehaviour
{
    public static SaveGameManager instance;
    public SaveData saveData;

    private string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, "save.json"); }
    }

    private void Awake()
    {
        instance = this;
        saveData = File.Exists(SavePath) ? JsonConvert.DeserializeObject<SaveData>(File.ReadAllText(SavePath)) : new SaveData();
    }

    public void SaveGameData()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(SavePath, JsonConvert.SerializeObject(saveData, Formatting.Indented));
    }

    public float GetPlayerMaxHealth()
    {
        return saveData.playerMaxHealth;
    }

    public bool GetSelectedData(out DrawingData data, DrawingType type)
    {
        string name;
        // Looks up the selected name for the type, then the first drawing with that name and type.
        // No selection, or no match, gives null and false.
        data = saveData.selectedDrawings.TryGetValue(type, out name) ? saveData.drawings.Find(d => d.name == name && d.type == type) : null;
        return data != null;
    }

    public void SetPlayerName(string name)
    {
        saveData.playerName = name;
    }

    public void BackupAndClearDrawnBelowData()
    {
        if (File.Exists(SavePath))
        {
            // Copies the file as last saved, overwriting any older backup; changes not yet saved
            // are not in the copy.
            File.Copy(SavePath, SavePath + ".bak", true);
        }
        saveData.drawnBelowLevel = 0;
        SaveGameData();
    }
}
