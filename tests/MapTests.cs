/*
 * Tests of the level map. Progress is written straight into PlayerPrefs before open builds the
 * map. The tests then read each icon's stars, fading and lock, scroll the ground with swipes, and
 * check which scene an icon or button leads to.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests : GameTest
{
    /// <summary>
    /// Writes the four keys a finished level keeps: its completed flag, its best turns and the
    /// turns2# and turns3# values.
    /// </summary>
    static void save(int level, int turns, int turns2, int turns3)
    {
        PlayerPrefs.SetInt("levelCompleted" + level, 1);
        PlayerPrefs.SetInt("turns#" + level, turns);
        PlayerPrefs.SetInt("turns2#" + level, turns2);
        PlayerPrefs.SetInt("turns3#" + level, turns3);
    }

    static bool[] stars(int level)
    {
        pLevelIcon icon = find<pLevelIcon>("icon" + level);
        return new[] { icon.star1.starFull.activeSelf, icon.star2.starFull.activeSelf, icon.star3.starFull.activeSelf };
    }

    [Fact]
    public void mapLocksFadesAndStarsTheLevelsAndScrollsToTheLastOne()
    {
        PlayerPrefs.SetInt("levelsCompleted", 3);
        // With these saves, level 1, whose best equals turns3#, shows three stars. Level 3, whose
        // best equals only turns2#, shows two. Together they make the 5 of 15 in the counter.
        save(1, 1, 2, 1);
        save(3, 2, 2, 1);
        open("LOCATION");
        Assert.Equal("5/15", find<Text>("stars").text);
        Assert.Equal(new[] { true, true, true }, stars(1));
        Assert.Equal(new[] { true, true, false }, stars(3));
        Assert.Equal(new[] { false, false, false }, stars(2));
        Assert.Equal(0.25f, find<Text>("number2").color.a);
        Assert.Equal(0.25f, find<pLevelIcon>("icon2").star3.starBase.GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(1f, find<Text>("number4").color.a);
        // With three levels done, icon 4 is open and icon 5 is locked. Calling openLevel on the
        // locked icon leaves the map where it is.
        pLevelIcon locked = find<pLevelIcon>("icon5");
        Assert.Equal((false, true, false), (locked.tLevelNum.gameObject.activeSelf, locked.lockObj.activeSelf, locked.button.enabled));
        Assert.True(find<pLevelIcon>("icon4").button.enabled);
        Assert.Equal("level5", locked.transform.parent.name);
        // On opening, the map has already scrolled its ground to x −8, toward the last levels.
        Assert.Equal(-8, GameObject.Find("ground").transform.position.x, 3);
        run("call icon5 openLevel", "wait 0.5");
        Assert.Equal("LOCATION", scene());
        run("call icon4 openLevel", "wait 0.5");
        Assert.Contains("sound mClick03", log);
        Assert.Equal("LEVEL01_04", scene());
        Assert.Equal(4, pGame.GAME.levelNum);
    }

    [Fact]
    public void mapScrollsWithInertiaWithinItsClampsUnlessTheGamesPanelShows()
    {
        open("LOCATION");
        Transform ground = GameObject.Find("ground").transform;
        run("swipe 0 -300");
        float x = ground.position.x;
        Assert.True(x < 0);
        run("wait 0.3");
        // The ground keeps moving for 0.3 s after the swipe ends. Large swipes either way stop at
        // clamps that leave level 5 at 0.35–0.45 of the viewport height, or level 1 at x 13–14.
        Assert.True(ground.position.x < x - 0.5f);
        run("swipe 0 -5000", "wait 3");
        float y = Camera.main.WorldToViewportPoint(GameObject.Find("level5").transform.position).y;
        Assert.InRange(y, 0.35f, 0.45f);
        run("swipe 0 5000", "wait 3");
        Assert.InRange(GameObject.Find("level1").transform.position.x, 13f, 14f);
        x = ground.position.x;
        run("call pLocation showGames", "swipe 0 -600");
        // While the games panel shows, a swipe leaves the ground where it was. Once the panel is
        // hidden and gone, swipes scroll again.
        Assert.Equal(x, ground.position.x);
        run("call pLocation hideGames", "wait 0.4");
        Assert.Null(GameObject.Find("ourGames"));
        run("swipe 0 -600");
        Assert.True(ground.position.x < x - 1);
        run("call pLocation bBack", "wait 0.5");
        Assert.Equal("MENU", scene());
    }
}
