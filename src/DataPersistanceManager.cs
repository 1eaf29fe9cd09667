/*
 * Keeps player settings and progress across scenes in a single persistent object that stores
 * PlayerData as JSON under the persistent data path. Awake loads the file, and saves happen on
 * each scene load other than "entername", on disable and on quit. Before each save, the current AI
 * opponent index is written into PlayerData, and it is read back on load. The opponent properties
 * pick from the fixed aIPsychics roster through that index.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Its public fields form the saved JSON, and loaded is set only after a file has been read, so a
/// fresh default instance reports false.
/// </summary>
[Serializable]
public class PlayerData
{
    public bool loaded = false;
    public int lastOponentIndex;
    public float bestScoreAfter100;
    public int bestInARow;
    public int lastSelectedDeck = 0;
    public String name ="Player 1";
    public String name0 ="Player 1";
    public String name1 ="Player 2";
    public String name2 ="Player 3";
    public String name3 ="Player 4";
    public int multiplayerPlayerCount = 2;
    public bool musicOn =true;
    public bool soundOn = true;
}
public class DataPersistanceManager : MonoBehaviour
{
    public static DataPersistanceManager Instance;
    
    public PlayerData PlayerDataModel;
    public GameType GameType;
    public int PlayerCount; //1 player (just ai) 2 players, 3 players, 4 players
    public ImageAssets imageAssets;
    /// <summary>
    /// Opponent roster ordered by rising power, from 15 to 90 in steps of 5, and aiPlayerIndex
    /// selects from it.
    /// </summary>
    public AIPsychic[] aIPsychics = 
    { 
        new AIPsychic(){name = "Vamaer", power =  15},
        new AIPsychic(){name = "Tassarion", power =  20},
        new AIPsychic(){name = "Gorred", power =  25},
        new AIPsychic(){name = "Virhana", power =  30},
        new AIPsychic(){name = "Delmuth", power =  35},
        new AIPsychic(){name = "Talindra", power =  40},
        new AIPsychic(){name = "Aelrindel", power =  45},
        new AIPsychic(){name = "Sontar", power =  50},
        new AIPsychic(){name = "Velatha", power =  55},
        new AIPsychic(){name = "Phaerl", power =  60},
        new AIPsychic(){name = "Artin", power =  65},
        new AIPsychic(){name = "Kilyn", power =  70},
        new AIPsychic(){name = "Caeda", power =  75},
        new AIPsychic(){name = "Bemere", power =  80},
        new AIPsychic(){name = "Aerith", power =  85},
        new AIPsychic(){name = "Radelia", power =  90}
    };

    private string path = "/PlayerInfoJson.json";
    private AIPsychic _aIPsychic;
    private int _aiPlayerIndex;


    void Awake()
    {
        // Subscribed before Instance is set, so each later scene load, except "entername", writes
        // the current data to disk.
        SceneManager.sceneLoaded += (a,b)=>
        {
            if (SceneManager.GetActiveScene().name != "entername")
            {
                SavePlayer();
            }
        };

        imageAssets = Resources.Load<ImageAssets>("ImageAsset");
        DontDestroyOnLoad(gameObject);
        Instance = this;
        LoadPlayer();
    }

    private void Save(PlayerData data)
    {

        string json = JsonUtility.ToJson(data);
        File.WriteAllText(Application.persistentDataPath + path, json);
    }

    /// <summary>
    /// Returns a default PlayerData with loaded false when no file exists, and otherwise the parsed
    /// file with loaded set to true.
    /// </summary>
    private PlayerData Load()
    {
        PlayerData data = new PlayerData();
        bool resetPlayer = false;
        if (File.Exists(Application.persistentDataPath + path))
        {
            string json = File.ReadAllText(Application.persistentDataPath + path);
            data = JsonUtility.FromJson<PlayerData>(json);
            data.loaded = true;
        }

        if (resetPlayer)
        {
            PlayerDataModel = new PlayerData();
            SavePlayer();
            return PlayerDataModel;

        }
        return data;
    }

    public void SavePlayer()
    {
        // Copies the live opponent index into the model so the next LoadPlayer resumes with the
        // same opponent.
        PlayerDataModel.lastOponentIndex = aiPlayerIndex;
        Save(PlayerDataModel);

    }

    private void LoadPlayer()
    {
        PlayerDataModel = Load();
        _aiPlayerIndex = PlayerDataModel.lastOponentIndex;
    }

    public bool isFullVersion()
    {
        // Reads through the static Instance, so it reflects the ImageAsset resource loaded in
        // Awake.
        return Instance.imageAssets.isFullVersion;
    }
    void OnDisable()
    {
        SavePlayer();
    }

    void OnApplicationQuit()
    {
        SavePlayer();
    }

    public AIPsychic aIPsychic
    {
        get
        {
            return aIPsychics[aiPlayerIndex];
        }
    }

    public AIPsychic previousAIPsychic
    {
        get
        {
            // Steps backwards with wrap-around, so at index 0 this returns the last entry, Radelia
            // at index 15.
            int prevIndex = aiPlayerIndex - 1;
            if (prevIndex < 0)
            {
                prevIndex = aIPsychics.Length - 1;
            }
            return aIPsychics[prevIndex];
        }
    }

    public int aiPlayerIndex {
        get {
            return _aiPlayerIndex;
        }
        set {
            // Any out-of-range value resets to 0, so moving on from 15 to 16 lands on Vamaer, and
            // -1 also gives 0 rather than wrapping to the end.
            if (value >= aIPsychics.Length || value < 0)
            {
                _aiPlayerIndex = 0;
            }
            else
            {
                _aiPlayerIndex = value;
            }
        }
    }

}
