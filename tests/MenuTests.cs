/*
 * Tests of the splash, the main menu and the shared services it reaches: ads, leaderboard, links,
 * translation, sound and saving. Most tests open the menu through the shared start and press its
 * buttons with call commands. They then check what was logged as sound, music, ad, url or
 * leaderboard lines, or read panels, colors and PlayerPrefs. Some build only SPLASH to reach the
 * service singletons without a menu.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void splashShowsTheViewPlaysMusicThenDimsIntoTheMenu()
    {
        Engine.Build("SPLASH");
        // At 0.05 s there is no canvas yet, lastLevel is saved as 0 and the menu music has
        // started. The canvas appears by 1.25 s with the dim clear.
        run("wait 0.05");
        Assert.Null(GameObject.Find("canvas"));
        Assert.Equal(0, PlayerPrefs.GetInt("lastLevel", -1));
        Assert.Contains("music mMenu1", log);
        run("wait 1.2");
        Assert.NotNull(GameObject.Find("canvas"));
        Assert.Equal(0, find<Image>("dim").color.a);
        run("wait 4.5");
        // The dim is more than half dark by 5.75 s while still in SPLASH. The menu is loaded by
        // 6.25 s and clear again 1.2 s later.
        Assert.True(find<Image>("dim").color.a > 0.5f);
        Assert.Equal("SPLASH", scene());
        run("wait 0.5");
        Assert.Equal("MENU", scene());
        run("wait 1.2");
        Assert.Equal(0, find<Image>("dim").color.a);
    }

    [Fact]
    public void playDimsIntoTheMapAndRequestsARewardedVideo()
    {
        open("MENU");
        run("call pMainMenu bPlay", "wait 0.5");
        Assert.Equal("LOCATION", scene());
        Assert.Contains("sound mClick01", log);
        Assert.True(pAds.ADS.hasRewarded());
        Assert.DoesNotContain(log, l => l.StartsWith("ad interstitial"));
    }

    [Fact]
    public void fromTheSecondLaunchPlayShowsTheInterstitialOncePerRun()
    {
        // A launchNum of 1 means a later launch. Play shows one interstitial, and a second Play in
        // the same run shows none.
        PlayerPrefs.SetInt("launchNum", 1);
        open("MENU");
        run("call pMainMenu bPlay", "wait 0.3");
        Assert.Equal("LOCATION", scene());
        Assert.Equal(1, count("ad interstitial interstitial shown"));
        Assert.Equal(0, find<Image>("dim").color.a);
        run("call pLocation bBack", "wait 0.5", "call pMainMenu bPlay", "wait 0.5");
        Assert.Equal("LOCATION", scene());
        Assert.Equal(1, count("ad interstitial interstitial shown"));
    }

    [Fact]
    public void panelsOpenWithTheirShowClipAndCloseAtTheEndOfTheHideClip()
    {
        open("MENU");
        foreach (string p in new[] { "Options", "Info", "GDPR" })
        {
            // Each panel object is the lower-case button name, except GDPR, which keeps its
            // capitals.
            string name = p == "GDPR" ? p : p.ToLower();
            log.Clear();
            run("call pMainMenu show" + p);
            Assert.NotNull(GameObject.Find(name));
            // The panel is still there 0.2 s after hide and gone by 0.4 s. The log holds exactly
            // show anim, click, hide anim, click.
            run("call pMainMenu hide" + p, "wait 0.2");
            Assert.NotNull(GameObject.Find(name));
            run("wait 0.2");
            Assert.Null(GameObject.Find(name));
            Assert.Equal(new[] { "anim " + name + " a" + p + "Show", "sound mClick01", "anim " + name + " a" + p + "Hide", "sound mClick01" }, log);
        }
    }

    [Fact]
    public void mutesAreSavedTintedSilenceAndShowAgainAtTheNextStart()
    {
        open("MENU");
        AudioSource music = GameObject.Find("main").GetComponent<AudioSource>();
        Image bMusic = pMainMenu.MENU.bMusic.GetComponent<Image>();
        // Tint of a muted button, given as 0–255 channels scaled to Unity's 0–1 range.
        Color red = new Color(164, 82, 82, 255) / 255;
        run("call pMainMenu muteMusic", "call pMainMenu muteSound");
        Assert.Equal(red, bMusic.color);
        Assert.Equal(0, music.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("isMuteSound"));
        log.Clear();
        run("call pMainMenu showOptions");
        Assert.DoesNotContain(log, l => l.StartsWith("sound"));

        // After a fresh open both tints come back from the saved flags. The music plays, but at
        // volume 0.
        open("MENU");
        Assert.Equal(red, pMainMenu.MENU.bMusic.GetComponent<Image>().color);
        Assert.Equal(red, pMainMenu.MENU.bSound.GetComponent<Image>().color);
        music = GameObject.Find("main").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Equal(0, music.volume);

        run("call pMainMenu muteMusic", "call pMainMenu muteSound");
        Assert.Equal(Color.white, pMainMenu.MENU.bMusic.GetComponent<Image>().color);
        Assert.Equal(Color.white, pMainMenu.MENU.bSound.GetComponent<Image>().color);
        Assert.Equal(1, music.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("isMuteMusic"));
        // Sound stays muted until the second toggle, so the two toggles log one click between
        // them.
        Assert.Equal(1, count("sound mClick01"));
    }

    [Fact]
    public void linksOpenTheirUrls()
    {
        open("MENU");
        foreach (string b in new[] { "bTw", "bFb", "bRenvivanCom", "bGDPRGoogle", "bGDPRRenvivan" }) run("call pMainMenu " + b);
        run("call pMainMenu bPlay", "wait 0.5");
        foreach (string b in new[] { "bRate", "bAP1", "bAP2", "bDWS1", "bDWS2" }) run("call pLocation " + b);
        // The expected addresses are read from the url lines of the log, in the order the buttons
        // were pressed on the menu and then on the map.
        Assert.Equal(new[] {
            "url https://twitter.com/ExampleStudioGames", "url https://facebook.com/ExampleStudioGames",
            "url http://www.studio.example", "url https://www.google.com/about/company/user-consent-policy.html",
            "url http://www.studio.example/pp.html", "url market://details?id=com.renvivan.EDGE",
            "url market://details?id=com.renvivan.AmigoPancho1G", "url market://details?id=com.renvivan.AmigoPancho2G",
            "url market://details?id=com.renvivan.dws", "url market://details?id=com.renvivan.dws2pb" },
            log.Where(l => l.StartsWith("url ")));
    }

    [Fact]
    public void leaderboardShowsAndAFinishedLevelReportsTheTotalOfStars()
    {
        open("MENU");
        run("call pMainMenu bPlayCenter");
        Assert.Contains("leaderboard shown", log);
        PlayerPrefs.SetInt("levelCompleted1", 1);
        PlayerPrefs.SetInt("levelsCompleted", 1);
        PlayerPrefs.SetInt("turns#1", 2);
        PlayerPrefs.SetInt("turns2#1", 2);
        PlayerPrefs.SetInt("turns3#1", 1);
        open("LEVEL01_02");
        pGame.GAME.win();
        // The total is 5: two stars from the saved level 1, whose best equals turns2#1 but not
        // turns3#1, and three from level 2 just won.
        Assert.Contains("leaderboard totalStars score 5", log);
    }

    [Fact]
    public void removeAdsIsSavedSoundsOnceInHalfASecondAndStopsInterstitials()
    {
        PlayerPrefs.SetInt("launchNum", 1);
        open("MENU");
        run("call pMainMenu bRemoveAds");
        Assert.Contains("sound mClick03", log);
        // Three purchases in a row play the achievement sound once. One more after 0.6 s plays it
        // again, so the sound is held back for about half a second.
        for (int i = 0; i < 3; i++) pMainMenu.MENU.removeAdsPurchased();
        Assert.Equal(1, PlayerPrefs.GetInt("removeAds"));
        Assert.Equal(1, count("sound mAchieve01"));
        run("wait 0.6");
        pMainMenu.MENU.removeAdsPurchased();
        Assert.Equal(2, count("sound mAchieve01"));
        run("call pMainMenu bPlay", "wait 0.5");
        Assert.Equal("LOCATION", scene());
        Assert.DoesNotContain(log, l => l.StartsWith("ad interstitial"));
        open("MENU");
        Assert.Null(pAds.ADS.interstitial);
    }

    [Fact]
    public void translationGivesSpanishOrTheKey()
    {
        Engine.Build("SPLASH");
        Assert.Equal("cargando...", pLoc.LOC.loc("loading..."));
        Assert.Equal("'Toque' para cambiar la dirección", pLoc.LOC.loc("'Tap' to change direction"));
        // A key with no translation comes back unchanged.
        Assert.Equal("Play", pLoc.LOC.loc("Play"));
    }

    [Fact]
    public void musicKeepsOrReplacesItsTrackAndEachSoundGetsASourceForItsLength()
    {
        Engine.Build("SPLASH");
        run("wait 0.1");
        GameObject main = GameObject.Find("main");
        AudioSource music = main.GetComponent<AudioSource>();
        pMedia.media().playMusic("mMenu1");
        Assert.Same(music, main.GetComponent<AudioSource>());
        pMedia.media().playMusic("mDrag", 0.5f);
        // Switching to a different track destroys the old AudioSource, which then converts to
        // false. Playing the same track keeps the old one.
        Assert.False(music);
        music = main.GetComponent<AudioSource>();
        Assert.Equal(("mDrag", 0.5f, true), (music.clip.name, music.volume, music.loop));
        pMedia.media().playClick(main);
        pMedia.media().playClick2(main);
        // Each click adds its own source, the second at volume 0.75. By 0.15 s both are removed
        // and only the music source remains.
        Assert.Equal(3, main.GetComponents<AudioSource>().Length);
        Assert.Equal(0.75f, main.GetComponents<AudioSource>()[2].volume);
        run("wait 0.15");
        Assert.Single(main.GetComponents<AudioSource>());
        pMedia.media().pauseMusic();
        Assert.Equal(0, music.volume);
        pMedia.media().continueMusic();
        Assert.Equal(1, music.volume);
    }

    [Fact]
    public void saverKeepsIntsAndFloatsAndClears()
    {
        Engine.Build("SPLASH");
        pSaver s = pSaver.saver();
        s.saveInt("a", 7);
        s.saveFloat("b", 2.5f);
        // Keys never saved load as 0 and 0f.
        Assert.Equal((7, 2.5f, 0, 0f), (s.loadInt("a"), s.loadFloat("b"), s.loadInt("c"), s.loadFloat("c")));
        s.clearKey("a");
        Assert.Equal(0, s.loadInt("a"));
        s.clearAll();
        Assert.Equal(0f, s.loadFloat("b"));
    }

    [Fact]
    public void menuCameraFitsTheScreenShapeAndStarsBlink()
    {
        Screen.height = 2400;
        open("MENU");
        // The field of view is 60·√(aspect/1.775), with aspect 2400/1080 ≈ 2.222. That gives
        // 60·√1.252 ≈ 67.13.
        Assert.Equal(60 * Mathf.Pow(2400f / 1080 / 1.775f, 0.5f), Camera.main.fieldOfView, 3);
        Transform star = GameObject.Find("star0").transform;
        float max = 0;
        bool back = false;
        // Runs up to 420 frames, 7 s, until the star has grown past scale 10 and shrunk back to 1
        // or less.
        for (int i = 0; i < 420 && !back; i++)
        {
            run("wait 0.0166667");
            max = System.Math.Max(max, star.localScale.x);
            back = max > 10 && star.localScale.x <= 1;
        }
        Assert.True(back);
    }
}
