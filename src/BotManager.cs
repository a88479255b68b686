/*
 * Spawns bots and allies, tops the list up to maxBots, and turns each bot on or off by its
 * distance to the player. The distance checks are spread over frames at botCheckStep bots per
 * frame, and currentStep remembers where the next frame resumes.
 */
using UnityEngine;
using System.Collections.Generic;

public class BotManager : MonoBehaviour {
    public int currentStep;
    private static BotManager instance;
    public static BotManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<BotManager>();
            }
            return instance;
        }
    }

    public float maxBotDistance = 30;
    public int maxBots = 200;
    public int allysCount = 5;
    public int botCheckStep = 10;

    public Transform[] wayPoints;
    public Transform[] allysPoints;

    /// <summary>
    /// Хранит данные всех ботов
    /// </summary>
    [HideInInspector]
    public List<Bot> bots;

    private float sqrMaxBotDistance;
    private Transform player;
    private Transform botContainer;
    
    void Start()
    {
        botContainer = new GameObject("Container").transform;
        botContainer.parent = transform;
        player = Player.Instance.transform;
        // Squared once so CheckBot can compare without a square root: 30 gives 900.
        sqrMaxBotDistance = maxBotDistance * maxBotDistance;
        Initialize();
    }

    void Update()
    {
        // With 25 bots and a step of 10, frames check 0-9, 10-19, then 20-24, and the third frame
        // resets currentStep to 0 because 30 > 25.
        int startCount = currentStep * botCheckStep;
        for (int i = startCount; i < startCount + botCheckStep && i < bots.Count; i++)
        {
            CheckBot(bots[i]);
        }
        currentStep++;
        if (currentStep * botCheckStep > bots.Count) currentStep = 0;
        InstantiateBots();
    }

    private void Initialize()
    {
        // One bot picked with RandomItem per waypoint, then allysCount allies at ally points,
        // which may repeat.
        foreach (Transform point in wayPoints)
        {
            GameObject bot = Instantiate(GamePrefabs.Instance.bots.RandomItem(), point.position, point.rotation);
            bot.transform.parent = botContainer;
        }

        for (int i = 0; i < allysCount; i++)
        {
            Transform point = allysPoints.RandomItem();
            GameObject ally = Instantiate(GamePrefabs.Instance.allys.RandomItem(), point.position, point.rotation);
            ally.transform.parent = botContainer;
        }
    }

    private void InstantiateBots()
    {
        // The count does not change during the loop because bots register in their own Start, so
        // one frame spawns the whole gap: 10 bots when 190 of 200 are listed.
        for (int i = 0; i < maxBots - bots.Count; i++)
        {
            GameObject bot = Instantiate(GamePrefabs.Instance.bots.RandomItem(), wayPoints.RandomItem().position, Quaternion.identity);
            bot.transform.parent = botContainer;
        }
    }

    private void CheckBot(Bot bot)
    {
        float sqrDistance = (player.position - bot.transform.position).sqrMagnitude;
        if (sqrDistance > sqrMaxBotDistance)
        {
            bot.gameObject.SetActive(false);
        }
        else
        {
            bot.gameObject.SetActive(true);
        }
    }
}
