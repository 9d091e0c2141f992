// The console host: it does the engine's part for the scripts in src/. It starts at the select
// screen, reads typed commands as the keyboard, steps the frames and prints the state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    static bool registered;

    static void Main()
    {
        Start();
        Console.WriteLine(State());
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
            Console.WriteLine(Run(line));
    }

    /// <summary>Starts the game afresh at PlayerSelect, which loads game.game from the working folder.</summary>
    public static void Start()
    {
        if (!registered) Scenes.Register();
        registered = true;
        Engine.Reset();
        SceneManager.LoadScene("PlayerSelect");
        Engine.Step();
    }

    /// <summary>Carries out one typed command and returns the state line, or says what was wrong.</summary>
    public static string Run(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int n = 1;
        if (words.Length == 0 || words.Length > 2 || words.Length == 2 && (!int.TryParse(words[1], out n) || n < 0))
            return $"unknown command: {command}";
        switch (words[0])
        {
            case "left":
            case "right":
                Input.Press(words[0]);
                Frames(n);
                Input.Release(words[0]);
                break;
            case "wait":
                Frames(n);
                break;
            case "jump" when words.Length == 1:
                Input.Press("Jump");
                Frames(1);
                Input.Release("Jump");
                break;
            case "throw" when words.Length == 1:
                Input.Press("f");
                Frames(1);
                Input.Release("f");
                Frames(1);
                break;
            case "select" when words.Length == 2:
                // As a click on the button: the event system selects it and its OnClick calls PlayGame.
                var button = GameObject.Find(words[1]);
                var controller = Object.FindObjectsOfType<PlayerSelectController>().FirstOrDefault();
                if (button == null || controller == null) return $"no button {words[1]}";
                EventSystem.current.SetSelectedGameObject(button);
                controller.PlayGame();
                Frames(1);
                break;
            default:
                return $"unknown command: {command}";
        }
        return State();
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Step();
    }

    /// <summary>The scene, the game time, each tagged object, each text and the snowball count.</summary>
    public static string State()
    {
        var parts = new List<string> { SceneManager.GetActiveScene().name + " t=" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) };
        parts.AddRange(Object.FindObjectsOfType<Transform>().Where(t => !t.CompareTag("Untagged")).Select(t => $"{t.name} {t.position}"));
        parts.AddRange(Object.FindObjectsOfType<Text>().Select(t => $"{t.name} \"{t.text}\""));
        parts.Add($"snowballs {PlayerHandler.snowballs}");
        return string.Join(" | ", parts);
    }
}
