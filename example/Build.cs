/*
 * Builds scene objects through a chain of helpers. Obj makes and places a GameObject, and Add puts
 * one component on a fresh object. Text, Image, Sprite, Camera and the manager builders each call
 * Add and then fill the fields their component needs. Songs and Missions use local functions that
 * capture a shared list or parent, so each entry takes one call. SoundManager's clips are filled
 * by reflection over its public fields, so a new AudioClip field gets a named clip with no change
 * here.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Small helpers that make scene objects the way the editor would: a named object, its parent, its
// components. Art and sound are blank placeholders that carry a name.
static class Build
{
    /// <summary>
    /// The object is parented before localPosition is set, so x and y are offsets from the parent.
    /// SetParent with false keeps local values instead of world ones. z is always 0, and the active
    /// flag is applied last, after the object is already in the hierarchy.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, bool active = true, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Every call makes a new GameObject named name that holds only T. A caller that needs more
    /// components on the same object uses AddComponent on the returned component's gameObject.
    /// </summary>
    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new()
        => Obj(name, parent, active).AddComponent<T>();

    public static TextMeshProUGUI Text(string name, Transform parent, string text = "", bool active = true)
    {
        // With the default empty text, Player.Show skips this object when it lists texts, until
        // something writes to it.
        var t = Add<TextMeshProUGUI>(name, parent, active);
        t.text = text;
        return t;
    }

    public static Image Image(string name, Transform parent, bool active = true, float alpha = 1)
    {
        // The sprite takes the object's own name. An alpha of 0 leaves the image present but
        // invisible, as the FacingUsHorse image uses.
        var i = Add<Image>(name, parent, active);
        i.sprite = Art(name);
        i.color = new Color(1, 1, 1, alpha);
        return i;
    }

    public static SpriteRenderer Sprite(string name, Transform parent, bool active = true, float alpha = 1)
    {
        var s = Add<SpriteRenderer>(name, parent, active);
        s.sprite = Art(name);
        s.color = new Color(1, 1, 1, alpha);
        return s;
    }

    /// <summary>
    /// Each call makes a new Sprite, so two calls with the same name give two separate objects.
    /// </summary>
    public static Sprite Art(string name) => new Sprite(name);

    public static AudioClip Sound(string name) => new AudioClip(name);

    public static RectTransform Rect(string name, Transform parent, bool active = true) => (RectTransform)Obj(name, parent, active).transform;

    public static Camera Camera(float x, float y)
    {
        // The camera has no parent. A z of -10 puts it in front of the z = 0 plane where Obj
        // places everything.
        var c = Add<Camera>("Main Camera");
        c.transform.position = new Vector3(x, y, -10);
        return c;
    }

    public static DataManager Data() => Add<DataManager>("DataManager");

    public static SoundManager Sounds(DataManager data, Transform prefabs)
    {
        var s = Add<SoundManager>("SoundManager");
        s.data = data;
        // The AudioSource template hangs under the prefabs parent passed in, while theMusic is a
        // live child of the manager itself.
        s.audioSourcePrefab = Add<AudioSource>("AudioSource", prefabs).gameObject;
        s.theMusic = Add<AudioSource>("Music", s.transform);
        // Every public AudioClip field except lastClip gets a clip named after the field, so the
        // clip's name always equals the field's name. lastClip is left unset.
        foreach (var f in typeof(SoundManager).GetFields())
            if (f.FieldType == typeof(AudioClip) && f.Name != "lastClip") f.SetValue(s, Sound(f.Name));
        return s;
    }

    public static DialogueManager Dialogue(Transform ui, GameController gc)
    {
        var d = Add<DialogueManager>("Dialogue", ui);
        d.text = Text("HorseyText", d.transform);
        d.regularHorse = Image("RegularHorse", d.transform);
        d.facingUs = Image("FacingUsHorse", d.transform, true, 0);
        // Both dialogue positions are siblings of the dialogue under ui, at y -700 and -1400, so
        // moving the dialogue panel does not move its targets.
        d.inPosition = Obj("DialogueIn", ui, true, 0, -700).transform;
        d.outPanelPosition = Obj("DialogueOut", ui, true, 0, -1400).transform;
        // tapToContinue starts hidden. BounceSize goes on that same object.
        d.tapToContinue = Obj("TapToContinue", d.transform, false);
        d.tapToContinue.AddComponent<BounceSize>();
        d.gameController = gc;
        return d;
    }

    public static Song[] Songs(Transform parent)
    {
        var list = new List<Song>();
        // When a behaviour is given, the Song component that Behaviour already put on its object
        // is reused. For a null behaviour, a new object named after the song is made. Either way,
        // each song has exactly one Song component.
        void Song(SongType type, string name, string about, int length, int volume, int cost, SongBehavior behavior)
        {
            Song s = behavior != null ? behavior.GetComponent<Song>() : Add<Song>(name, parent);
            s.songType = type;
            s.properName = name;
            s.description = about;
            // The announcement joins name and about, e.g. "Now playing: Cool Song! Pawns on the
            // top row become queens".
            s.horseyAnnouncement = "Now playing: " + name + "! " + about;
            s.clickOnKaraoke = "The karaoke machine is playing " + name + ". Send a pawn to work it and it gets even better!";
            s.clickOnKaraokeWorked = "A pawn is working the machine: " + name + " is POWERED UP!";
            s.length = length;
            s.volume = volume;
            s.starCost = cost;
            // Each song's clip is named "song " plus its name, e.g. "song Cool Song".
            s.myMusic = Sound("song " + name);
            s.myBehavior = behavior;
            list.Add(s);
        }
        // Song is added before T, so that GetComponent<Song> inside Song finds it on the
        // behaviour's object.
        T Behaviour<T>(string name) where T : SongBehavior, new()
        {
            GameObject g = Obj(name, parent);
            g.AddComponent<Song>();
            return g.AddComponent<T>();
        }
        var rockin = Behaviour<RockinRhubarhb>("Rockin' Rhubarb");
        rockin.pointsPerTurn = 1;
        rockin.pointsPerTurnPowered = 2;
        Song(SongType.RockinRhubharhb, "Rockin' Rhubarb", "Happiness every turn", 0, 0, 0, rockin);
        var magic = Behaviour<MagicNNice>("Magic 'n' Nice");
        magic.snackRateIncrease = 1;
        magic.snackRateIncreasePowered = 2;
        Song(SongType.MagicNNice, "Magic 'n' Nice", "Snacks spawn faster", -1, 1, 0, magic);
        Song(SongType.AllNightWormBoy, "All Night Worm Boy", "Skills on the dance floor make people happy", 1, -1, 3, null);
        var ghoul = Behaviour<GhoulishAppearance>("Ghoulish Appearance");
        ghoul.amount = 1;
        ghoul.poweredAmount = 1;
        Song(SongType.GhoulishAppearance, "Ghoulish Appearance", "More pawns show up", 0, 1, 6, ghoul);
        Song(SongType.CoolSong, "Cool Song", "Pawns on the top row become queens", -1, 0, 10, null);
        // The array keeps the call order: Rockin' Rhubarb, Magic 'n' Nice, All Night Worm Boy,
        // Ghoulish Appearance, Cool Song.
        return list.ToArray();
    }

    // The missions as scene data; units, items and guests are given only in the match scene.
    public static Mission[] Missions(Transform parent)
    {
        Mission Mission(int n, string name, string quote, int two, int three)
        {
            // Objects are named Mission0, Mission1 and so on. twoStar and threeStar are the two
            // score thresholds, e.g. 20 and 40 for the backyard.
            var m = Add<Mission>("Mission" + n, parent);
            m.number = n;
            m.properName = name;
            m.horseyOvermapQuote = quote;
            m.twoStar = two;
            m.threeStar = three;
            return m;
        }
        // Each mission's array index equals its number, which Match.MissionData relies on when it
        // indexes missions[0] to missions[2].
        return new[]
        {
            Mission(0, "The Backyard", "A chill backyard party. Perfect for a first party!", 20, 40),
            Mission(1, "The Living Room", "Pawns keep showing up at this one. Get them to the top row!", 30, 60),
            Mission(2, "The Rooftop", "The rooftop party is the longest and the wildest.", 40, 80),
        };
    }
}
