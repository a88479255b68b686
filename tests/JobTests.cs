/*
 * Drives the loaded game scene through the SceneTest helpers, one scenario per player action, and
 * checks the results through the player's abilities, PlayerPrefs and the shown UI. Start loads the
 * scene and runs two frames. MoveTo places the player and runs one frame so the reach trigger sees
 * what is there. Press clicks a named control and fails if it is not shown or not interactable,
 * while GameScene.Press returns false so a test can assert that an action is unavailable. Money is
 * seeded through the "money" PlayerPrefs key and read back from GameManager.Instance.money, and
 * the base constructor clears prefs between tests.
 */
using System;
using System.IO;
using System.Linq;
using LANRIDOR;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// One test for each thing the game lets a player do, through the example's scene.
public class JobTests : SceneTest
{
    /// <summary>
    /// Read live, so each use reflects the position after the latest Frames call.
    /// </summary>
    static Vector3 Position => Player.Instance.transform.position;
    static int Money => GameManager.Instance.money;

    [Fact]
    public void StartShowsThePlayersStats()
    {
        // Uses GameScene.Load directly rather than Start: with no argument it ends at level 1,
        // while RuleTests passes 0 to load the menu.
        GameScene.Load();
        Frames(3);
        Assert.Equal(1, Application.loadedLevel);
        // Contains matches a substring, so other HUD fields may surround the stats.
        Assert.Contains("Health=100/100 Satiety=99/100", GameScene.Hud());
    }

    [Fact]
    public void SwimFollowsTheJoystickAndSprintForcesForward()
    {
        Start();
        // With full forward stick, 10 frames move the player about 1 unit along z.
        CrossPlatformInputManager.SetAxis("Vertical2", 1);
        Frames(10);
        Assert.InRange(Position.z, 0.9f, 1.1f);
        CrossPlatformInputManager.SetAxis("Vertical2", 0);
        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        // 50 frames of full right stick turn the yaw to about 90 degrees, so forward now points
        // along +x.
        Frames(50);
        Assert.InRange(Player.Instance.transform.eulerAngles.y, 85, 95);
        CrossPlatformInputManager.SetAxis("Horizontal", 0);
        SprintAbility sprint = Get<SprintAbility>();
        // Adding the sprint button as an activator turns sprint on, and with both axes at zero the
        // player still travels about 1 unit along x in 10 frames.
        sprint.AddActivator(sprint.button);
        Frames(10);
        Assert.InRange(Position.x, 0.9f, 1.1f);
        sprint.RemoveActivator(sprint.button);
        // After the activator is removed, x stays within the same range for 10 frames, so the
        // forward push ends with the sprint.
        Frames(10);
        Assert.InRange(Position.x, 0.9f, 1.1f);
    }

    [Fact]
    public void StatsFallRefillAndSleepRestoresSleepinness()
    {
        Start();
        Get<Endurance>().Value = 50;
        // Over 50 frames satiety and oxygen fall about 0.5, sleepinness about 0.3, and endurance
        // rises from 50 to about 52.
        Frames(50);
        Assert.InRange(Get<Satiety>().Value, 99.4f, 99.6f);
        Assert.InRange(Get<Oxygen>().Value, 99.4f, 99.6f);
        Assert.InRange(Get<Sleepinness>().Value, 99.6f, 99.8f);
        Assert.InRange(Get<Endurance>().Value, 51.9f, 52.1f);
        // The bar text is the whole number with a spaced slash.
        Assert.Equal("52 / 100", Get<Endurance>().statBar.amountText.text);
        Get<Sleepinness>().Value = 5;
        Frames(2);
        // Two frames after sleepinness drops to 5, the player can no longer swim.
        Assert.False(Get<SwimAbility>().active);
        Frames(600);
        // After 600 frames, sleepinness is back to 95 or more, swimming is active again and sleep
        // is inactive.
        Assert.InRange(Get<Sleepinness>().Value, 95, 100);
        Assert.True(Get<SwimAbility>().active);
        Assert.False(Get<SleepAbility>().active);
        Get<Satiety>().Value = 0;
        Frames(50);
        // With satiety empty, health loses about 1 over 50 frames.
        Assert.InRange(Get<Health>().Value, 98.9f, 99.1f);
    }

    [Fact]
    public void EatingFillsProgressRaisesStatsAndSpecialFoodPays()
    {
        Start();
        Get<Health>().Value = 50;
        Get<Satiety>().Value = 50;
        // Uses the food at z=8; eating it leaves two Food objects in the scene.
        MoveTo(0, 8);
        Press("Eat");
        Frames(10);
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Food>().Length);
        Assert.InRange(UIController.Instance.progressFill.fillAmount, 0.8f, 1);
        Assert.InRange(Get<Health>().Value, 60, 65);
        Assert.InRange(Get<Satiety>().Value, 75, 100);
        // Prefs start cleared, so all 200 comes from this one meal, and it moves the eat mission
        // only to progress 1.
        Assert.Equal(200, Money);
        Assert.Equal(1, UnityEngine.Object.FindObjectsOfType<Mission>().Single(m => m.task == TaskType.Eat).progress);
        // Returns false once the eaten food is gone.
        Assert.False(GameScene.Press("Eat"));
    }

    [Fact]
    public void JumpSpendsEnduranceAndSetsVelocity()
    {
        Start();
        // Checked with no frame run, so the 10 endurance cost and the velocity (5 up, 3 forward)
        // apply during the press itself.
        Press("Jump");
        Assert.Equal(90, Get<Endurance>().Value);
        Assert.Equal(5, Player.Instance.rb.velocity.y, 3);
        Assert.Equal(3, Player.Instance.rb.velocity.z, 3);
    }

    [Fact]
    public void FlyingIsCopiedByAnAllyAndTheGroundLands()
    {
        Start();
        // Two bots stand near z=15, one on each side of x, and one of them can be recruited.
        MoveTo(0, 15);
        Press("Recruit");
        Animal ally = Get<GetAllysAbility>().allies[0].animal;
        Press("Fly");
        Frames(1);
        Assert.True(Player.Instance.rb.isKinematic);
        Assert.True(ally.rb.isKinematic);
        Press("Land");
        Frames(1);
        Assert.False(Player.Instance.rb.isKinematic);
        Assert.False(ally.rb.isKinematic);
        Press("Fly");
        // Flying again and then dropping the player to y=-4 ends the flight within one frame, and
        // the rigidbody is dynamic again.
        Player.Instance.transform.position = new Vector3(0, -4, 0);
        Frames(1);
        Assert.False(Player.Instance.rb.isKinematic);
    }

    [Fact]
    public void AttackAndBoughtSuperAttackHurtTheOpponent()
    {
        Start();
        // Exactly the price of the first shop ability, as the purchase below spends it all.
        PlayerPrefs.SetInt("money", 150);
        // Eaten food is destroyed in reach and stays ahead of the opponent among the reach's objects.
        MoveTo(0, 3);
        Press("Eat");
        Frames(10);
        MoveTo(0, -3);
        Health enemy = Near(0, -5)[0].GetAbility<Health>();
        float full = enemy.Value;
        Press("Attack");
        // A plain attack takes 10 health with no frame run, and the enemy bar's fill equals the
        // health fraction.
        Assert.Equal(full - 10, enemy.Value);
        Assert.Equal(enemy.Value / enemy.maxValue, Get<AttackAbility>().enemyHealthBar.image.fillAmount);
        // Not available before the ability is bought.
        Assert.False(GameScene.Press("SuperAttack"));
        Press("Shop");
        Press("BuyAbility 0");
        Press("Shop");
        // The second Shop press closes the shop; one frame passes before the super attack is used.
        Frames(1);
        Press("SuperAttack");
        // Adds 25 damage to the earlier 10, and endurance ends at 75.
        Assert.Equal(full - 35, enemy.Value);
        Assert.Equal(75, Get<Endurance>().Value);
        // Refused straight after use.
        Assert.False(GameScene.Press("SuperAttack"));
    }

    [Fact]
    public void HowlRefillsEndurancePausesMovementAndScalesItsCooldown()
    {
        Start();
        HowlAbility howl = Get<HowlAbility>();
        // At level 2 the howl scales the button's cooldown to 50/60 of its base.
        howl.level = 2;
        Get<Endurance>().Value = 10;
        Press("Howl");
        Assert.Equal(100, Get<Endurance>().Value);
        Assert.Equal(50 / 60f, howl.button.GetComponentInChildren<btnCd>().CD_multiplier);
        CrossPlatformInputManager.SetAxis("Vertical2", 1);
        Frames(140);
        // With forward stick held, the player stays at z=0 for 140 frames and is moving again
        // within 20 more.
        Assert.Equal(0, Position.z);
        Frames(20);
        Assert.True(Position.z > 0.5f);
        Assert.False(GameScene.Press("Howl"));
        Frames(1100);
        // The howl is refused at frame 160 and available by frame 1260, so the cooldown ends
        // between those two points.
        Assert.True(GameScene.Press("Howl"));
    }

    [Fact]
    public void GrabbedFoodRidesInTheMouthUntilReleased()
    {
        Start();
        MoveTo(0, 3);
        GrabAbility grab = Get<GrabAbility>();
        Press("Grab");
        Food food = grab.foodInMouth;
        // A grabbed food is parented to the mouth, so moving the player to z=-1 carries it along.
        Assert.Same(grab.mouth, food.transform.parent);
        MoveTo(0, -1);
        Assert.Equal(grab.mouth.position.z, food.transform.position.z, 3);
        // A second Grab releases the food: it loses its parent and the mouth slot is emptied.
        Press("Grab");
        Assert.Null(food.transform.parent);
        Assert.Null(grab.foodInMouth);
    }

    [Fact]
    public void AChildFedUntilGrownJoinsTheGroup()
    {
        Start();
        MoveTo(0, 3);
        Press("MakeChild");
        Frames(2);
        // Exactly one ChildAbility exists once the two frames after MakeChild have run.
        ChildAbility child = UnityEngine.Object.FindObjectsOfType<ChildAbility>().Single();
        // Each round grabs the food and drops it again, and after two rounds the ChildAbility's
        // own GameObject is inactive.
        for (int i = 0; i < 2; i++)
        {
            Press("Grab");
            Press("Grab");
            Frames(2);
        }
        Assert.False(child.gameObject.activeSelf);
        // Stepping away and back lets the reach trigger see the grown animal as newly entered.
        MoveTo(0, -2);
        MoveTo(0, 3);
        Press("Recruit");
        Assert.True(child.GetAbility<AllyAbility>().isAlly);
        Assert.Equal(1, PlayerPrefs.GetInt("childsCount"));
        // The same 100 that a recruit yields in the allies test.
        Assert.Equal(100, Money);
    }

    [Fact]
    public void RecruitedAlliesAreLimitedSavedFollowAndComeBack()
    {
        Start();
        MoveTo(0, 15);
        GetAllysAbility getAllys = Get<GetAllysAbility>();
        Press("Recruit");
        Assert.Equal(1, PlayerPrefs.GetInt("alliesCount"));
        Assert.Equal(100, Money);
        // At group level 0 a second recruit adds nobody and shows the upgrade hint.
        Press("Recruit");
        Assert.Single(getAllys.allies);
        Assert.StartsWith("Upgrade your group", GameManager.Instance.infoText.text);
        getAllys.level = 1;
        // Leaving and returning to z=15 refreshes the trigger before the recruit at level 1.
        MoveTo(0, 0);
        MoveTo(0, 15);
        Press("Recruit");
        Assert.Equal(2, PlayerPrefs.GetInt("alliesCount"));
        MoveTo(0, 25);
        float before = (getAllys.allies[0].transform.position - Position).magnitude;
        Frames(50);
        // After 50 frames the first ally has closed more than 1 unit of its distance to the player
        // at z=25.
        Assert.True((getAllys.allies[0].transform.position - Position).magnitude < before - 1);
        // Unload keeps PlayerPrefs, since only the base constructor clears them, so the reload
        // restores both saved allies on the ally side.
        Host.Unload();
        Start();
        Assert.Equal(2, Get<GetAllysAbility>().allies.Count(a => a.isAlly && a.animal.side == Animal.Side.Ally));
    }

    [Fact]
    public void DamageFlashesDeathLosesAndResurrectRestores()
    {
        Start();
        Health health = Get<Health>();
        health.ApplyDamage(30, false);
        // The damage fader is fully opaque at once and clear again 20 frames later.
        Assert.Equal(1, UIController.Instance.damageFader.color.a);
        Frames(20);
        Assert.Equal(0, UIController.Instance.damageFader.color.a);
        MoveTo(0, 15);
        Press("Recruit");
        Get<GetAllysAbility>().allies[0].GetAbility<Health>().ApplyDamage(100, true);
        // Killing the recruited ally lowers the saved allies count to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("alliesCount"));
        health.ApplyDamage(100, false);
        Assert.False(Get<SwimAbility>().active);
        Frames(90);
        // The lose panel is still hidden 90 frames after death, and the Resurrect press 20 frames
        // later must find a shown button.
        Assert.False(GameManager.Instance.losePanel.activeSelf);
        Frames(20);
        Press("Resurrect");
        // Resurrecting sets health to 100, restores swimming and hides the panel.
        Assert.Equal(100, health.Value);
        Assert.True(Get<SwimAbility>().active);
        Assert.False(GameManager.Instance.losePanel.activeSelf);
    }

    [Fact]
    public void AnOpponentThatDiesInReachBecomesFood()
    {
        Start();
        MoveTo(0, -3);
        Bot enemy = Near(0, -5)[0];
        enemy.GetAbility<Health>().ApplyDamage(1000, true);
        Frames(2);
        // Two frames after dying, a bot in reach is retagged "food" and can then be eaten like
        // food.
        Assert.Equal("food", enemy.tag);
        Press("Eat");
        Frames(10);
        Assert.True(enemy == null);
    }

    [Fact]
    public void BotsStandAtTheirPointsWithMarksAndSwitchByDistance()
    {
        Start();
        var bots = BotManager.Instance.bots;
        Assert.Equal(6, bots.Count);
        Assert.NotEmpty(Near(0, -5));
        Assert.NotEmpty(Near(0, -12));
        // Six bots stand at fixed points, two of them near z=15 split between x=2 and x=-2.
        Assert.Equal(2, Near(2, 15).Length + Near(-2, 15).Length);
        foreach (Bot bot in bots)
        {
            Color? mark = bot.mapMark ? bot.mapMark.GetComponent<Renderer>().material.color : (Color?)null;
            // Allies carry a yellow map mark, bosses a red one, and other bots none.
            Assert.Equal(bot.GetAbility<AllyAbility>() ? Color.yellow : bot.GetAbility<BossAbility>() ? Color.red : (Color?)null, mark);
        }
        Bot marked = bots.First(b => b.mapMark);
        marked.transform.position = new Vector3(3, 0, 3);
        Frames(1);
        // One frame after its bot moves, the mark follows it.
        Assert.Equal(3, marked.mapMark.transform.position.x);
        MoveTo(0, 300);
        // At z=300 every bot is deactivated, and back at the origin all are active again.
        Assert.DoesNotContain(bots, b => b.gameObject.activeSelf);
        MoveTo(0, 0);
        Assert.All(bots, b => Assert.True(b.gameObject.activeSelf));
        Press("MakeChild");
        Frames(2);
        // A newly made child is added last to the bots list, with a green mark.
        Assert.Equal(Color.green, bots.Last().mapMark.GetComponent<Renderer>().material.color);
    }

    [Fact]
    public void UpgradesRaiseLevelsAndPurchasesUnlockForTheSkin()
    {
        Start();
        PlayerPrefs.SetInt("money", 1000);
        TextWriter console = Console.Out;
        var output = new StringWriter();
        // GameScene.Press writes "name=result" to the console, so output is captured to read that
        // line and restored before the asserts.
        Console.SetOut(output);
        Press("Shop");
        Health health = Get<Health>();
        health.Value = 50;
        Press("Upgrade 0");
        Console.SetOut(console);
        Assert.Contains("Upgrade 0=True", output.ToString());
        // Level 1 raises health to a maximum of 120 and fills it, costs 50 (1000 to 950) and is
        // saved under the key for skin 0.
        Assert.Equal(120, health.Value);
        Assert.Equal(950, Money);
        Assert.Equal(1, PlayerPrefs.GetInt("Ability_Health_skin0_level"));
        UpgradableAbility row = UnityEngine.Object.FindObjectsOfType<UpgradableAbility>()[0];
        // After one upgrade the row shows the next price, 100, and one active bar cell.
        Assert.Equal("100", row.priceText.text);
        Assert.Equal(1, row.bar.cells.Count(c => c.activeSelf));
        Press("BuyAbility 0");
        // The ability costs 150 (950 to 800); owning it clears the super attack's deactivators,
        // and a second purchase is refused.
        Assert.Equal(800, Money);
        Assert.Empty(Get<SuperAttackAbility>().deactivators);
        Assert.False(GameScene.Press("BuyAbility 0"));
        Host.Unload();
        Start();
        // Both the level and the purchase survive a reload.
        Assert.Equal(120, Get<Health>().maxValue);
        Assert.Empty(Get<SuperAttackAbility>().deactivators);
    }

    [Fact]
    public void ABoughtSkinIsSelectedSavedAndShown()
    {
        Start();
        PlayerPrefs.SetInt("money", 500);
        Press("Skin 1");
        // Skin 1 costs 100, and the selection is saved.
        Assert.Equal(400, Money);
        Assert.Equal(1, PlayerPrefs.GetInt("Customizable_CustomizeAbillity_selected"));
        Host.Unload();
        Start();
        CustomizeAbillity customize = Get<CustomizeAbillity>();
        // After the reload only the selected skin's object is active.
        Assert.Equal(new[] { false, true, false }, customize.customs.Select(c => c.activeSelf));
        Press("Skin 0");
        Press("Skin 1");
        Assert.Equal(1, customize.selected);
        // Going back to an owned skin costs nothing, so money stays at 400.
        Assert.Equal(400, Money);
    }

    [Fact]
    public void ACompletedMissionPaysOnceAndTellsThePlayer()
    {
        Start();
        for (int i = 0; i < 2; i++)
        {
            // Returning to z=0 after each meal lets the trigger see the next food at z=3 as new.
            MoveTo(0, 3);
            Press("Eat");
            Frames(10);
            MoveTo(0, 0);
        }
        // These meals pay nothing themselves, so the 50 is the eat mission's reward alone, and the
        // find-female mission stays at 0.
        Assert.Equal(50, Money);
        Assert.Equal("Mission complete! Reward: 50", GameManager.Instance.infoText.text);
        Assert.Equal(0, UnityEngine.Object.FindObjectsOfType<Mission>().Single(m => m.task == TaskType.FindFemale).progress);
    }
}
