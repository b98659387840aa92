using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The console host: does Unity's part of loading the scenes, running the frames and feeding the
/// input. Reads one command a line: click, drag DX DY, back, wait SECONDS, quit.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        Console.WriteLine(Status());
        string line;
        while (!Engine.Quitting && (line = Console.ReadLine()) != null)
        {
            bool goOn = Command(line);
            Console.WriteLine(Status());
            if (!goOn) break;
        }
    }

    /// <summary>Sets the build list and loads the scene, anew.</summary>
    public static void Start(int buildIndex = 0)
    {
        Engine.BuildList = Scenes.BuildList();
        Engine.BeforeLoad = ShowLoadingScreen;
        Engine.Start(buildIndex);
    }

    /// <summary>Plays one command; false once the game should stop.</summary>
    public static bool Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var center = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        switch (words.Length > 0 ? words[0] : "")
        {
            case "click":
                Frame(true, center);
                Frame(false, center);
                break;
            case "drag":
                Frame(true, center);
                Frame(true, center + new Vector3(Number(words, 1), Number(words, 2), 0));
                Frame(false, center);
                break;
            case "back":
                BaseVRDevice.GetDevice().backButtonPressed = true;
                Frame(false, center);
                BaseVRDevice.GetDevice().backButtonPressed = false;
                break;
            case "wait":
                for (int i = 0; i < Math.Round(Number(words, 1) / Time.deltaTime) && !Engine.Quitting; i++)
                    Frame(false, center);
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("commands: click, drag DX DY, back, wait SECONDS, quit");
                break;
        }
        return !Engine.Quitting;
    }

    /// <summary>The active scene, the camera's yaw and pitch in degrees, and the HUD's text.</summary>
    public static string Status()
    {
        Vector3 angles = Camera.main.transform.rotation.eulerAngles;
        string status = string.Format(CultureInfo.InvariantCulture, "{0}  yaw {1:F1}  pitch {2:F1}",
            SceneManager.GetActiveScene().name, Degrees(angles.y), Degrees(angles.x > 180 ? angles.x - 360 : angles.x));
        HudInfo hud = Object.FindObjectsOfType<HudInfo>().FirstOrDefault();
        return hud == null ? status : status + "  " + hud.GetComponent<Text>().text.Replace("\n", "  ");
    }

    /// <summary>Rounded to a tenth, without a negative zero.</summary>
    static double Degrees(float angle) { return Math.Round(angle, 1) + 0.0; }

    static void Frame(bool pressed, Vector3 pointer)
    {
        Engine.Pointer(pressed, pointer);
        Engine.Step();
    }

    static float Number(string[] words, int index)
    {
        float value;
        return words.Length > index && float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
    }

    /// <summary>Prints the loading screen's text in the frame before a scene is replaced.</summary>
    static void ShowLoadingScreen()
    {
        foreach (LoadingScreen screen in Object.FindObjectsOfType<LoadingScreen>())
            if (screen.LoadingScreenText.activeSelf)
                Console.WriteLine(screen.LoadingScreenText.GetComponent<Text>().text);
    }
}
