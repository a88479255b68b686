using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// The scene lives in static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an unloaded scene, cleared PlayerPrefs, a still joystick and a seeded Random.
public abstract class SceneTest
{
    protected SceneTest()
    {
        Host.Unload();
        PlayerPrefs.DeleteAll();
        Random.InitState(1);
        foreach (string axis in new[] { "Horizontal", "Vertical", "Vertical2" })
            CrossPlatformInputManager.SetAxis(axis, 0);
    }

    protected static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Host.Frame();
    }

    protected static void Start()
    {
        GameScene.Load();
        Frames(2);
    }

    // Puts the player at a place; the trigger sees what is there from the next frame.
    protected static void MoveTo(float x, float z)
    {
        Player.Instance.transform.position = new Vector3(x, 0, z);
        Frames(1);
    }

    protected static T Get<T>() where T : Ability
    {
        return Player.Instance.GetAbility<T>();
    }

    protected static Bot[] Near(float x, float z)
    {
        return BotManager.Instance.bots.Where(b => (b.transform.position - new Vector3(x, 0, z)).magnitude < 2.5f).ToArray();
    }

    protected static void Press(string name)
    {
        Assert.True(GameScene.Press(name), name + " is not shown or not interactable");
    }
}
