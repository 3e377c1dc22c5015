// The start: loads the game's scene and plays it at 60 frames a second of game time, one typed command a line.
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    private const float FrameTime = 1f / 60f;

    public static void Main()
    {
        GameScene.Load();
        PlayerLoop.Frame(FrameTime);
        Console.WriteLine(ScreenText());
        Vector3 pointer = Vector3.zero;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            try
            {
                switch (words[0])
                {
                    case "press":
                    case "move":
                        pointer = new Vector3(Number(words[1]) * Screen.width, Number(words[2]) * Screen.height, 0);
                        Input.SetPointer(true, pointer);
                        PlayerLoop.Frame(FrameTime);
                        break;
                    case "release":
                        Input.SetPointer(false, pointer);
                        PlayerLoop.Frame(FrameTime);
                        break;
                    case "wait":
                        Wait(Number(words[1]));
                        break;
                    case "click":
                        if (!Click(words[1]))
                        {
                            Console.WriteLine("error: no button " + words[1] + " on screen");
                        }
                        break;
                    case "slide":
                        Find<Slider>(words[1]).value = Number(words[2]);
                        PlayerLoop.Frame(FrameTime);
                        break;
                    case "away":
                        PlayerLoop.ApplicationPause(true);
                        Thread.Sleep(TimeSpan.FromSeconds(Number(words[1])));
                        PlayerLoop.ApplicationPause(false);
                        PlayerLoop.Frame(FrameTime);
                        break;
                    case "quit":
                        return;
                    default:
                        Console.WriteLine("error: unknown command " + words[0] + " (press, move, release, wait, click, slide, away, quit)");
                        continue;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is NullReferenceException)
            {
                Console.WriteLine("error: " + line + ": " + e.Message);
            }
            Console.WriteLine(ScreenText());
        }
    }

    private static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>Runs the frames of that many seconds of game time.</summary>
    public static void Wait(float seconds)
    {
        for (int i = 0; i < Mathf.Max(1, (int)Math.Round(seconds / FrameTime)); i++)
        {
            PlayerLoop.Frame(FrameTime);
        }
    }

    /// <summary>Taps the active button of that name through the EventSystem, so that it is not a launch.</summary>
    public static bool Click(string name)
    {
        Button button = Find<Button>(name);
        if (button == null)
        {
            return false;
        }
        EventSystem.current.pointerTarget = button.gameObject;
        Input.SetPointer(true, new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
        PlayerLoop.Frame(FrameTime);
        Input.SetPointer(false, new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
        PlayerLoop.Frame(FrameTime);
        return true;
    }

    public static T Find<T>(string name) where T : Component
    {
        return Array.Find(UnityEngine.Object.FindObjectsOfType<T>(), c => c.name == name);
    }

    /// <summary>Every active text with its object's name, and every active button as [NAME].</summary>
    public static string ScreenText()
    {
        var screen = new System.Text.StringBuilder("---\n");
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            screen.Append(text.name).Append(": ").Append(text.text).Append('\n');
        }
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            screen.Append('[').Append(button.name).Append("] ");
        }
        return screen.ToString();
    }
}
