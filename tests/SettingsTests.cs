/*
 * Drives the pause menu of the "space" scene. Its settings grid is read through the labels
 * SettingsButton#1 to #7, and Buttons lists the texts of the slots on screen in order. Open starts
 * the scene and presses Start, so the root list is open. Passing an earlier Play's folder makes
 * the new scene load what that run saved. Submenus reuse the same slots, so a slot number means a
 * different entry at each level, and FaceButtonRight goes back one level.
 */
using System.IO;
using Start;
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    /// <summary>The space scene with its pause menu open on the root list.</summary>
    static Play Open(string folder = null)
    {
        Play play = new Play("space", folder);
        // The 0.1 s wait lets the menu open before labels are read.
        play.Run("button Start", "wait 0.1");
        return play;
    }

    static string Button(int number)
    {
        return Play.Text("SettingsButton#" + number);
    }

    static string[] Buttons()
    {
        // Only slots on screen count, so a submenu with fewer entries gives a shorter array.
        return Enumerable.Range(1, 7).Where(i => Play.Shown("SettingsButton#" + i)).Select(Button).ToArray();
    }

    [Fact]
    public void StartOpensThePauseMenuAndStartOrBackClosesIt()
    {
        Play play = new Play("space");
        Assert.Equal(MainGameController.EState.GamePlay, MainGameController.State);
        string output = play.Run("button Start", "wait 0.1");
        Assert.Equal(MainGameController.EState.Pause, MainGameController.State);
        Assert.Contains("[audio] MusicManager plays menu_theme", output);
        Assert.Equal(new[] { "Save Data", "Controls", "Stats", "Tutorials", "Audio", "Language", "Vibration" }, Buttons());
        Assert.Equal("Save, delete or sync your game.", Play.Text("DescriptionLabel"));

        // Selecting a slot only moves focus and changes the description; it does not open the
        // entry.
        play.Run("select SettingsButton#2");
        Assert.Equal("Choose how you steer.", Play.Text("DescriptionLabel"));
        play.Run("select SettingsButton#3");
        // Focus on Stats replaces the description with the stats panel.
        Assert.True(Play.Shown("StatsLabel") && !Play.Shown("DescriptionLabel"));

        Assert.Contains("[audio] MusicManager stops", play.Run("button Start"));
        Assert.Equal(MainGameController.EState.GamePlay, MainGameController.State);
        Assert.False(Play.Shown("PauseTitle"));
        // Once reopened, the back button closes the menu just as Start does.
        play.Run("wait 0.1", "button Start", "wait 0.1", "button FaceButtonRight");
        Assert.False(Play.Shown("PauseTitle"));
        Assert.Equal(MainGameController.EState.GamePlay, MainGameController.State);
    }

    [Fact]
    public void SaveDeleteWithConfirmAndCloudSaveThenLoadBringsTheVolumeBack()
    {
        Play play = Open();
        string file = Path.Combine(play.Folder, "SaveData.dat");
        play.Run("click SettingsButton#1");
        Assert.Equal(new[] { "Save Now", "Delete Save Data", "Cloud Save", "Cloud Load" }, Buttons());
        // In the Save Data submenu, slot 1 is Save Now, and it writes SaveData.dat.
        play.Run("click SettingsButton#1");
        Assert.True(File.Exists(file));

        play.Run("click SettingsButton#2");
        Assert.Equal("Delete your save data? This can't be undone.", Play.Text("CancelConfirmLabel"));
        play.Run("click CancelButton");
        Assert.True(File.Exists(file) && !Play.Shown("CancelConfirmLabel"));
        // Delete needs the confirm step; cancel keeps the file.
        play.Run("click SettingsButton#2", "click ConfirmButton");
        Assert.False(File.Exists(file));

        // The volume is set to 0.3 before the cloud save and 0.9 before the load, so reading 0.3
        // at the end shows the load restored it.
        MusicManager.MusicMaxVolume = 0.3f;
        play.Run("click SettingsButton#3");
        Assert.Equal("Your game is saved to the cloud.", Play.Text("CloudSyncUILabel"));
        // The sync panel hides the grid until it is closed.
        Assert.False(Play.Shown("SettingsButton#1"));
        play.Run("click CloudSyncUICloseButton");
        Assert.True(Play.Shown("SettingsButton#1") && !Play.Shown("CloudSyncUILabel"));

        MusicManager.MusicMaxVolume = 0.9f;
        play.Run("click SettingsButton#4");
        Assert.Equal("Your game is loaded from the cloud.", Play.Text("CloudSyncUILabel"));
        Assert.Equal(0.3f, MusicManager.MusicMaxVolume);
    }

    [Fact]
    public void MobileControlsSkipTheMergedTypesAndVibrationToggles()
    {
        Play play = Open();
        play.Run("click SettingsButton#2");
        Assert.Equal(new[] { "Touch Controls" }, Buttons());
        // Focus moved to the first slot before it was re-inited: the panel shows once focus comes back to it.
        play.Run("select SettingsGrid", "wait 0.1");
        Assert.Equal("Joystick", Play.Text("MobileControlName"));

        MobileControlsManager.EControlType[] merged = { MobileControlsManager.EControlType.Merged, MobileControlsManager.EControlType.Merged_2 };
        for (int i = 0; i < 4; i++)
        {
            play.Run("click MobileControlNext");
            // Four Next clicks never land on either merged type and come back to Joystick, so the
            // cycle has four entries.
            Assert.DoesNotContain(MobileControlsManager.ControlType, merged);
        }
        Assert.Equal(MobileControlsManager.EControlType.Joystick, MobileControlsManager.ControlType);
        play.Run("click MobileControlPrevious");
        // Previous wraps from Joystick to Tilt, and two more steps reach TouchToMove.
        Assert.Equal(MobileControlsManager.EControlType.Tilt, MobileControlsManager.ControlType);
        Assert.Equal("Tilt", Play.Text("MobileControlName"));
        play.Run("click MobileControlPrevious", "click MobileControlPrevious");
        Assert.Equal(MobileControlsManager.EControlType.TouchToMove, MobileControlsManager.ControlType);

        // Back to the root list, where slot 7 is vibration; the first click turns rumble off.
        play.Run("button FaceButtonRight", "click SettingsButton#7");
        Assert.False(MainGameController.EnableControllerRumble);
        Assert.Equal("Vibration: Turn On", Button(7));
        // Turning rumble back on gives a 0.8-strength, half-second rumble.
        Assert.Contains("[pad] rumbles at 0.8 for 0.5 s", play.Run("click SettingsButton#7"));
        Assert.Equal("Vibration: Turn Off", Button(7));
    }

    [Fact]
    public void AudioSlidersShowSaveAndReadBackTheVolumes()
    {
        Play play = Open();
        play.Run("select SettingsButton#5");
        Assert.Equal(1f, Play.Get<UISlider>("SFXSlider").value);
        // set_value is sent to the slider directly, and it updates MaxSFXVol and writes the save.
        play.Run("click SettingsButton#5", "send SFXSlider set_value 0.25");
        Assert.Equal(0.25f, SoundManager.MaxSFXVol);
        Assert.True(File.Exists(Path.Combine(play.Folder, "SaveData.dat")));

        // The static is reset before reloading, so 0.25 on the slider afterwards must come from
        // the save.
        SoundManager.MaxSFXVol = 1f;
        play = Open(play.Folder);
        play.Run("select SettingsButton#5");
        Assert.Equal(0.25f, Play.Get<UISlider>("SFXSlider").value);
        Assert.Equal("Sound Effects", Play.Text("SFXLabel"));
    }

    [Fact]
    public void LanguageRelabelsTheMenuAndBackFocusesTheEntryThatOpenedIt()
    {
        Play play = Open();
        play.Run("click SettingsButton#6");
        Assert.Equal(new[] { "English", "French", "German", "Spanish", "Japanese", "Chinese", "Korean" }, Buttons());
        // Picking French relabels the list at once, so English now reads Anglais.
        play.Run("click SettingsButton#2");
        Assert.Equal("Français", Button(2));
        Assert.Equal("Anglais", Button(1));
        play.Run("click SettingsButton#3");
        Assert.Equal("Deutsch", Button(3));

        play.Run("button FaceButtonRight");
        // Going back shows the root list in German, with focus on slot 6, the Language entry that
        // opened the submenu.
        Assert.Equal(new[] { "Speicherstand", "Steuerung", "Statistiken", "Tutorials", "Audio", "Sprache", "Vibration" }, Buttons());
        Assert.Same(Host.Find("SettingsButton#6"), UICamera.selectedObject);
        Assert.Equal(SettingsMenuUIManager.ESettingFunction.Language, UICamera.selectedObject.GetComponent<SettingsMenuButton>().Function);
    }

    [Fact]
    public void StoreCheatsAndSaveAndQuit()
    {
        Play play = Open();
        play.Run("click StoreButton");
        // The store panel hides the grid until it is closed.
        Assert.True(Play.Shown("StoreUILabel") && !Play.Shown("SettingsButton#1"));
        play.Run("click StoreUICloseButton");
        Assert.True(Play.Shown("SettingsButton#1") && !Play.Shown("StoreUILabel"));

        play.Run("click CheatButton");
        Assert.True(Play.Shown("CheatMenuLabel"));

        play.Run("click QuitButton", "click CancelButton");
        // Cancelling the quit dialog leaves the host running.
        Assert.False(play.Host.Quit);
        string output = play.Run("click QuitButton", "click ConfirmButton");
        Assert.Contains("[application] quits", output);
        Assert.True(play.Host.Quit);
        // Confirming the quit also writes the save file.
        Assert.True(File.Exists(Path.Combine(play.Folder, "SaveData.dat")));
    }
}
