using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes in code, with only the objects and wired fields that the scripts use,
/// as the engine would load them from the scene files.
/// </summary>
public static class Scenes
{
    public const int levels = 5;

    // The first level's layout: '#' a hard block, 'E' the exit (and for other layouts 'I' ice, 'G'
    // glass, 'M' magic, 'b' pGroundB); the hero starts above the first character; a column is x and
    // a row is z.
    public static readonly string[] layout = { "#####", "    #", "    #", "    E" };

    static readonly Dictionary<char, Type> kinds = new Dictionary<char, Type> {
        { '#', typeof(pHard) }, { 'E', typeof(pExit) }, { 'I', typeof(pIce) }, { 'G', typeof(pGlass) },
        { 'M', typeof(pMagic) }, { 'b', typeof(pGroundB) } };

    public static void register()
    {
        Engine.Register("SPLASH", splash);
        Engine.Register("MENU", menu);
        Engine.Register("LOCATION", location);
        for (int i = 1; i <= levels; i++)
        {
            int num = i;
            Engine.Register("LEVEL01_" + num.ToString("D2"), () => level(num, layout));
        }
    }

    public static GameObject obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static Text text(string name, GameObject parent, string value)
    {
        Text t = obj(name, parent).AddComponent<Text>();
        t.text = value;
        return t;
    }

    static T panel<T>(string name, string hide, string hideEvent) where T : pMenu
    {
        GameObject go = obj(name);
        Animator animator = go.AddComponent<Animator>();
        animator.AddClip(hide, 0.3f, hideEvent);
        T menu = go.AddComponent<T>();
        go.SetActive(false);
        return menu;
    }

    static T star<T>(string name, GameObject parent) where T : pStarL
    {
        T s = obj(name, parent).AddComponent<T>();
        s.starBase = obj("starBase", s.gameObject);
        s.starBase.AddComponent<SpriteRenderer>();
        s.starFull = obj("starFull", s.gameObject);
        s.starFull.AddComponent<SpriteRenderer>();
        return s;
    }

    static void splash()
    {
        GameObject main = obj("main");
        main.AddComponent<pSaver>();
        main.AddComponent<pMedia>();
        main.AddComponent<pLoc>();
        Image dim = obj("dim", main).AddComponent<Image>();
        dim.color = Color.black;
        main.AddComponent<pDim>().dim = dim;
        main.AddComponent<pAds>();
        main.AddComponent<pGameCenter>();

        pLoader loader = obj("loader").AddComponent<pLoader>();
        loader.mainCanvas = obj("canvas");
        loader.mainCamera = obj("camera");
        loader.mainCamera.AddComponent<Camera>();
    }

    static void menu()
    {
        GameObject cam = obj("camera");
        cam.AddComponent<Camera>();
        cam.AddComponent<pCamMenu>();

        pMainMenu menu = obj("menu").AddComponent<pMainMenu>();
        menu.options = panel<pMenu>("options", "aOptionsHide", "close");
        menu.info = panel<pMenu>("info", "aInfoHide", "close");
        menu.GDPR = panel<pMenu>("GDPR", "aGDPRHide", "close");
        foreach (string name in new[] { "bMusic", "bSound" })
        {
            GameObject b = obj(name, menu.options.gameObject);
            b.AddComponent<Image>();
            if (name == "bMusic") menu.bMusic = b.AddComponent<Button>();
            else menu.bSound = b.AddComponent<Button>();
        }
        menu.bGDPR = obj("bGDPR");
        menu.bNoAds = obj("bNoAds");
        for (int i = 0; i < 3; i++)
        {
            GameObject s = obj("star" + i, null, i * 2, 5, 0);
            s.AddComponent<SpriteRenderer>().color = new Color(1, 1, 0.5f);
            s.AddComponent<pStar>();
        }
    }

    static void location()
    {
        GameObject cam = obj("camera", null, -8, 14, -8);
        cam.transform.rotation = Quaternion.Euler(45, 45, 0);
        cam.AddComponent<Camera>();

        pLocation location = obj("location").AddComponent<pLocation>();
        location.groundParent = obj("ground");
        location.tStars = text("stars", location.gameObject, "");
        location.ourGames = panel<pMenu>("ourGames", "aGamesHide", "close");
        for (int i = 1; i <= levels; i++)
        {
            GameObject tile = obj("tile" + i, location.groundParent, (i - 1) * 4, 0, (i - 1) * 4);
            tile.AddComponent<pGroundM>();
            pLevelIcon icon = obj("icon" + i, tile).AddComponent<pLevelIcon>();
            icon.button = icon.gameObject.AddComponent<Button>();
            icon.tLevelNum = text("number" + i, icon.gameObject, "");
            icon.star1 = star<pStarL>("star1", icon.gameObject);
            icon.star2 = star<pStarL>("star2", icon.gameObject);
            icon.star3 = star<pStarL>("star3", icon.gameObject);
            icon.lockObj = obj("lock" + i, icon.gameObject);
            icon.lockObj.SetActive(false);
        }
    }

    public static void block(Type kind, GameObject parent, float x, float y, float z)
    {
        GameObject b = obj(kind.Name, parent, x, y, z);
        b.AddComponent<BoxCollider>();
        b.AddComponent<Renderer>().material.color = kind == typeof(pExit) ? new Color(0, 1, 0) : Color.white;
        b.AddComponent(kind);
    }

    // A minion: child 0 its body, trace0 a prefab, minionA a probe with its own collider and Rigidbody.
    public static T minion<T>(string name, float x, float y, float z) where T : pMinion
    {
        T minion = obj(name, null, x, y, z).AddComponent<T>();
        minion.gameObject.AddComponent<Rigidbody>();
        minion.gameObject.AddComponent<BoxCollider>();
        obj("body", minion.gameObject).AddComponent<Renderer>().material.color = new Color(1, 0.5f, 0);
        GameObject trace = obj("trace");
        trace.transform.localScale = new Vector3(0.9f, 0.02f, 0.9f);
        trace.AddComponent<Renderer>();
        minion.trace0 = trace.AddComponent<pTrace>();
        trace.prefab = true;
        GameObject probe = obj("probe", null, x, y, z);
        probe.AddComponent<BoxCollider>();
        probe.AddComponent<Rigidbody>();
        minion.minionA = probe.AddComponent<pMinionA>();
        return minion;
    }

    public static void level(int num, string[] rows)
    {
        pLevel level = obj("level").AddComponent<pLevel>();
        level.turns2 = 2;
        level.turns3 = 1;
        level.parentTraces = obj("traces");
        for (int z = 0; z < rows.Length; z++)
            for (int x = 0; x < rows[z].Length; x++)
                if (kinds.ContainsKey(rows[z][x])) block(kinds[rows[z][x]], level.gameObject, x, 0, z);

        pHero hero = minion<pHero>("hero", 0, 1, 0);

        // Behind and above the hero, looking at it.
        Quaternion look = Quaternion.Euler(40, 45, 0);
        GameObject cam = obj("camera");
        cam.transform.position = hero.transform.position - look * Vector3.forward * 10;
        cam.transform.rotation = look;
        cam.AddComponent<Camera>();
        SphereCollider ball = obj("sphere", cam).AddComponent<SphereCollider>();
        ball.isTrigger = true;
        for (int i = 1; i < 8; i++) obj("mark" + i, cam);
        cam.AddComponent<pCam>();

        pGame game = obj("game").AddComponent<pGame>();
        game.levelNum = num;
        game.swipeToObserve = obj("swipeToObserve");
        game.finger = obj("finger");

        GameObject panel = obj("results");
        panel.AddComponent<Animator>().AddClip("aResultsShow", 0.5f, "shown");
        pResults results = panel.AddComponent<pResults>();
        results.resultsCanvas = panel.AddComponent<Canvas>();
        results.tLevel = text("tLevel", panel, "");
        results.tTurns = text("tTurns", panel, "");
        results.tTurns.gameObject.SetActive(false);
        results.tTurns2 = text("tTurns2", panel, "");
        results.tTurns3 = text("tTurns3", panel, "");
        results.star1 = star<pStarM>("star1", panel);
        results.star2 = star<pStarM>("star2", panel);
        results.star3 = star<pStarM>("star3", panel);
        panel.SetActive(false);
        game.results = results;

        GameObject spike = obj("spike", null, 2, 0.5f, 3);
        obj("spikeBody", spike);
        spike.AddComponent<pSpike>();

        GameObject rewarded = obj("bRewarded");
        rewarded.AddComponent<Image>();
        rewarded.AddComponent<Button>();
        rewarded.AddComponent<pRewAvailable>();
    }
}
