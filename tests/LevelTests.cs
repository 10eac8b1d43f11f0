/*
 * Scenario tests for level play. Each test builds either a named level through open or a text
 * layout through play, advances it with wait, tap, swipe and call commands, and asserts on state
 * read from the singletons pGame.GAME, pHero.HERO and pCam.CAM. Several tests check two or three
 * scenes by calling play or open again. Those calls reset the engine, so a hero or component taken
 * from an earlier scene must not be used afterwards. Saved prefs survive these calls and are
 * cleared only when a test starts.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Gives the component's own down direction in world space. The tests compare it with axis
    /// vectors to tell which face the body now stands on.
    /// </summary>
    static Vector3 down(Component c) { return c.transform.rotation * Vector3.down; }

    [Fact]
    public void cameraFliesToTheExitHoldsFliesBackAndATapReturnsItAndStartsTheHero()
    {
        open("LEVEL01_01");
        Transform cam = GameObject.Find("camera").transform;
        Vector3 home = cam.localPosition;
        // The camera is still home at 3.9 seconds. Six seconds later the game is paused and the
        // camera is looking at the exit.
        run("wait 3.9");
        Assert.True(home == cam.localPosition);
        run("wait 6");
        Assert.True(pGame.GAME.isPaused);
        Vector3 exit = pExit.EXIT.transform.position, atExit = cam.localPosition;
        // An angle under one degree between the camera's forward and the line to the exit means it
        // is aimed at the exit, not only near it.
        Assert.True(Vector3.Angle(cam.rotation * Vector3.forward, exit - cam.position) < 1);
        run("wait 2");
        Assert.True(atExit == cam.localPosition);
        // until steps at most 900 frames of 1/60 s, which is 15 seconds, before its own assert. A
        // camera that never comes back fails here.
        until(() => cam.localPosition == home);
        run("wait 2.5");
        Assert.True(home == cam.localPosition);
        run("wait 1");
        // After the flight back and a further 2.5 s hold, the camera leaves home again while the
        // hero has still not started. The tap below brings it back and starts the hero.
        Assert.NotEqual(home, cam.localPosition);
        Assert.False(pHero.HERO.isStart);
        run("tap", "wait 3");
        Assert.True(home == cam.localPosition);
        Assert.Equal((false, true), (pGame.GAME.isPaused, pHero.HERO.isStart));
        Assert.NotNull(GameObject.Find("finger"));
    }

    [Fact]
    public void manualLookRisesShowsTheHintOrbitsOnASwipeAndReturns()
    {
        pHero hero = play("#####");
        Transform cam = GameObject.Find("camera").transform;
        Vector3 home = cam.localPosition;
        run("call pCam observe 0", "wait 1");
        Assert.True(pGame.GAME.isPaused);
        Assert.NotNull(GameObject.Find("swipeToObserve"));
        Vector3 risen = cam.localPosition, center = GameObject.Find("sphere").transform.position;
        Assert.True(risen.magnitude > home.magnitude);
        // A tap and then a 300-pixel horizontal swipe orbit the risen camera. The next check adds
        // risen to the hero position as the risen camera's world position and asks that its
        // distance to the sphere stays within 0.2.
        run("tap", "swipe 300 0", "wait 0.5");
        Assert.True(pCam.CAM.isObserve);
        Assert.True((cam.localPosition - risen).magnitude > 1);
        Assert.InRange((cam.position - center).magnitude - (risen + hero.transform.position - center).magnitude, -0.2f, 0.2f);
        run("call pCam returnCam", "wait 3");
        Assert.Null(GameObject.Find("swipeToObserve"));
        Assert.Equal((false, false), (pGame.GAME.isPaused, pCam.CAM.isObserve));
        Assert.True((cam.localPosition - home).magnitude < 0.2f);
    }

    [Fact]
    public void blocksBetweenTheCameraAndThePlayingHeroTurnSeeThroughForAFrame()
    {
        pHero hero = play("##########");
        // The block goes halfway from a point 3.5 units ahead of the hero along z to the camera,
        // so it sits between them.
        Vector3 from = hero.transform.position + Vector3.forward * 3.5f;
        Vector3 at = from + (GameObject.Find("camera").transform.position - from) / 2;
        Scenes.block(typeof(pGroundA), GameObject.Find("level"), at.x, at.y, at.z);
        Renderer wall = find<Renderer>("pGroundA");
        run("wait 0.05");
        Assert.Equal(0.3f, wall.material.color.a);
        // One frame after the block is hidden, its alpha is back to 1. The 0.3 tint therefore
        // holds only for the frames in which the block is in the way.
        wall.gameObject.SetActive(false);
        run("wait 0.0166667");
        Assert.Equal(1f, wall.material.color.a);
    }

    [Fact]
    public void heroRollsOverEdgesTurnsOnATapLeavesFadingTracesAndSquashes()
    {
        // A saved completed level is set before play. The refused-turns test shows that on a fresh
        // save the finger hint is up and changes how taps are taken.
        PlayerPrefs.SetInt("levelsCompleted", 1);
        pHero hero = play("##,##");
        run("wait 0.1");
        Transform body = hero.transform.GetChild(0);
        Assert.NotEqual(1f, body.localScale.y);
        // The squash keeps x equal to 1/y^0.35. For example, y = 0.8 gives x ≈ 1.081.
        Assert.Equal(1 / Mathf.Pow(body.localScale.y, 0.35f), body.localScale.x, 4);
        Transform traces = GameObject.Find("traces").transform;
        Assert.True(traces.childCount > 2);
        Renderer first = traces.GetChild(0).GetComponent<Renderer>();
        Assert.Equal((1f, 0.5f, 0f), (first.material.color.r, first.material.color.g, first.material.color.b));
        Assert.True(first.material.color.a < 1);
        run("tap");
        // A tap flips dir from 1 to -1 and counts one turn. The roll that follows leaves the hero
        // standing with its down along world back, at z = 2.
        Assert.Equal((-1, 1), (hero.dir, hero.turns));
        until(() => hero.isRotate);
        until(() => !hero.isRotate);
        Assert.True(down(hero) == Vector3.back);
        Assert.Equal(2, hero.transform.position.z, 3);
        // A destroyed Unity object converts to false. So by the end of the roll the oldest trace
        // has faded out and been removed.
        Assert.False(first);
    }

    [Fact]
    public void turnsAreRefusedWithoutTheFingerOnIceOnGlassWhilePausedAndInTheAir()
    {
        pHero hero = play("####");
        Assert.True(pGame.GAME.isFinger);
        run("tap", "tap");
        Assert.Equal(1, hero.turns);
        Assert.False(GameObject.Find("finger"));

        PlayerPrefs.SetInt("levelsCompleted", 1);
        hero = play("#IIGG###");
        foreach (var on in new System.Func<bool>[] { () => hero.lastIce, () => hero.lastGlass && !hero.lastIce })
        {
            until(on);
            run("tap");
            Assert.Equal((1, 0), (hero.dir, hero.turns));
        }
        until(() => !hero.lastGlass);
        pGame.GAME.isPaused = true;
        run("tap");
        pGame.GAME.isPaused = false;
        Assert.Equal(0, hero.turns);
        // Lifting the hero 3 units puts it in the air for the tap that follows the 0.1 s wait.
        hero.transform.position += Vector3.up * 3;
        run("wait 0.1", "tap");
        Assert.True(hero.isInAir);
        Assert.Equal(0, hero.turns);
    }

    [Fact]
    public void aMinionFallingAlongItsDownDiesAfter150TicksAndAStuckOneAfter40()
    {
        pHero hero = play("#");
        // Rotated 90° about z, the hero's down becomes world +x. It falls sideways along x away
        // from the level while y stays 1.
        hero.transform.position = new Vector3(0, 1, -5);
        hero.transform.rotation = Quaternion.Euler(0, 0, 90);
        run("wait 2.9");
        Assert.False(hero.isDead);
        Assert.True(hero.transform.position.x > 20);
        Assert.Equal(1, hero.transform.position.y, 3);
        // It is still alive at 2.9 s and dead by 5.1 s, tinted dark with grayscale under 0.2.
        run("wait 0.2", "wait 2");
        Assert.True(hero.isDead);
        Assert.True(hero.transform.GetChild(0).GetComponent<Renderer>().material.color.grayscale < 0.2f);

        // A hard block at x = 2 stands in the hero's way. After it passes x 0.99 it lives through
        // 0.7 s and is dead 0.2 s later.
        hero = play("###", (typeof(pHard), 2, 1, 0));
        until(() => hero.transform.position.x > 0.99f);
        run("wait 0.7");
        Assert.False(hero.isDead);
        run("wait 0.2");
        Assert.True(hero.isDead);
    }

    [Fact]
    public void iceSpeedsTheMinionAndGlassLetsItSlideThenShatters()
    {
        // The moveSpeed is 9 on ice and back to 4 after it, with the drag and erase sounds logged.
        // The glass component converts to false once destroyed, which happens after the hero has
        // passed x 5.5 still on the ground.
        pHero hero = play("#III#G,     #");
        until(() => hero.lastIce);
        Assert.Equal(9, hero.moveSpeed, 3);
        Assert.Contains("sound mDrag", log);
        until(() => !hero.lastIce);
        Assert.Equal(4, hero.moveSpeed, 3);
        Assert.Contains("sound mErase", log);
        until(() => hero.lastGlass);
        pGlass glass = find<pGlass>("pGlass");
        until(() => hero.transform.position.x > 5.5f);
        Assert.True(hero.isOnGround);
        until(() => !glass);
        Assert.False(hero.lastGlass);
    }

    [Fact]
    public void bridgeExtendsMagicRemovesTheBlockBehindAndGroundBSpins()
    {
        pHero hero = play("##", (typeof(pBridge), 5.5f, 0, 0));
        GameObject.Find("pBridge").transform.localScale = new Vector3(8, 1, 1);
        run("wait 5");
        // The bridge scaled to 8 long leaves copies 8 apart at 5.5, 13.5 and 21.5, end to end, and
        // the hero walks past x 18 along them.
        Assert.Equal(new[] { 5.5f, 13.5f, 21.5f }, UnityEngine.Object.FindObjectsOfType(typeof(pBridge)).Select(b => ((pBridge)b).transform.position.x));
        Assert.True(hero.transform.position.x > 18);

        hero = play("##M");
        until(() => hero.lastFloorBlock is pMagic);
        // Standing on the magic block leaves a single pHard, while the magic block itself is still
        // there 0.1 s later.
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(pHard)));
        run("wait 0.1");
        Assert.NotNull(GameObject.Find("pMagic"));

        hero = play("#b");
        until(() => hero.isSpin);
        until(() => !hero.isSpin);
        // After a ground B spin, the hero's right points along world left, a half turn.
        Assert.True(hero.transform.rotation * Vector3.right == Vector3.left);
    }

    [Fact]
    public void aBlockInFrontStopsTheFloorUpdateUnlessItIsGroundAAndASideRollTurnsAroundAHardEdge()
    {
        // A block slightly ahead at x 1.05, one level up, leaves lastFloorBlock null for a pHard.
        // For a pGroundA the floor keeps updating.
        pHero hero = play("##", (typeof(pHard), 1.05f, 1, 0));
        run("wait 0.1");
        Assert.Null(hero.lastFloorBlock);
        hero = play("##", (typeof(pGroundA), 1.05f, 1, 0));
        run("wait 0.1");
        Assert.NotNull(hero.lastFloorBlock);

        hero = play("##,  #");
        hero.transform.position = new Vector3(0, 1, 0.3f);
        until(() => hero.isSideRotate);
        // Starting 0.3 off the row's centre line, the hero rolls sideways about the point (2.5,
        // 0.5, 0.5) and ends with its down along world forward.
        Assert.Equal(new Vector3(2.5f, 0.5f, 0.5f), hero.minionA.pointSideRotation);
        until(() => !hero.isRotate);
        Assert.True(down(hero) == Vector3.forward);
    }

    [Fact]
    public void anAutoDirEnemyTurnsAtRandomAndAGhostMovesWhilePaused()
    {
        PlayerPrefs.SetInt("levelsCompleted", 1);
        pEvil evil = null, ghost = null;
        open("T", () =>
        {
            // The empty strings leave gaps between the three block rows. The minions are placed on
            // the rows at z 2 and 4.
            Scenes.level(2, new[] { "########", "", "########", "", "########" });
            evil = Scenes.minion<pEvil>("evil", 0, 1, 2);
            evil.autoDir = true;
            ghost = Scenes.minion<pEvil>("ghost", 0, 1, 4);
            ghost.isGhost = true;
        });
        run("tap", "wait 0.5");
        Assert.True(evil.turns > 0);
        // While paused the hero does not move, but the ghost still covers more than 1 unit in 0.3
        // s.
        pGame.GAME.isPaused = true;
        Vector3 hero = pHero.HERO.transform.position, g = ghost.transform.position;
        run("wait 0.3");
        Assert.Equal(hero, pHero.HERO.transform.position);
        Assert.True(ghost.transform.position.x > g.x + 1);
    }

    [Fact]
    public void theExitWinsSavesAndShowsTheResultsWithStarsFillingInTurn()
    {
        open("MENU");
        // Menu to map to level 1. The 10 s wait lets the camera intro finish, the first tap starts
        // the hero, and the second tap after 2.2 s is the one turn saved below.
        run("call pMainMenu bPlay", "wait 0.5", "call icon1 openLevel", "wait 0.5", "wait 10", "tap", "wait 2.2", "tap");
        until(() => pHero.HERO.isWin);
        Vector3 at = pHero.HERO.transform.position;
        Assert.Equal((1, 1, 1, 2, 1), (PlayerPrefs.GetInt("levelCompleted1"), PlayerPrefs.GetInt("levelsCompleted"),
            PlayerPrefs.GetInt("turns#1"), PlayerPrefs.GetInt("turns2#1"), PlayerPrefs.GetInt("turns3#1")));
        Assert.Equal(new[] { "Level 1", "2", "1" }, UnityEngine.Object.FindObjectsOfType(typeof(Text)).Select(t => ((Text)t).text));
        pResults results = pGame.GAME.results;
        // Stars fill one at a time: the first by 0.55 s, the second by 1.15 s, the third by 1.75
        // s. Each fill logs mStar01, three in all.
        run("wait 0.55");
        Assert.Equal((true, false), (results.star1.starFull.activeSelf, results.star2.starFull.activeSelf));
        run("wait 0.6");
        Assert.Equal((true, false), (results.star2.starFull.activeSelf, results.star3.starFull.activeSelf));
        run("wait 0.6");
        Assert.True(results.star3.starFull.activeSelf);
        Assert.Equal("1", find<Text>("tTurns").text);
        Assert.Equal(3, count("sound mStar01"));
        Assert.Equal(at, pHero.HERO.transform.position);
    }

    [Fact]
    public void resultsStarsFollowTheThresholdsAndTheBestTurnsAreKept()
    {
        PlayerPrefs.SetInt("turns#2", 4);
        // Prefs are not cleared between iterations, so the saved best is the lowest turns so far:
        // 4, then 3, 2, 2 and 1. Stars go 1, 2, 1, 3 for turns 3, 2, 5, 1.
        foreach (var (turns, stars, best) in new[] { (3, 1, 3), (2, 2, 2), (5, 1, 2), (1, 3, 1) })
        {
            open("LEVEL01_02");
            pHero.HERO.turns = turns;
            pGame.GAME.win();
            run("wait 2");
            pResults r = pGame.GAME.results;
            Assert.Equal(stars, new[] { r.star1, r.star2, r.star3 }.Count(s => s.starFull.activeSelf));
            Assert.Equal(best, PlayerPrefs.GetInt("turns#2"));
            Assert.NotNull(GameObject.Find("tTurns"));
        }
    }

    [Fact]
    public void rewardedButtonIsDarkerAndOffWhileNoVideoIsLoadedAndTheSpikePulses()
    {
        open("LEVEL01_01");
        Image image = find<Image>("bRewarded");
        // With no video loaded, the button is white lerped 35% toward black and cannot be pressed.
        // Requesting a video makes it white and pressable within 0.05 s.
        Assert.Equal(Color.Lerp(Color.white, Color.black, 0.35f), image.color);
        Assert.False(find<Button>("bRewarded").interactable);
        pAds.ADS.RequestRewardBasedVideo();
        run("wait 0.05");
        Assert.Equal(Color.white, image.color);
        Assert.True(find<Button>("bRewarded").interactable);
        Transform spike = GameObject.Find("spikeBody").transform;
        float y = spike.localScale.y;
        run("wait 0.5");
        Assert.True(spike.localScale.y > y);
        Assert.Equal(Mathf.Pow(spike.localScale.y, 0.5f), spike.localScale.x, 4);
        // The spike keeps x = √y and lifts by (y−1)/2, so its bottom stays at −0.5. For y = 1.4, x
        // ≈ 1.183 and the lift is 0.2.
        Assert.Equal((spike.localScale.y - 1) / 2, spike.localPosition.y, 4);
    }
}
