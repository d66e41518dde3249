using UnityEngine;

/// <summary>
/// Holds the game's DataStateGame, read back from PlayerPrefs where a game was saved, else a new
/// game.
/// </summary>
public class SaveLoadStateGame
{
    private const string KEY_DATA_STATE_GAME = "dataStateGame";

    public static SaveLoadStateGame instance;

    public DataStateGame dataStateGame;

    public SaveLoadStateGame()
    {
        string json = PlayerPrefs.GetString(KEY_DATA_STATE_GAME);
        dataStateGame = (json.Length > 0) ? JsonUtility.FromJson<DataStateGame>(json) : new DataStateGame();
    }

    public static SaveLoadStateGame Instance()
    {
        if (instance == null)
        {
            instance = new SaveLoadStateGame();
        }
        return instance;
    }

    /// <summary>
    /// Writes the game into PlayerPrefs; PlayerPrefs.Save makes it lasting.
    /// </summary>
    public void save()
    {
        PlayerPrefs.SetString(KEY_DATA_STATE_GAME, JsonUtility.ToJson(dataStateGame));
    }
}
