/*
 * Drives the Home scene through its HomePage and ShowFullAds components and checks the sound
 * toggle, the navigation buttons, the quit popup and the interstitial requests. Host loads a scene
 * and runs one frame before returning the first matching component, and it holds a key for a given
 * number of frames; the level and quest tests use it too. Tests run one at a time because they
 * share static state such as PlayerPrefs, the loaded scene and the recorded AdMobAndroid lists.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Host
{
    /// <summary>A fresh scene, started, and its component of type T.</summary>
    public static T Load<T>(string scene)
    {
        Scenes.Load(scene);
        // One frame lets the new scene's components start before the search.
        Scenes.Run(1);
        return Engine.Find<T>(true)[0];
    }

    public static void Press(KeyCode key, int frames)
    {
        // The key stays held for every frame run here and is released only afterwards.
        Input.Hold(key);
        Scenes.Run(frames);
        Input.Release(key);
    }
}

public class HomeTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so saved settings are wiped before each one.
    /// </summary>
    public HomeTests() => PlayerPrefs.DeleteAll();

    [Theory]
    [InlineData(1, "SoundOff", true)]
    [InlineData(0, "SoundOn", false)]
    public void TheSavedSoundPicksIconAndPauseAndTheButtonFlipsThem(int saved, string icon, bool paused)
    {
        PlayerPrefs.SetInt("Sound", saved);
        var home = Host.Load<HomePage>("Home");
        // A saved 1 gives the SoundOff icon with audio paused, and a saved 0 gives SoundOn with
        // audio unpaused.
        Assert.Equal((icon, paused), (home.Sound.sprite.name, AudioListener.pause));
        home.ButtonSoundClicked(home.Sound);
        // One click stores 1 − saved (1 becomes 0, 0 becomes 1) and toggles the pause.
        Assert.Equal((1 - saved, !paused), (PlayerPrefs.GetInt("Sound"), AudioListener.pause));
        Assert.NotEqual(icon, home.Sound.sprite.name);
    }

    [Fact]
    public void ButtonsClickAndAskForTheirScenes()
    {
        var home = Host.Load<HomePage>("Home");
        home.ButtonMoreGameClicked();
        home.ButtonShareClicked();
        home.ButtonQuestClicked();
        Assert.Equal("Popup1", Application.LevelToLoad);
        Assert.True(AdMobAndroid.BannerHidden);
        home.ButtonPlayClicked();
        // The three earlier buttons each play Click, and ButtonPlayClicked adds none to the list
        // by this point.
        Assert.Equal(new[] { "Click", "Click", "Click" }, SoundController.Ins.Effect.Played.Select(c => c.name));
        // The switch to Level shows only after another frame.
        Scenes.Run(1);
        Assert.Equal("Level", Scenes.Current);
    }

    [Fact]
    public void TheQuitPopupOpensFromButtonAndEscapeAndAnswers()
    {
        var home = Host.Load<HomePage>("Home");
        var quit = home.GetComponent<PopupQuit>();
        Assert.False(quit.Popup.activeSelf);
        home.ButtonQuitClicked();
        Assert.True(quit.Popup.activeSelf);
        quit.NoClick();
        Assert.False(quit.Popup.activeSelf);
        // Holding Escape for one frame reopens the popup that NoClick closed.
        Host.Press(KeyCode.Escape, 1);
        Assert.True(quit.Popup.activeSelf);
        quit.RateClick();
        Assert.Equal("market://details?id=com.example.bomber", Application.URL);
        // Sound is set to 1 first so that YesClick writing 0 is visible.
        PlayerPrefs.SetInt("Sound", 1);
        quit.YesClick();
        Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
    }

    [Fact]
    public void AnInterstitialIsAskedForOnceWithAnIdAndShownWhenReady()
    {
        // The recorded lists are static and outlive earlier tests, so they are emptied first.
        AdMobAndroid.Requested.Clear();
        AdMobAndroid.Shown.Clear();
        PlayerPrefs.SetInt("isCheck", 1);
        var ads = Host.Load<ShowFullAds>("Home");
        Scenes.Run(3);
        // With isCheck set but no unit id saved, nothing is requested.
        Assert.Empty(AdMobAndroid.Requested);
        PlayerPrefs.SetString("admob_popup", "UNIT");
        ads.ShowFull();
        Scenes.Run(3);
        Assert.Equal(new[] { "UNIT" }, AdMobAndroid.Requested);
        ads.ShowFull();
        Assert.Equal(new[] { "UNIT" }, AdMobAndroid.Shown);
        // Showing uses up the loaded ad, and the next frame requests a second one.
        Assert.False(AdMobAndroid.isInterstitalReady());
        Scenes.Run(1);
        Assert.Equal(2, AdMobAndroid.Requested.Count);
    }
}
