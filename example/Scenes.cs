/*
 * Register fills EngineLoop.scenes with one builder per build index, and loading a scene runs its
 * builder to make that scene's objects from nothing. Each builder makes a camera and then its
 * controller, and fills the controller's fields with the objects it creates. The title and overmap
 * builders each make their own Data and pass it, with the inactive prefab holder, to Sounds. In
 * the overmap, one OvermapNode is made per mission, and the song list and song selector prefab are
 * shared with the playlist manager.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

// What the five scenes hold, built in code with the game's own classes: 0 resolution picker,
// 1 comic, 2 title screen, 3 overmap, 4 the match. Prefabs sit under an inactive holder, so only
// the game's code brings them to life.
public static class Scenes
{
    public static bool devMode;

    /// <summary>
    /// The keys must be the build indexes the game loads by: Program accepts 0 to 4, and
    /// SceneNumber gives 2 for the title screen and 4 for the match.
    /// </summary>
    public static void Register()
    {
        EngineLoop.scenes[0] = ResolutionPicker;
        EngineLoop.scenes[1] = Comic;
        EngineLoop.scenes[2] = Title;
        EngineLoop.scenes[3] = Overmap;
        EngineLoop.scenes[4] = Match.Build;
    }

    static void ResolutionPicker()
    {
        Camera(0, 0);
        var data = Data();
        var screen = Add<ResolutionSelectionScreen>("ResolutionSelectionScreen");
        screen.data = data;
        screen.dontRemindX = Obj("DontRemindX", screen.transform);
        // All four sizes are portrait 9:16: 432/768, 540/960, 720/1280 and 1080/1920 each give
        // 0.5625.
        screen.resolutions = new[] { new Vector2(432, 768), new Vector2(540, 960), new Vector2(720, 1280), new Vector2(1080, 1920) };
    }

    static void Comic()
    {
        Camera(0, 0);
        var c = Add<ComicController>("ComicController");
        c.offscreenLeft = Obj("OffscreenLeft", null, true, -20, 0).transform;
        c.center = Obj("Center").transform;
        c.comics = new Transform[3];
        // One quote per panel: the three strings line up by index with the three entries of
        // comics.
        c.quotes = new[] { "Once upon a time, a horse threw a party.", "Nobody came. Not even the pawns.", "So the horse went looking for the best party spots in town." };
        for (int i = 0; i < 3; i++) c.comics[i] = Sprite("Panel" + (i + 1), null).transform;
        // Every panel is placed at (20, 0, 0), all at the same point, away from the Center object.
        foreach (Transform panel in c.comics) panel.position = new Vector3(20, 0, 0);
        c.white = Image("White", c.transform);
        c.mainText = Text("ComicText", c.transform);
        c.tapToSkipText = Text("TapToSkip", c.transform, "Tap to continue");
        // A colour of (0, 0, 0, 0) is fully transparent black, so this text and BLACKTEXT below
        // start invisible.
        c.tapToSkipText.color = new Color(0, 0, 0, 0);
        c.BLACKTEXT = Text("BlackText", c.transform, "A horse and a party");
        c.BLACKTEXT.color = new Color(0, 0, 0, 0);
        c.timePerShot = 3;
        c.swipeTime = 0.5f;
        c.fadeInTime = 0.5f;
    }

    static void Title()
    {
        Transform prefabs = Obj("Prefabs", null, false).transform;
        Camera(0, 0);
        var data = Data();
        var sound = Sounds(data, prefabs);
        var t = Add<TitleScreenController>("TitleScreenController");
        t.data = data;
        t.sound = sound;
        t.titleMusic = Sound("title music");
        t.bottomText = Text("BottomText", t.transform, "~ a party on a chess board ~");
        // The options screen starts inactive, and the two pizza objects are its children, so
        // activeInHierarchy keeps them off until the screen itself is turned on.
        t.optionsScreen = Obj("Options", t.transform, false);
        t.musicPizza = Obj("MusicOffPizza", t.optionsScreen.transform);
        t.soundPizza = Obj("SoundOffPizza", t.optionsScreen.transform);
        Text("Title", t.transform, "PARTY!").gameObject.AddComponent<stretchytext>();
        Image("Logo", t.transform, true, 0).gameObject.AddComponent<FadeIn>();
        Sprite("Gear", t.transform).gameObject.AddComponent<RotatingGear>();
        Obj("HideyHorse", t.transform, true, 0, -200).AddComponent<hideyHorse>();
        Add<VisitURL>("WebsiteButton", t.transform).url = "https://example.com/party";
    }

    static void Overmap()
    {
        Transform prefabs = Obj("Prefabs", null, false).transform;
        var cam = Camera(0, 0);
        var data = Data();
        var sound = Sounds(data, prefabs);
        Transform ui = Obj("UI").transform;
        // One dialogue object goes to both the controller and the knight, so both use the same
        // instance.
        var dialogue = Dialogue(ui, null);
        var o = Add<OvermapController>("OvermapController");
        o.cam = cam;
        o.data = data;
        o.dialogue = dialogue;
        o.soundManager = sound;
        var knight = Add<OvermapKnight>("Knight");
        knight.dialogue = dialogue;
        knight.mySprite = Sprite("KnightSprite", knight.transform);
        // The controller holds the knight's GameObject, not its OvermapKnight component.
        o.overmapKnight = knight.gameObject;
        // Cloud i sits at (3i, 4 + i): the clouds land at (0, 4), (3, 5) and (6, 6).
        for (int i = 0; i < 3; i++) Sprite("Cloud" + (i + 1), null, true).gameObject.AddComponent<Cloudanim>().transform.position = new Vector3(i * 3, 4 + i, 0);

        Mission[] missions = Missions(Obj("Missions").transform);
        o.nodeContainer = Obj("Nodes").transform;
        // One node per mission, so the mission count sets the node count; node i sits at (2i,
        // 1.5i), e.g. node 2 at (4, 3), and its stageNumber is its index into missions.
        for (int i = 0; i < missions.Length; i++)
        {
            var node = Add<OvermapNode>("Node" + i, o.nodeContainer);
            node.transform.position = new Vector3(i * 2, i * 1.5f, 0);
            node.overmapController = o;
            node.mySprite = Sprite("NodeSprite", node.transform);
            node.highlightGraphic = Obj("Highlight", node.transform, false);
            node.stageNumber = i;
            node.myMission = missions[i];
            node.pinkColor = new Color(1, 0.75f, 0.8f);
            node.darkenedColor = new Color(0.3f, 0.3f, 0.3f);
        }

        o.fade = Image("Fade", ui, false, 0);
        o.missionTitle = Text("MissionTitle", ui);
        o.topScore = Text("TopScore", ui);
        o.starGoal2 = Text("StarGoal2", ui);
        o.starGoal3 = Text("StarGoal3", ui);
        o.totalStars = Text("TotalStars", ui);
        o.stars = new[] { Obj("Star1", ui), Obj("Star2", ui), Obj("Star3", ui) };
        o.quitScreen = Obj("QuitScreen", ui, false);
        o.allSongs = new List<Song>(Songs(Obj("Songs").transform));

        var p = Add<PlaylistManager>("PlaylistManager", ui, false);
        p.data = data;
        p.overmapController = o;
        // Both fields hold the same List instance, so a change made through one is seen through
        // the other.
        p.allGameSongs = o.allSongs;
        p.slots = new Transform[5];
        for (int i = 0; i < 5; i++) p.slots[i] = Obj("Slot" + (i + 1), p.transform).transform;
        p.playlist = new[] { Text("Playlist1", p.transform), Text("Playlist2", p.transform), Text("Playlist3", p.transform) };
        p.saveButton = Add<Button>("SaveButton", p.transform);
        p.readyToGoText = Text("ReadyToGo", p.transform, "Ready to party!", false).gameObject;

        // The selector is built under the inactive prefab holder and given to the playlist manager
        // as a prefab; its texts and images are its children, so a copy made with Instantiate
        // points at its own parts, not at this original.
        var selector = Add<SongSelector>("SongSelector", prefabs);
        selector.lockedImage = Obj("LockedImage", selector.transform);
        selector.properName = Text("SongName", selector.transform);
        selector.description = Text("SongDescription", selector.transform);
        selector.lengthandvolume = Text("LengthAndVolume", selector.transform);
        selector.lockedCost = Text("StarCost", selector.lockedImage.transform);
        selector.checkMark = Obj("CheckMark", selector.transform, false);
        selector.LOCKEDTEXT = Text("LockedText", selector.lockedImage.transform, "LOCKED").gameObject;
        p.songSelectorPrefab = selector.gameObject;
    }
}
