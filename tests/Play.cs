using System.IO;
using System.Linq;
using Start;
using UnityEngine;

/// <summary>A scene started as the start program starts it, driven by its typed commands.</summary>
public sealed class Play
{
    public readonly string Folder;
    public readonly Host Host;
    /// <summary>What the scene printed while it loaded and ran its first half second.</summary>
    public readonly string Startup;

    public Play(string scene, string folder = null)
    {
        Folder = folder ?? Directory.CreateTempSubdirectory("game-test").FullName;
        // A new run starts with the game's static settings at their first values, as a new process would.
        WoodGuyJrMainController.facebookLiked = false;
        WoodGuyJrMainController.twitterTweeted = false;
        MusicManager.MusicMaxVolume = 1f;
        SoundManager.MaxSFXVol = 1f;
        MainGameController.EnableControllerRumble = true;
        MobileControlsManager.ControlType = MobileControlsManager.EControlType.Joystick;
        LocalizationLanguage.SwitchLanguage(LocalizationLanguage.ELanguage.en);
        TextWriter console = System.Console.Out;
        StringWriter output = new StringWriter();
        System.Console.SetOut(output);
        try
        {
            Host = new Host(scene, Folder);
        }
        finally
        {
            System.Console.SetOut(console);
        }
        Startup = output.ToString();
    }

    /// <summary>Runs the commands; returns all they printed.</summary>
    public string Run(params string[] commands)
    {
        return string.Concat(commands.Select(Host.Run));
    }

    public static T Get<T>(string name)
    {
        return Host.Find(name).GetComponent<T>();
    }

    public static string Text(string name)
    {
        return Get<UILabel>(name).text;
    }

    /// <summary>Whether the screen shows a line of the named object.</summary>
    public static bool Shown(string name)
    {
        return Host.ScreenLines().Any(line => line.Value.StartsWith(name + ":"));
    }
}
