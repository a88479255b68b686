using UnityEngine;

/// <summary>
/// The prefabs that BotManager, Bot and GetAllysAbility copy.
/// </summary>
public class GamePrefabs : MonoBehaviour
{
    private static GamePrefabs instance;
    public static GamePrefabs Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GamePrefabs>();
            }
            return instance;
        }
    }

    public GameObject mapMark;
    public GameObject[] bots;
    public GameObject[] allys;
}
