/*
 * Computer-controlled animal that registers itself with BotManager and creates a coloured map
 * marker for allies and bosses. When a BotManager exists, the bot switches itself off in Start and
 * leaves BotManager to turn it back on when the player is near. It removes itself from the
 * manager's list when destroyed.
 */
using UnityEngine;

public class Bot : Animal
{
    private MoveAbility moveAbility;
    private PathFindAbility pathFindAbility;
    private SwimAbility swimAbility;
    public bool mustLookOnTarget;
    private Health health;

    void Start()
    {
        moveAbility = GetAbility<MoveAbility>();
        pathFindAbility = GetAbility<PathFindAbility>();
        swimAbility = GetAbility<SwimAbility>();
        
        CreateMark();

        health = GetAbility<Health>();

        // Bots are added to the list here rather than at Instantiate, so the manager's count rises
        // only after each new bot's Start.
        if (BotManager.Instance != null)
        {
            BotManager.Instance.bots.Add(this);
            gameObject.SetActive(false);
        }
    }

    private void CreateMark()
    {
        // Allies that are also children get a green marker, other allies yellow and bosses red;
        // every other bot gets no marker. The checks use Unity's object-to-bool conversion, which
        // is true for an existing component.
        if (GetAbility<AllyAbility>())
        {
            GameObject pref = GamePrefabs.Instance.mapMark;
            mapMark = Instantiate(pref, transform.position, pref.transform.rotation);
            mapMark.transform.parent = LANRIDOR.GameManager.Instance.mapMarksContainer;
            Renderer rend = mapMark.GetComponentInChildren<Renderer>();
            Material mat = rend.material;
            if (GetAbility<ChildAbility>())
            {
                mat.color = Color.green;
            }
            else
            {
                mat.color = Color.yellow;
            }
        }
        else if(GetAbility<BossAbility>())
        {
            GameObject pref = GamePrefabs.Instance.mapMark;
            mapMark = Instantiate(pref, transform.position, pref.transform.rotation);
            mapMark.transform.parent = LANRIDOR.GameManager.Instance.mapMarksContainer;
            Renderer rend = mapMark.GetComponentInChildren<Renderer>();
            Material mat = rend.material;
            mat.color = Color.red;
        }
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (BotManager.Instance != null && BotManager.Instance.bots != null)
        {
            BotManager.Instance.bots.Remove(this);
        }
    }
}
