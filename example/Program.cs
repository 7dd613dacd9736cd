using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Object = UnityEngine.Object;

// The host's part: plays the arena from commands on standard input, one a line (see README),
// and prints one status line after each.
public static class Program
{
    public static void Main()
    {
        Start();
        SceneManager.sceneUnloading = () => Console.WriteLine(Status());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            try
            {
                Command(line);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("Unknown command: " + line);
            }
            Console.WriteLine(Status());
        }
    }

    // NewScene is the arena; the other scenes have no objects here
    public static void Start()
    {
        SceneManager.scenesInBuild = new[] { "NewScene", "LevelTwo", "LevelThree" };
        SceneManager.sceneLoaded = scene =>
        {
            Console.WriteLine("Scene loaded: " + scene.name);
            if (scene.name == "NewScene")
            {
                Arena.Build();
            }
        };
        Engine.Launch();
    }

    // "D 30", "D+Space 10", "wait 50" or "click NAME"
    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        if (words[0] == "click")
        {
            // A click lands between two frames: one shows the button, the next carries out what it did
            Engine.RunFrame(new KeyCode[0], false);
            Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == words[1] && Shown(b));
            if (button == null)
            {
                Console.WriteLine("No button " + words[1]);
            }
            else
            {
                button.onClick.Invoke();
            }
            Engine.RunFrame(new KeyCode[0], false);
            return;
        }
        KeyCode[] keys = words[0] == "wait" ? new KeyCode[0] : words[0].Split('+').Select(k => Enum.Parse<KeyCode>(k)).ToArray();
        int frames = words.Length > 1 ? int.Parse(words[1]) : 1;
        for (int i = 0; i < frames; i++)
        {
            Engine.RunFrame(keys, i == 0);
        }
    }

    // Time, scene, player, then every text and slider that shows
    public static string Status()
    {
        string status = $"t={Time.time:0.00} {SceneManager.GetActiveScene().name}";
        PlayerMovement player = Object.FindObjectOfType<PlayerMovement>();
        if (player != null)
        {
            status += $" | player {player.transform.position} health {player.health}";
        }
        var texts = Object.FindObjectsOfType<Text>().Where(Shown).Select(t => t.text)
            .Concat(Object.FindObjectsOfType<TMP_Text>().Where(Shown).Select(t => t.text));
        foreach (string text in texts.Where(t => !string.IsNullOrEmpty(t)))
        {
            status += $" | \"{text?.Replace("\n", " / ")}\"";
        }
        foreach (Slider slider in Object.FindObjectsOfType<Slider>().Where(Shown))
        {
            status += $" | {slider.name} {slider.value}/{slider.maxValue}";
        }
        return status;
    }

    // Shown unless a disabled canvas holds it
    static bool Shown(Component component)
    {
        for (Transform t = component.transform; t != null; t = t.parent)
        {
            Canvas canvas = t.GetComponent<Canvas>();
            if (canvas != null && !canvas.enabled)
            {
                return false;
            }
        }
        return true;
    }
}
