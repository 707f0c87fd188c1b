/*
 * A lazily created singleton for reaching the game data. The first Sington call makes a Main
 * object that is kept across scene loads and initializes GDEDataManager with gde_data, so every
 * getter after that reads the loaded data dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;

public class Main : MonoBehaviour
{
    static Main instance;

    public static Main Sington()
    {
        if (instance == null)
        {
            GameObject main = new GameObject("Main");
            DontDestroyOnLoad(main);
            GDEDataManager.Init("gde_data");
            instance = main.AddComponent<Main>();
        }
        return instance;
    }

    public GDEUserDataData GetUserData()
    {
        GDEUserDataData data;
        GDEDataManager.DataDictionary.TryGetCustom("UserData", out data);
        return data;
    }

    public GDELevelDataData GetNowLevelData(int level)
    {
        GDELevelDataData data;
        // Level records are keyed by Level plus the number, so passing 2 reads Level2.
        GDEDataManager.DataDictionary.TryGetCustom("Level" + level, out data);
        return data;
    }

    public List<string> GetKeysBySchema(string schema)
    {
        List<string> keys;
        GDEDataManager.GetAllDataKeysBySchema(schema, out keys);
        return keys;
    }

    public Dictionary<string, object> GetGameDate()
    {
        return GDEDataManager.DataDictionary;
    }
}
