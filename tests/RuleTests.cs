/*
 * Checks the smaller rules under the JobTests scenarios with the same SceneTest helpers: activator
 * and deactivator bookkeeping, ability lookup by type, stat clamping and damage, menu behaviour,
 * saving a child's death, shop caps, and per-skin storage. One test builds a non-player animal by
 * hand with Part, keeping its root inactive until all parts are attached.
 */
using System.Linq;
using LANRIDOR;
using UnityEngine;
using Xunit;

// The rules and branches that the jobs rest on, grouped by the part they belong to.
public class RuleTests : SceneTest
{
    [Fact]
    public void AbilitiesIgnoreDuplicatesDropDestroyedActivatorsAndPauseOnDelay()
    {
        Start();
        EatAbility eat = Get<EatAbility>();
        var key = new GameObject("Key");
        // The key is added once as an activator and twice as a deactivator, yet one
        // RemoveDeactivator reactivates the ability, so the duplicate was ignored.
        eat.AddActivator(key);
        eat.AddDeactivator(key);
        eat.AddDeactivator(key);
        Assert.False(eat.active);
        eat.RemoveDeactivator(key);
        Assert.True(eat.active);
        Object.Destroy(key);
        Frames(2);
        // Two frames after the key is destroyed, the ability is off, so destroyed activators are
        // dropped.
        Assert.False(eat.active);
        Satiety satiety = Get<Satiety>();
        satiety.delay = 1;
        satiety.Value = 50;
        // With delay 1, the written value holds for 45 frames and starts falling within 10 more.
        Frames(45);
        Assert.Equal(50, satiety.Value);
        Frames(10);
        Assert.True(satiety.Value < 50);
    }

    [Fact]
    public void GetAbilityFallsBackToTheFirstDerivedAbility()
    {
        Start();
        // With no exact match, the lookup returns the first ability derived from the requested
        // type, and null when none exists.
        Assert.Same(Get<SwimAbility>(), Player.Instance.GetAbility<MoveAbility>());
        Assert.Null(Player.Instance.GetAbility<BossAbility>());
    }

    [Fact]
    public void StatsClampAndOnlyEmptySatietyOrOxygenHurt()
    {
        Start();
        Endurance endurance = Get<Endurance>();
        endurance.Value = 150;
        // Writes are clamped to 0 through the maximum: 150 becomes 100, and -5 displays as 0.
        Assert.Equal(100, endurance.Value);
        endurance.Value = -5;
        Assert.Equal("0 / 100", endurance.statBar.amountText.text);
        Get<Satiety>().Value = 0.5f;
        Frames(10);
        // Satiety at 0.5 does no harm; only an empty satiety or oxygen lowers health.
        Assert.Equal(100, Get<Health>().Value);
        Get<Oxygen>().Value = 0;
        Frames(10);
        Assert.True(Get<Health>().Value < 100);
    }

    [Fact]
    public void InTheMenuStatsIgnoreWritesAndTheGroupDoesNotStart()
    {
        GameScene.Load(0);
        Frames(2);
        Get<Satiety>().Value = 10;
        Assert.Equal(100, Get<Satiety>().Value);
        // In the menu the write is ignored and the group's allies list is never created.
        Assert.Null(Get<GetAllysAbility>().allies);
    }

    [Fact]
    public void AChildsDeathIsSavedAndTheDeadIgnoreHits()
    {
        PlayerPrefs.SetInt("childsCount", 2);
        Start();
        Press("MakeChild");
        Frames(2);
        Health child = Object.FindObjectsOfType<ChildAbility>().Single().GetAbility<Health>();
        // The fatal hit returns true and lowers the seeded count from 2 to 1; a later hit on the
        // dead child returns false and changes neither health nor the count.
        Assert.True(child.ApplyDamage(100, true));
        Assert.Equal(1, PlayerPrefs.GetInt("childsCount"));
        Assert.False(child.ApplyDamage(10, true));
        Assert.Equal(0, child.Value);
        Assert.Equal(1, PlayerPrefs.GetInt("childsCount"));
    }

    // A non-player animal with no MakeChildAbility, built asleep beside the food and woken as a scene is.
    [Fact]
    public void AnAnimalThatCantMakeChildrenGrabsFoodAndRecruitsAGrownChild()
    {
        Start();
        var root = new GameObject("Root");
        // The root stays inactive until every part is attached, and its position at z=5 is
        // inherited by each part.
        root.SetActive(false);
        root.transform.position = new Vector3(0, 0, 5);
        Animal animal = Part<Animal>(root.transform);
        animal.gameObject.AddComponent<Rigidbody>();
        Part<Animator>(animal.transform).gameObject.AddComponent<Renderer>().bounds = new Bounds { size = new Vector3(1, 1, 2) };
        PlayerTriggerCollider reach = Part<PlayerTriggerCollider>(animal.transform);
        Collider reachCollider = reach.gameObject.AddComponent<Collider>();
        reachCollider.isTrigger = true;
        // The single reach trigger, radius 2, is shared by grab, attack and recruiting.
        reachCollider.radius = 2;
        GrabAbility grab = Part<GrabAbility>(animal.transform);
        grab.mouth = animal.transform;
        grab.triggerCollider = Part<AttackAbility>(animal.transform).triggerCollider = reach;
        GetAllysAbility getAllys = Part<GetAllysAbility>(animal.transform);
        getAllys.triggerCollider = reach;
        root.SetActive(true);
        Frames(2);
        grab.Act();
        Frames(1);
        Assert.NotNull(grab.foodInMouth);
        // The child comes from the player's childPrefab, placed at the hand-built animal.
        Animal child = Object.Instantiate(Get<MakeChildAbility>().childPrefab, root.transform.position, Quaternion.identity).GetComponent<Animal>();
        Frames(2);
        // Switches the child's ChildAbility off directly instead of feeding it.
        child.GetAbility<ChildAbility>().AddDeactivator(child);
        // Moving the child out and back makes the reach trigger register it as entering.
        child.transform.position = new Vector3(0, 0, 20);
        Frames(1);
        child.transform.position = root.transform.position;
        Frames(1);
        getAllys.Act();
        Assert.True(child.GetAbility<AllyAbility>().isAlly);
        // Recruiting by this animal still leaves the game's money at 100.
        Assert.Equal(100, GameManager.Instance.money);
    }

    /// <summary>
    /// Adds a component on a new child object at the parent's origin; under the inactive root, it
    /// stays inactive until the root is activated.
    /// </summary>
    static T Part<T>(Transform parent) where T : Component, new()
    {
        var o = new GameObject(typeof(T).Name);
        o.transform.parent = parent;
        o.transform.localPosition = Vector3.zero;
        return o.AddComponent<T>();
    }

    [Fact]
    public void ShopUpgradesStopAtTheCapsAndUnpaidOnesChangeNothing()
    {
        Start();
        Press("Shop");
        // Without money, the upgrade leaves the level at 0.
        Press("Upgrade 0");
        Assert.Equal(0, Get<Health>().level);
        PlayerPrefs.SetInt("money", 10000);
        for (int i = 0; i < 4; i++) GameScene.Press("Upgrade 0");
        // Four paid attempts stop at level 3.
        Assert.Equal(3, Get<Health>().level);
        AbilitiesShop shop = Object.FindObjectOfType<AbilitiesShop>();
        shop.baseUpgrade = true;
        Press("Shop");
        Press("Skin 1");
        Press("Shop");
        // With baseUpgrade on, skin 1 starts at level 1 and its upgrade is saved under the skin1
        // key.
        Assert.Equal(1, Get<Health>().level);
        Press("Upgrade 0");
        Assert.Equal(1, PlayerPrefs.GetInt("Ability_Health_skin1_level"));
        shop.baseUpgrade = false;
        Object.FindObjectsOfType<UpgradableAbility>()[1].levelsPrices = new[] { 50, 100 };
        Press("Upgrade 1");
        // With a two-entry price list, one upgrade goes through and the next is refused.
        Assert.False(GameScene.Press("Upgrade 1"));
    }

    [Fact]
    public void LevelsAndPurchasesAreKeptPerSkin()
    {
        Start();
        PlayerPrefs.SetInt("money", 1000);
        Press("Shop");
        Press("Upgrade 0");
        Press("BuyAbility 0");
        Press("Shop");
        Press("Skin 1");
        Press("Shop");
        // The new skin has its own level and keeps the ability locked, while switching back
        // restores skin 0's level and purchase.
        Assert.Equal(0, Get<Health>().level);
        Assert.NotEmpty(Get<SuperAttackAbility>().deactivators);
        Press("Shop");
        Press("Skin 0");
        Press("Shop");
        Assert.Equal(1, Get<Health>().level);
        Assert.Empty(Get<SuperAttackAbility>().deactivators);
    }

    [Fact]
    public void ASkinThatCantBePaidKeepsTheSelectionAndSkinZeroIsOwned()
    {
        Start();
        PlayerPrefs.SetInt("money", 50);
        Press("Skin 2");
        Assert.Equal(0, Get<CustomizeAbillity>().selected);
        Assert.Equal(50, GameManager.Instance.money);
        // Skin 2 cannot be paid for with 50: the selection, the money and its bought flag all stay
        // unchanged.
        Assert.Equal(0, PlayerPrefs.GetInt("Customizable_CustomizeAbillity_2_bought"));
        Press("Skin 0");
        Assert.True(Get<CustomizeAbillity>().customs[0].activeSelf);
        // Skin 0 is owned without buying, so selecting it shows its object and marks its shop item
        // "Selected".
        Assert.Equal("Selected", Object.FindObjectsOfType<SkinShopItem>().Single(s => s.index == 0).stateText.text);
    }
}
