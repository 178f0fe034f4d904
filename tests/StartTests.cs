/*
 * Checks start-up and saving: the values a new player begins with, writing both arrays to prefs on
 * pause and reading them back on the next start, and choosing between a local and a cloud
 * wardrobe. It also covers the sound, music, panel and warning controls. Game.Start takes optional
 * prefs text and cloud text.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void NewPlayerStartsInTheGarageSignedIn()
    {
        Game.Start();
        Assert.Equal(10, SingletonScript.variable_bouquet[0]);
        Assert.All(Enumerable.Range(130, 15), index => Assert.Equal(240, SingletonScript.variable_bouquet[index]));
        Assert.Equal(600, Game.Cash);
        // Writing 1234 times wardrobe[156] into [151] reads back as 1234 cash, so these values are
        // kept in units of wardrobe[156]. [152] starts at exactly one unit.
        Assert.Equal(1, SingletonScript.variable_wardrobe[152] / SingletonScript.variable_wardrobe[156]);
        Assert.Equal(100, SingletonScript.variable_wardrobe[157]);
        var shown = Game.Play("show");
        Assert.StartsWith("scene SceneGarage camera 5", shown);
        Assert.Contains("guide_garage", shown);
        Assert.Contains("image_camera_move", shown);
        Assert.Contains("music_go sound", shown);
        Assert.DoesNotContain("loading_panel", shown);
        // The cloud read succeeded, so quitting writes the wardrobe to the cloud as well.
        Game.Play("quit");
        Assert.True(PlayerLoop.quit);
        // The cloud text holds the wardrobe joined with '|', as the next test builds it, starting
        // with a 0.
        Assert.StartsWith("0|", File.ReadAllText(Path.Combine(Game.folder, "SavedGames", "WARDROBECLOUD")));
    }

    [Fact]
    public void PauseSavesAndTheNextStartReadsItBack()
    {
        Game.Start();
        SingletonScript.variable_bouquet[7] = 77;
        SingletonScript.variable_wardrobe[151] = 1234 * SingletonScript.variable_wardrobe[156];
        Game.Play("pause");
        var prefs = Game.Prefs;
        // Pause writes each array as hex under these two keys.
        Assert.Contains("BOUQUETLOCAL=" + Game.Hex(SingletonScript.variable_bouquet), prefs);
        Assert.Contains("WARDROBELOCAL=" + Game.Hex(SingletonScript.variable_wardrobe), prefs);

        Game.Start(prefs);
        Assert.Equal(77, SingletonScript.variable_bouquet[7]);
        Assert.Equal(1234, Game.Cash);
    }

    [Fact]
    public void HigherCloudWardrobeReplacesTheLocalOne()
    {
        var local = new int[200];
        // wardrobe[150] is compared. Cloud 4 over local 3 takes the cloud cash of 9000, while
        // cloud 2 keeps the local 500.
        local[150] = 3; local[151] = 500; local[156] = 1;
        var cloud = (int[])local.Clone();
        cloud[150] = 4; cloud[151] = 9000;
        Game.Start("WARDROBELOCAL=" + Game.Hex(local), string.Join("|", cloud));
        Assert.Equal(9000, Game.Cash);

        cloud[150] = 2;
        Game.Start("WARDROBELOCAL=" + Game.Hex(local), string.Join("|", cloud));
        Assert.Equal(500, Game.Cash);
    }

    [Fact]
    public void SoundMusicLinksPanelsAndWarnings()
    {
        Game.Start();
        // Sound off mutes the listener and hides the music. The music setting survives a pause and
        // restart through bouquet[124].
        Game.Play("press underlying.SwitchSound");
        Assert.Equal("sound_button sprite sound_off", Game.Shown("sound_button"));
        Assert.Equal(0, AudioListener.volume);
        Assert.Null(Game.Shown("music_go"));
        Game.Play("press underlying.SwitchMusic", "press underlying.SwitchSound");
        Assert.Equal("music_button sprite music_off", Game.Shown("music_button"));
        Assert.Null(Game.Shown("music_go"));
        Game.Play("pause");
        Game.Start(Game.Prefs);
        Assert.Equal(1, SingletonScript.variable_bouquet[124]);
        Assert.Equal("music_button sprite music_off", Game.Shown("music_button"));

        Assert.Equal("OpenURL https://privacy-policy.example/privacy", Game.Play("press underlying.Privacy").Trim());
        Game.Play("press underlying.OpenPanel store_panel");
        Assert.NotNull(Game.Shown("store_panel"));
        Game.Play("press underlying.OpenPanel garage_panel");
        Assert.Null(Game.Shown("store_panel"));
        Game.Play("press underlying.ClosePanel");
        Assert.Null(Game.Shown("garage_panel"));

        // The cash warning is still shown after 44 frames and is gone on the 45th.
        Game.Play("press warning_cash.SetActive true", "frames 44");
        Assert.NotNull(Game.Shown("warning_cash"));
        Game.Play("frames 1");
        Assert.Null(Game.Shown("warning_cash"));

        // Quit writes the prefs as pause does.
        Game.Play("press underlying.Quit");
        Assert.True(PlayerLoop.quit);
        Assert.Contains("BOUQUETLOCAL=", Game.Prefs);
    }
}
