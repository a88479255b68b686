// The start: builds the game scene and runs it frame by frame, with commands from standard input. After each
// command it prints what the screen shows.
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

// The scene is built before any input is read, because Hud reads its objects.
GameScene.Load();
string line;
while ((line = Console.ReadLine()) != null)
{
    // Empty entries are dropped, so extra spaces are harmless; a blank line leaves no words, and
    // words[0] then throws.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        Run(words);
        Console.WriteLine(GameScene.Hud());
    }
    catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
    {
        // Only these three exception types are reported, and the loop goes on to the next line;
        // any other exception ends the program.
        Console.WriteLine("error: " + (words.Length == 0 ? "empty line" : e.Message));
    }
}

static void Run(string[] words)
{
    switch (words[0])
    {
        // Only these three axis names are accepted; any other name falls through to default and
        // throws. The value is parsed with the invariant culture, so "0.5" always works.
        case "axis" when words[1] == "Horizontal" || words[1] == "Vertical" || words[1] == "Vertical2":
            CrossPlatformInputManager.SetAxis(words[1], float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture));
            break;
        case "press":
            // The rest of the words form the button name, as in "press Upgrade 0".
            if (!GameScene.Press(string.Join(" ", words, 1, words.Length - 1))) Console.WriteLine("not shown or not interactable: " + words[1]);
            break;
        // The Sprint button object serves as the activator key, so holding twice and releasing
        // once is up to SprintAbility's activator handling.
        case "hold" or "release" when words[1] == "Sprint":
            SprintAbility sprint = Player.Instance.GetAbility<SprintAbility>();
            if (words[0] == "hold") sprint.AddActivator(sprint.button);
            else sprint.RemoveActivator(sprint.button);
            break;
        case "run":
            // Runs n frames; zero or a negative n runs none, and a non-number throws
            // FormatException.
            for (int n = int.Parse(words[1]); n > 0; n--) Host.Frame();
            break;
        case "load":
            // The old scene is unloaded before the new one is built.
            Host.Unload();
            GameScene.Load();
            break;
        default:
            throw new ArgumentException("unknown command: " + string.Join(" ", words));
    }
}
