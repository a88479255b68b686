// The engine's part for the game scene: builds it as the editor would have saved it, out of the game's own
// classes and the engine's stand-in (stubs/), clicks its buttons and reads its HUD. Art is blank.
using System;
using System.Collections.Generic;
using System.Linq;
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;
using RefreshType = PassiveAbility.RefreshType;

/// <summary>
/// Shared static state that Load fills and that Press and Hud read, so Load must run before either
/// of them; a new Load clears and replaces the buttons, the stat bars and every cached UI
/// reference.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Maps each button name to its Button and the action Press runs. Btn adds entries, and a later
    /// entry with the same name replaces the earlier one. A name that holds a space, such as
    /// "Upgrade 0" or "Skin 1", stays pressable but is left out of Hud's button list.
    /// </summary>
    static readonly Dictionary<string, (Button button, Action click)> buttons = new Dictionary<string, (Button, Action)>();
    /// <summary>
    /// The player's stat bars, in the order Stat was called for the player: Health, Satiety,
    /// Oxygen, Sleepinness, Endurance, WeightCarry. Hud prints them in this order.
    /// </summary>
    static readonly List<StatBar> statBars = new List<StatBar>();
    /// <summary>
    /// Btn and Bar fall back to this parent, so it is set before any button or bar is made.
    /// </summary>
    static Transform hud;
    static GameObject shopPanel;
    static AbilitiesShop abilitiesShop;
    static Image fader, progressFill;
    static Text info;
    static StatBar enemyBar;

    // Level 1 is the game, 0 the menu: the scene is built asleep, then woken as a loaded scene is.
    public static void Load(int level = 1)
    {
        Application.loadedLevel = level;
        // Cleared so that a second Load, after the load command, keeps no entries that point at
        // objects from the unloaded scene.
        buttons.Clear();
        statBars.Clear();
        var scene = new GameObject("Scene");
        // Kept inactive while every field below is wired, then woken all at once by the
        // SetActive(true) near the end.
        scene.SetActive(false);
        Transform prefabs = Obj("Prefabs", scene.transform).transform;
        // Inactive under an inactive parent, so the templates stay asleep even after the scene
        // wakes.
        prefabs.gameObject.SetActive(false);
        hud = Obj("HUD", scene.transform).transform;

        // Passes a health of 0, so Creature adds no Health here; the Health stat made just below
        // goes through Stat and so gets a HUD bar.
        Player player = Creature<Player>("Player", scene.transform, Animal.Side.Ally, "Player", 0);
        GameObject trigger = Obj("Trigger", player.transform);
        var reachCollider = trigger.AddComponent<Collider>();
        reachCollider.isTrigger = true;
        // One reach, radius 2, shared by eat, attack, super attack, grab, recruit, fly and
        // predator; its PlayerTriggerCollider offers each entering object to the abilities on
        // itemCheckers.
        reachCollider.radius = 2;
        var reach = trigger.AddComponent<PlayerTriggerCollider>();
        // Placed 0.8 ahead of the player's origin along local z; grab uses it to hold things.
        Transform mouth = Obj("Mouth", player.transform, 0, 0, 0.8f).transform;
        Health health = Stat<Health>(player, RefreshType.None);
        Stat<Satiety>(player, RefreshType.Update);
        Stat<Oxygen>(player, RefreshType.Update).breath = Obj("Breath", hud);
        Stat<Sleepinness>(player, RefreshType.Update);
        // Endurance.Act adds regenSpeed * refreshTime, so with 2 each refresh restores twice its
        // refreshTime in endurance.
        Stat<Endurance>(player, RefreshType.Update).regenSpeed = 2;
        Stat<WeightCarry>(player, RefreshType.None);
        var swim = Passive<SwimAbility>(player, RefreshType.Update);
        swim.moveSpeed = 5;
        swim.rotateSpeed = 90;
        swim.rotateZ = true;
        swim.zRotateAngle = 20;
        swim.zRotateOffset = 0.5f;
        var sprint = Ability<SprintAbility>(player);
        sprint.disableButtonOnDeactivate = sprint.changeInteractableValue = false;
        // The Sprint button gets no click action, so "press Sprint" throws in Press; sprint is
        // driven only through the hold and release commands.
        sprint.button = Btn("Sprint", null);
        // Passive made it active because its type is Update; it is set back to inactive here so
        // the player starts awake.
        Passive<SleepAbility>(player, RefreshType.Update).active = false;
        var eat = Active<EatAbility>(player, "Eat");
        eat.trigger = reach;
        var jump = Active<JumpAbility>(player, "Jump");
        // Six multipliers, one for each of the six per-level entries that stats get in Stat.
        jump.perLevelMultiplier = new[] { 1, 1.2f, 1.4f, 1.6f, 1.8f, 2 };
        var attack = Active<AttackAbility>(player, "Attack");
        attack.triggerCollider = reach;
        // The same bar is kept in enemyBar for Hud, which prints the enemy fill only while
        // AttackAbility.ShowEnemyHealth has shown the bar.
        attack.enemyHealthBar = enemyBar = Bar("Enemy");
        enemyBar.gameObject.SetActive(false);
        var superAttack = Active<SuperAttackAbility>(player, "SuperAttack");
        superAttack.triggerCollider = reach;
        superAttack.disableAbilityItself = false;
        Cooldown(superAttack.button);
        var howl = Active<HowlAbility>(player, "Howl");
        howl.disableButtonOnDeactivate = howl.changeInteractableValue = false;
        howl.coolDown = 30;
        // The cooldown is kept so that the Howl entry below can start its timer.
        btnCd howlCd = Cooldown(howl.button);
        var grab = Active<GrabAbility>(player, "Grab");
        grab.triggerCollider = reach;
        grab.mouth = mouth;
        grab.buttonImage = grab.button.GetComponent<Image>();
        grab.grabSprite = new Sprite();
        grab.releaseSprite = new Sprite();
        grab.feedSprite = new Sprite();
        var getAllys = Active<GetAllysAbility>(player, "Recruit");
        getAllys.triggerCollider = reach;
        var makeChild = Active<MakeChildAbility>(player, "MakeChild");
        makeChild.feedsToGrow = 2;
        var fly = Passive<FlyAbility>(player, RefreshType.None);
        fly.disableAbilityItself = false;
        // Adds fly to the reach's checker list, so objects entering the reach are offered to it.
        reach.itemCheckers.Add(fly);
        Passive<PredatorAbility>(player, RefreshType.Update).triggerCollider = reach;
        var customize = Ability<CustomizeAbillity>(player);
        // The Model child carries the Animator. includeInactive is true because the scene is still
        // inactive here, and a search for active components alone would find nothing.
        customize.customs = new[] { "Skin0", "Skin1", "Skin2" }.Select(n => Obj(n, player.GetComponentInChildren<Animator>(true).transform)).ToArray();
        Btn("Fly", fly.Act);
        Btn("Land", fly.Land);
        // Replaces the entry that Active made, so a pressed Howl both acts and starts the
        // 30-second cooldown fill.
        buttons["Howl"] = (howl.button, () => { howl.Act(); howlCd.SetTimer(howl.coolDown); });

        var manager = Obj("GameManager", scene.transform).AddComponent<GameManager>();
        manager.infoText = info = Obj("Info", hud).AddComponent<Text>();
        manager.losePanel = Obj("LosePanel", hud);
        manager.losePanel.SetActive(false);
        // Placed inside the lose panel, so Press refuses it until the panel shows. Clicking it
        // brings the player back and hides the panel again.
        Btn("Resurrect", () => { health.Resurrect(); manager.losePanel.SetActive(false); }, manager.losePanel.transform);
        manager.mapMarksContainer = Obj("MapMarks", hud).transform;
        var ui = Obj("UIController", scene.transform).AddComponent<UIController>();
        ui.damageFader = fader = Obj("DamageFader", hud).AddComponent<Image>();
        // Alpha 0 makes the fader fully clear at the start; Hud reports this alpha.
        fader.color = new Color(1, 1, 1, 0);
        ui.progressIcon = Obj("ProgressIcon", hud).AddComponent<Image>();
        ui.progressFill = progressFill = Obj("ProgressFill", hud).AddComponent<Image>();
        progressFill.fillAmount = 0;

        var gamePrefabs = Obj("GamePrefabs", scene.transform).AddComponent<GamePrefabs>();
        gamePrefabs.mapMark = Obj("MapMark", prefabs);
        gamePrefabs.mapMark.AddComponent<Renderer>();
        // Index 0 is a 50-health opponent and index 1 is a 150-health boss; only index 1 gets
        // BossAbility on the next line.
        gamePrefabs.bots = new[] { Opponent("Opponent", prefabs, 50).gameObject, Opponent("Boss", prefabs, 150).gameObject };
        Ability<BossAbility>(gamePrefabs.bots[1].transform);
        gamePrefabs.allys = new[] { Ally("Ally", prefabs, Animal.Side.Neutral).gameObject };
        // The child template is on the ally side from the start, while recruitable allies start
        // neutral; its ChildAbility is required, because MakeChildAbility.Act reads it from every
        // copy.
        makeChild.childPrefab = Ally("Child", prefabs, Animal.Side.Ally).gameObject;
        Ability<ChildAbility>(makeChild.childPrefab.transform);

        var bots = Obj("BotManager", scene.transform).AddComponent<BotManager>();
        bots.bots = new List<Bot>();
        bots.maxBots = 2;
        bots.allysCount = 2;
        // The bot waypoints lie behind the origin at z -5 and -12; the ally points sit ahead at z
        // 15, two units to either side.
        bots.wayPoints = new[] { Obj("WayPoint", scene.transform, 0, 0, -5).transform, Obj("WayPoint", scene.transform, 0, 0, -12).transform };
        bots.allysPoints = new[] { Obj("AllyPoint", scene.transform, 2, 0, 15).transform, Obj("AllyPoint", scene.transform, -2, 0, 15).transform };

        Food("Food", scene.transform, 0, 5, false);
        Food("Food", scene.transform, 0.5f, 5, false);
        // The tag follows the special flag: "food" for the two plain items and "specialFood" for
        // the one at z 10.
        Food("SpecialFood", scene.transform, 0, 10, true);
        GameObject ground = Obj("Ground", scene.transform, 0, -6, 0);
        // The ground is a radius-1 collider six units below the origin, on layer 31.
        ground.layer = 31;
        ground.AddComponent<Collider>().radius = 1;
        // Each call makes one Mission: eating twice pays 50, and the other two tasks pay 100 each
        // after one success.
        Mission(scene.transform, TaskType.Eat, 2, 50);
        Mission(scene.transform, TaskType.FindFemale, 1, 100);
        Mission(scene.transform, TaskType.GetChildToAGroup, 1, 100);

        SkinsShop(scene.transform, customize);
        AbilitiesShop(superAttack);
        scene.SetActive(true);
        // Runs once the scene is awake, and again on every Shop press, so the rows show current
        // levels and prices.
        abilitiesShop.Initialize();
        // Runs after activation because FindObjectsOfType returns only active objects. Each skin
        // item found gets an entry named "Skin " plus its index, and the space keeps these entries
        // out of Hud's button list.
        foreach (SkinShopItem item in UnityEngine.Object.FindObjectsOfType<SkinShopItem>())
            buttons["Skin " + item.index] = (item.GetComponent<Button>(), item.Select);
    }

    static void SkinsShop(Transform parent, CustomizeAbillity customize)
    {
        var shop = Obj("SkinsShop", parent).AddComponent<SkinsShop>();
        shop.mainShop = true;
        shop.customize = customize;
        // The full type name of the customize ability the shop is given.
        shop.customizeName = customize.GetType().FullName;
        shop.pushSelectedSkinImages = new Image[0];
        // Three skins, priced 0, 100 and 300, each with its own minValue and maxValue range.
        shop.skins = new[] { Skin("Basic", 0, 0, 3), Skin("Striped", 100, 1, 4), Skin("Golden", 300, 2, 5) };
        // One fully wired item, with texts, an image and an outline, is handed to the shop as its
        // template.
        var item = Obj("SkinItem", shop.transform).AddComponent<SkinShopItem>();
        item.gameObject.AddComponent<Button>();
        item.shop = shop;
        item.priceText = Obj("Price", item.transform).AddComponent<Text>();
        item.stateText = Obj("State", item.transform).AddComponent<Text>();
        item.skinName = Obj("Name", item.transform).AddComponent<Text>();
        item.descriptionText = Obj("Description", item.transform).AddComponent<Text>();
        item.skinImage = Obj("Image", item.transform).AddComponent<Image>();
        item.selectedOutline = item.gameObject.AddComponent<Outline>();
        shop.templateSkin = item;
    }

    static SkinsShop.Skin Skin(string name, int price, int minValue, int maxValue)
    {
        // The description is the name plus " skin", for example "Golden skin"; every skin gets a
        // blank sprite.
        return new SkinsShop.Skin { name = name, price = price, minValue = minValue, maxValue = maxValue, sprite = new Sprite(), description = name + " skin" };
    }

    static void AbilitiesShop(SuperAttackAbility superAttack)
    {
        shopPanel = Obj("AbilitiesShop", hud);
        // The panel starts hidden, so every button inside it fails Press until Shop is pressed.
        shopPanel.SetActive(false);
        abilitiesShop = shopPanel.AddComponent<AbilitiesShop>();
        // Re-runs Initialize before toggling, so the panel always opens with fresh rows; pressing
        // Shop again hides it.
        Btn("Shop", () => { abilitiesShop.Initialize(); shopPanel.SetActive(!shopPanel.activeSelf); });
        int index = 0;
        foreach (string type in new[] { "Health", "Endurance", "JumpAbility", "GetAllysAbility" })
        {
            var row = Obj(type, shopPanel.transform).AddComponent<UpgradableAbility>();
            row.abilityTypeName = type;
            // Five prices, so a row can be upgraded five times.
            row.levelsPrices = new[] { 50, 100, 150, 200, 250 };
            row.bar = Obj("Bar", row.transform).AddComponent<Bar>();
            // One cell per price, five in all; Bar.Fill shows the first Fill of them.
            row.bar.cells = row.levelsPrices.Select(p => Obj("Cell", row.bar.transform)).ToArray();
            row.priceText = Obj("Price", row.transform).AddComponent<Text>();
            // The post-increment names the buttons "Upgrade 0" for Health through "Upgrade 3" for
            // GetAllysAbility.
            row.buyButton = Btn("Upgrade " + index++, row.Upgrade, row.transform).gameObject;
        }
        var buyable = Obj("SuperAttackAbility", shopPanel.transform).AddComponent<BuyableAbility>();
        buyable.abilityTypeName = "SuperAttackAbility";
        buyable.ability = superAttack;
        buyable.price = 150;
        buyable.priceText = Obj("Price", buyable.transform).AddComponent<Text>();
        // Buying goes through the shop's Buy with this row; the super attack is priced at 150.
        buyable.buyButton = Btn("BuyAbility 0", () => abilitiesShop.Buy(buyable), buyable.transform).gameObject;
    }

    static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        var o = new GameObject(name);
        o.transform.parent = parent;
        // The position is local to the parent; with a null parent the object sits at the root and
        // the values are world coordinates.
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    static Button Btn(string name, Action click, Transform parent = null)
    {
        // Without a parent the button goes under hud. Registering it replaces any earlier entry
        // with the same name.
        var button = Obj(name, parent ?? hud).AddComponent<Button>();
        button.gameObject.AddComponent<Image>();
        buttons[name] = (button, click);
        return button;
    }

    static btnCd Cooldown(Button button)
    {
        var cooldown = Obj("Cooldown", button.transform).AddComponent<btnCd>();
        cooldown.button = button;
        cooldown.image = cooldown.gameObject.AddComponent<Image>();
        // A fill of 0 means the overlay starts empty, with no cooldown running.
        cooldown.image.fillAmount = 0;
        return cooldown;
    }

    static StatBar Bar(string name)
    {
        // Named after the stat type, so Hud prints it as, for example, "Health=".
        var bar = Obj(name, hud).AddComponent<StatBar>();
        bar.image = bar.gameObject.AddComponent<Image>();
        bar.amountText = Obj("Amount", bar.transform).AddComponent<Text>();
        return bar;
    }

    // Each ability sits on its own child of its animal.
    static T Ability<T>(Component animal) where T : Ability, new()
    {
        // The child object is named after the ability type, for example "JumpAbility".
        return Obj(typeof(T).Name, animal.transform).AddComponent<T>();
    }

    static T Passive<T>(Component animal, RefreshType type) where T : PassiveAbility, new()
    {
        T ability = Ability<T>(animal);
        ability.type = type;
        // Only abilities refreshed on a schedule start active. Health and WeightCarry, with type
        // None, start inactive, while Satiety with Update starts active.
        ability.active = type != RefreshType.None;
        return ability;
    }

    static T Stat<T>(Component animal, RefreshType type) where T : StatAbility, new()
    {
        T stat = Passive<T>(animal, type);
        // Six per-level values, rising by 20 from 100 to 200.
        stat.perLevelStats = new[] { 100, 120, 140, 160, 180, 200 };
        // Only the player's stats get a HUD bar; a bot's Health has none.
        if (animal is Player) statBars.Add(stat.statBar = Bar(typeof(T).Name));
        return stat;
    }

    static T Active<T>(Component animal, string buttonName) where T : ActiveAbility, new()
    {
        T ability = Ability<T>(animal);
        // Press runs this action, so clicking calls Act directly.
        ability.button = Btn(buttonName, ability.Act);
        ability.buttonSprite = new Sprite();
        return ability;
    }

    static T Creature<T>(string name, Transform parent, Animal.Side side, string tag, float maxHealth) where T : Animal, new()
    {
        GameObject o = Obj(name, parent);
        o.tag = tag;
        o.AddComponent<Rigidbody>();
        o.AddComponent<Collider>();
        GameObject model = Obj("Model", o.transform);
        model.AddComponent<Animator>();
        // The model's renderer has bounds of size 1 by 1 by 2, longest along z.
        model.AddComponent<Renderer>().bounds = new Bounds { size = new Vector3(1, 1, 2) };
        T animal = o.AddComponent<T>();
        animal.side = side;
        // Health is added only for a positive maxHealth; the player passes 0 and adds its own.
        if (maxHealth > 0) Stat<Health>(animal, RefreshType.None).maxValue = maxHealth;
        return animal;
    }

    static Bot Opponent(string name, Transform parent, float maxHealth)
    {
        Bot bot = Creature<Bot>(name, parent, Animal.Side.Enemie, "Untagged", maxHealth);
        // Opponents are untagged enemies that swim at 2, slower than allies at 4 and the player at
        // 5.
        Passive<SwimAbility>(bot, RefreshType.Update).moveSpeed = 2;
        Ability<PathFindAbility>(bot);
        return bot;
    }

    static Bot Ally(string name, Transform parent, Animal.Side side)
    {
        // Every ally and child template is tagged "ally" and has 50 health.
        Bot bot = Creature<Bot>(name, parent, side, "ally", 50);
        Ability<AllyAbility>(bot);
        var swim = Passive<SwimAbility>(bot, RefreshType.Update);
        swim.moveSpeed = 4;
        swim.rotateSpeed = 90;
        // Flying is added with type None, so it starts inactive.
        Passive<FlyAbility>(bot, RefreshType.None).disableAbilityItself = false;
        Ability<PathFindAbility>(bot);
        return bot;
    }

    static void Food(string name, Transform parent, float x, float z, bool special)
    {
        GameObject o = Obj(name, parent, x, 0, z);
        // The tag tells plain food from special food.
        o.tag = special ? "specialFood" : "food";
        o.AddComponent<Collider>();
        o.AddComponent<Rigidbody>();
        Food food = o.AddComponent<Food>();
        food.size = 0.5f;
        food.isSpecial = special;
    }

    static void Mission(Transform parent, TaskType task, int count, int reward)
    {
        // The object is named after the task, for example "EatMission".
        var mission = Obj(task + "Mission", parent).AddComponent<Mission>();
        mission.task = task;
        mission.count = count;
        mission.reward = reward;
    }

    // A click as the UI makes it: only a shown, interactable button clicks.
    public static bool Press(string name)
    {
        // An unknown name, or one registered without a click such as Sprint, throws
        // ArgumentException; Program reports this as an error line.
        if (!buttons.TryGetValue(name, out var b) || b.click == null) throw new ArgumentException("no button to press: " + name);
        // Returns false without clicking while the button or any of its parents is hidden, or
        // while the button is not interactable.
        if (!b.button.gameObject.activeInHierarchy || !b.button.interactable) return false;
        b.click();
        return true;
    }

    /// <summary>
    /// Builds one status line from the objects Load wired; the shop and skin sections are added
    /// only while the shop panel is open.
    /// </summary>
    public static string Hud()
    {
        Vector3 p = Player.Instance.transform.position;
        string line = $"t={Time.time:0.00} pos=({p.x:0.0},{p.y:0.0},{p.z:0.0})";
        foreach (StatBar bar in statBars)
            line += $" {bar.gameObject.name}={bar.amountText.text.Replace(" ", "")}";
        line += $" money={GameManager.Instance.money} buttons=[";
        line += string.Join(" ", buttons.Where(b => b.Value.button.gameObject.activeInHierarchy && !b.Key.Contains(' '))
            .Select(b => b.Key + (b.Value.button.interactable ? "" : "(off)"))) + "]";
        var allies = Player.Instance.GetAbility<GetAllysAbility>().allies;
        // A group that is still null counts as 0.
        line += $" group={allies?.Count ?? 0} info=\"{info.text}\" progress={progressFill.fillAmount:0.00} fader={fader.color.a:0.00}";
        line += $" lose={(GameManager.Instance.losePanel.activeSelf ? "yes" : "no")} skin={Player.Instance.GetAbility<CustomizeAbillity>().selected}";
        if (enemyBar.gameObject.activeSelf) line += $" enemy={enemyBar.image.fillAmount:0.00}";
        var bots = BotManager.Instance.bots;
        // Prints the number of active bots over the number BotManager lists.
        line += $" bots={bots.Count(b => b.gameObject.activeSelf)}/{bots.Count} marks=[";
        // Only bots with a map mark are listed, each by its mark's colour name.
        line += string.Join(" ", bots.Where(b => b.mapMark).Select(b => Colour(b.mapMark.GetComponent<Renderer>().material.color))) + "]";
        if (!shopPanel.activeSelf) return line;
        foreach (UpgradableAbility row in shopPanel.GetComponentsInChildren<UpgradableAbility>())
            line += $" | {row.abilityTypeName} L{row.ability.level}" + (row.buyButton.activeSelf ? $" price {row.priceText.text} [Upgrade]" : " max");
        foreach (BuyableAbility row in shopPanel.GetComponentsInChildren<BuyableAbility>())
            line += $" | {row.abilityTypeName} " + (row.buyButton.activeSelf ? $"price {row.priceText.text} [Buy]" : "bought");
        // Skins are sorted by index. Each shows its state text when that text is visible, and
        // otherwise its price.
        return line + " | skins: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<SkinShopItem>().OrderBy(s => s.index)
            .Select(s => s.stateText.gameObject.activeSelf ? s.stateText.text : "price " + s.priceText.text));
    }

    static string Colour(Color c)
    {
        // Only exact red, green or yellow get their names; any other colour prints as "white".
        return c.Equals(Color.red) ? "red" : c.Equals(Color.green) ? "green" : c.Equals(Color.yellow) ? "yellow" : "white";
    }
}
