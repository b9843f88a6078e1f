/*
 * Checks the start and how-to-play screens. It covers what a fresh run of the player reads from
 * saved preferences and records to analytics, and how the buttons move between screens. It also
 * covers how the sound button mutes, a setting that outlasts the run.
 */
using Firebase.Analytics;
using UnityEngine;
using Xunit;

/// <summary>The start and how-to-play screens and their buttons.</summary>
public class ScreenTests : PlayerTests
{
    [Fact]
    public void StartScreenShowsTheSavedHighScoreAppliesTheSavedMuteAndRecordsItsEvents()
    {
        new SaveGame { HighScore = 120, IsMute = true }.Save();
        FirebaseAnalytics.Recorded.Clear();
        // The constructor started the player before these preferences were saved, so it starts
        // again to read them.
        Program.Start();
        string screen = Program.Screen();

        Assert.Contains("HighScore: 120\n", screen);
        Assert.Contains("Sound [Sprites/SoundOff]", screen);
        Assert.Equal(0, AudioListener.volume);
        // This is the exact list and order: the scene's event and screen, then the point, level
        // and time properties of a new game.
        Assert.Equal(new[] { "event StartScene EnteranceActions=Enter", "screen StartScene EnteranceActions",
            "property Point=0", "property Level=1", "property Time=30sn" }, FirebaseAnalytics.Recorded);
    }

    [Fact]
    public void ButtonsGoBetweenTheScreensEachPlayingItsButtonSoundWhileNotMuted()
    {
        string howToPlay = Run("tap HowToPlay");
        Assert.StartsWith("== how to play ==\nbuttons: Home\n", howToPlay);
        Assert.EndsWith("heard: button\n", howToPlay);
        string start = Run("tap Home");
        Assert.StartsWith("== start ==", start);
        Assert.EndsWith("heard: button\n", start);
        string game = Run("tap Start");
        Assert.StartsWith("== game ==", game);
        Assert.Equal(7, Board(game).Length);
        Assert.EndsWith("heard: button\n", game);

        Assert.EndsWith("heard: button\n", Run("tap Pause"));
        // Muting on the pause panel makes no sound, and unmuting hears the button again.
        Assert.DoesNotContain("heard", Run("tap Sound"));
        Assert.EndsWith("heard: button\n", Run("tap Sound"));

        // An unknown button only gives this message, and nothing is heard.
        Assert.Equal("There is no button Nothing on the screen.\n", Run("tap Nothing"));
        Assert.DoesNotContain("heard", Program.Screen());
    }

    [Fact]
    public void SoundOnTheStartScreenSwitchesIconAndVolumeAndANewRunStartsMuted()
    {
        string muted = Run("tap Sound");
        Assert.Contains("Sound [Sprites/SoundOff]", muted);
        Assert.DoesNotContain("heard", muted);

        // A new run reads the saved mute: the icon stays off and the volume stays at 0.
        Program.Start();
        Assert.Contains("Sound [Sprites/SoundOff]", Program.Screen());
        Assert.Equal(0, AudioListener.volume);

        string unmuted = Run("tap Sound");
        Assert.Contains("Sound [Sprites/SoundOn]", unmuted);
        Assert.Equal(1, AudioListener.volume);
        Assert.EndsWith("heard: button\n", unmuted);
    }
}
