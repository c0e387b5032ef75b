/*
 * Make builds the match scene in a fixed order. It sets up the camera and tuning values, then the
 * data and sound managers and the GameController. Next come the map and its shared prefabs, the
 * unit factory filled with pieces, resources and buildings, and then the UI, tutorial, missions,
 * songs and resource spawner, each wired back to the controller. Every template hangs under one
 * inactive Prefabs object, so it exists in the scene without being live. The shadow, item display
 * and pip templates must exist before Pieces runs, and MissionData must follow Pieces because it
 * finds starting units by name in the factory's lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

// Scene 4, the match: the board, the pieces, resources and buildings as prefabs, the missions, the
// songs and the UI, each on the game's own classes with the fields that the scene sets.
class Match
{
    /// <summary>
    /// The Prefabs root is made inactive when Match is constructed, before Make runs, so everything
    /// parented under it is inactive in the hierarchy.
    /// </summary>
    readonly Transform prefabs = Obj("Prefabs", null, false).transform;
    /// <summary>
    /// These are set in Make before Pieces, because Piece hands all three to every unit. Moving
    /// those calls later would leave every unit with null template references.
    /// </summary>
    GameObject shadow, itemDisplay, pips;

    public static void Build() => new Match().Make();

    void Make()
    {
        // The camera is centred at 2.5, 2.5, the middle of the 0 to 5 board that Player.Show
        // prints. The border sprites in UI are centred on the same value.
        var cam = Camera(2.5f, 2.5f);
        cam.gameObject.AddComponent<CameraStuff>();
        var stats = Add<GAMEDATA>("GAMEDATA");
        stats.HAPPINESS_CHIPS = 3;
        stats.HAPPINESS_CHIPS_SMALL = 1;
        stats.HAPPINESS_SODA = 2;
        stats.COOLDOWN_SODA = 2;
        stats.SPAWN_PAWN_COOLDOWN = 3;
        stats.SHIRT_HAPPY_PENALTY = 1;
        stats.DIP_HAPPY_BONUS = 2;
        var data = Data();
        var sound = Sounds(data, prefabs);
        var gc = Obj("GameController").AddComponent<GameController>();
        // The dev flag is copied from Scenes.devMode, which Player.Begin sets before the scene
        // loads.
        gc.dev_MODE = Scenes.devMode;
        gc.data = data;
        gc.soundManager = sound;
        gc.difficultyManager = Add<DifficultyManager>("DifficultyManager");
        // Darkness starts fully transparent and has no parent.
        gc.darkness = Sprite("Darkness", null, true, 0);

        var map = Add<Map>("Map");
        map.gameObject.AddComponent<DirectionTool>().map = map;
        gc.map = map;
        map.tilePrefab = Tile();
        // The shadow template holds one half-transparent sprite. Piece gives every unit a
        // reference to it.
        shadow = Obj("Shadow", prefabs);
        Sprite("ShadowSprite", shadow.transform, true, 0.5f);
        itemDisplay = ItemDisplay();
        pips = Pips();

        // The factory is filled in this order so that Resources and Buildings can add to it after
        // Pieces. MissionData reads chessPiecePrefabs, pawnPrefab and invitableChessPieces later.
        var factory = Add<UnitFactory>("UnitFactory");
        gc.unitFactory = factory;
        factory.gameController = gc;
        Pieces(factory);
        Resources(factory);
        Buildings(factory);

        // UI needs gc and the camera. The controller's effectManager is taken from the UI rather
        // than made on its own.
        var ui = UI(gc, cam);
        gc.ui = ui;
        gc.effectManager = ui.effectManager;
        var tutorial = Add<TutorialController>("TutorialController");
        tutorial.gameController = gc;
        tutorial.dialogue = ui.dialogueManager;
        gc.tutorialController = tutorial;

        var missions = Add<MissionManager>("MissionManager");
        missions.gameController = gc;
        missions.data = data;
        // The missions are parented under the MissionManager, and MissionData fills in their units
        // and dialogue straight after.
        missions.allMissions = Missions(missions.transform);
        MissionData(missions.allMissions, factory);
        gc.missionManager = missions;

        var songs = Add<SongManager>("SongManager");
        songs.gc = gc;
        songs.data = data;
        songs.soundManager = sound;
        songs.daySprite = Sprite("Day", null, true, 0);
        songs.nightSprite = Sprite("Night", null, true, 0);
        // The songs are parented under the SongManager and kept as a List in the order Songs
        // returns them.
        songs.allGameSongs = Songs(songs.transform).ToList();
        gc.songManager = songs;

        var spawner = Add<RandomResourceSpawner>("RandomResourceSpawner");
        spawner.gameController = gc;
        spawner.map = map;
        // Chips and soda each take 50, so the two percentages add up to 100.
        spawner.chipsPercent = 50;
        spawner.sodaPercent = 50;
        gc.resourceSpawner = spawner;
    }

    GameObject Tile()
    {
        var t = Add<Tile>("Tile", prefabs);
        // The tile prefab has sorting order 0, below resources at 1, buildings at 2 and units at
        // 3.
        t.mySprite = Sprite("TileSprite", t.transform).gameObject;
        t.darkSprite = Art("TileDark");
        // Both selection boxes start hidden. Player.Show prints "*" and "+" when their activeSelf
        // is true.
        t.selectionBoxGraphic = Blinking("SelectionBox", t.transform);
        t.selectionBoxGraphic_Building = Blinking("SkillTargetBox", t.transform);
        t.UNITSELECTED = Sprite("UnitSelected", t.transform, false).gameObject;
        t.happyGlow = Sprite("HappyGlow", t.transform, true, 0);
        t.music = Sprite("Music", t.transform, false).gameObject;
        // The music overlay starts hidden and carries both a blue and a red tile sprite.
        var alternate = t.music.AddComponent<AlternateMusicTile>();
        alternate.blueTile = Art("MusicTileBlue");
        alternate.redTile = Art("MusicTileRed");
        t.tutorialHighlight = Sprite("TutorialHighlight", t.transform, false).gameObject;
        t.tutorialHighlight.AddComponent<FadeInOut>();
        t.mySortingOrder = 0;
        return t.gameObject;
    }

    static GameObject Blinking(string name, Transform parent)
    {
        // The sprite starts inactive, and BlinkRepeatedly is handed that same renderer. The
        // GameObject is returned because the Tile fields that store these graphics are
        // GameObjects.
        var s = Sprite(name, parent, false);
        s.gameObject.AddComponent<BlinkRepeatedly>().mySprite = s;
        return s.gameObject;
    }

    GameObject ItemDisplay()
    {
        // One hidden sprite per item slot (dip, shades, shoes, socks, shirt). The slots are stored
        // as Transforms.
        var d = Add<itemDisplay>("ItemDisplay", prefabs);
        d.dip = Sprite("Dip", d.transform, false).transform;
        d.shades = Sprite("Shades", d.transform, false).transform;
        d.shoes = Sprite("Shoes", d.transform, false).transform;
        d.socks = Sprite("Socks", d.transform, false).transform;
        d.shirt = Sprite("Shirt", d.transform, false).transform;
        return d.gameObject;
    }

    GameObject Pips()
    {
        var p = Add<SkillPipManager>("SkillPips", prefabs);
        p.gameObject.AddComponent<CooldownIndicator>();
        p.pips = new GameObject[3];
        p.lights = new GameObject[3];
        // pips and lights are index-aligned: lights[i] is a child of pips[i], and each pip is
        // named Pip1 to Pip3.
        for (int i = 0; i < 3; i++)
        {
            p.pips[i] = Sprite("Pip" + (i + 1), p.transform).gameObject;
            p.lights[i] = Sprite("Light", p.pips[i].transform).gameObject;
        }
        return p.gameObject;
    }

    // A skill prefab; it is autocast exactly when it has no target list of its own.
    GameObject Skill<T>(string properName, int cooldown, string description, Action<T> set = null) where T : Skill, new()
    {
        // The object and its icon are named after the skill type. So the two BroughtChips prefabs,
        // Brought Chips and Soda Run, share the object name BroughtChips and differ only in
        // properName and their settings.
        var s = Add<T>(typeof(T).Name, prefabs);
        s.properName = properName;
        s.maxCooldown = cooldown;
        s.description = description;
        s.icon = Art(typeof(T).Name + " icon");
        // GetMethod returns the public GetListOfTargets that T ends up with. Its DeclaringType is
        // Skill only when neither T nor any class between T and Skill overrides it.
        s.autocast = typeof(T).GetMethod("GetListOfTargets").DeclaringType == typeof(Skill);
        // The optional setter runs after the defaults and after autocast is computed. It can
        // change fields such as requiresMusic, but autocast will not reflect anything it does.
        set?.Invoke(s);
        return s.gameObject;
    }

    Unit Piece<T>(string name, string properName, string description, params GameObject[] skills) where T : ChessPiece, new()
    {
        // Every unit starts with king moves, jump power 1, jump duration 0.5, 15 degrees of random
        // rotation and sorting order 3. Callers change these afterwards, as Horsey's moves and
        // Slide do.
        var u = Add<Unit>(name, prefabs);
        var piece = u.gameObject.AddComponent<T>();
        u.myChessPiece = piece;
        u.properName = properName;
        u.description = description;
        // The same text fills both description and descriptionForInfoPanel.
        u.descriptionForInfoPanel = description;
        u.skillPrefabs = skills;
        // passiveSkills is one slot long and starts empty, holding null.
        u.passiveSkills = new PassiveSkill[1];
        u.mySprite = Sprite(name + "Sprite", u.transform).gameObject;
        u.shadowPrefab = shadow;
        u.itemDisplayPrefab = itemDisplay;
        u.skillPipManagerPrefab = pips;
        u.mySortingOrder = 3;
        piece.jumpPower = 1;
        piece.jumpDuration = 0.5f;
        piece.randomRotationAmount = 15;
        // Every piece that keeps its default shares this one List instance, so any change made
        // through one piece's standardMoves shows on all of them.
        piece.standardMoves = kingMoves;
        return u;
    }

    /// <summary>
    /// Each tuple becomes a Vector2 in the order given, e.g. (1, 2) becomes (1, 2).
    /// </summary>
    static List<Vector2> Moves(params (int x, int y)[] offsets) => offsets.Select(o => new Vector2(o.x, o.y)).ToList();

    /// <summary>
    /// These are the eight offsets around a square, from the top-left across to the bottom-right.
    /// </summary>
    static readonly List<Vector2> kingMoves = Moves((-1, 1), (0, 1), (1, 1), (-1, 0), (1, 0), (-1, -1), (0, -1), (1, -1));

    static void Slide(ChessPiece p)
    {
        // Sliding pieces also collect along their path and use a slower 0.9 jump duration.
        p.myMovementStyle = ChessPiece.MovementStyle.slide;
        p.collectAndMove = true;
        p.jumpDuration = 0.9f;
    }

    void Pieces(UnitFactory factory)
    {
        // These skill prefabs are made once and shared. Dance goes to Horsey, Dancing Queen and
        // Jacy, and Chip Hellfire goes to both queens, all as the same GameObject.
        var chips = Skill<BroughtChips>("Brought Chips", 4, "Drops chips on the free tiles around me.");
        var sodas = Skill<BroughtChips>("Soda Run", 4, "Drops sodas on the free tiles around me.", s => { s.actuallySpawnSodas = true; s.requiresSILENCE = true; });
        var dance = Skill<DanceWithSomebody>("Dance With Somebody", 3, "Dance next to exactly one guest on the dance floor.", s => { s.HappinessGained = 4; s.requiresMusic = true; });
        var hellfire = Skill<ChipHellfire>("Chip Hellfire", 6, "Chips on every empty tile.");

        // The pawn's only skill is Work It, with a cooldown of 1.
        var pawn = Piece<Pawn>("pawn", "Pawn", "Climbs a row every few turns. Promote it on the top row!",
            Skill<WorkIt>("Work It", 1, "Go work the snack bar, the fridge or the karaoke machine."));
        var pawnPiece = pawn.GetComponent<Pawn>();
        // The pawn moves up every 3 turns. Its headphones and upgrade indicator start hidden.
        pawnPiece.turnsToMove = 3;
        pawnPiece.myHeadphones = Sprite("Headphones", pawn.transform, false).gameObject;
        pawnPiece.myUpgradeIndicator = Sprite("UpgradeIndicator", pawn.transform, false).gameObject;
        pawnPiece.myUpgradeIndicator.AddComponent<BounceRepeatedly>();
        // The pawn slides but does not go through Slide, so it keeps the default 0.5 jump duration
        // and does not get collectAndMove.
        pawnPiece.myMovementStyle = ChessPiece.MovementStyle.slide;
        factory.pawnPrefab = pawn.gameObject;

        var horsey = Piece<Horsey>("Horsey", "Horsey", "Jumps in an L. Brought chips!", chips, dance);
        // Horsey's knight jumps replace the default king moves, which leaves the shared list
        // untouched.
        horsey.myChessPiece.standardMoves = Moves((1, 2), (2, 1), (2, -1), (1, -2), (-1, -2), (-2, -1), (-2, 1), (-1, 2));
        var king = Piece<King>("King", "King", "One step any way. Knows a joke or two.",
            Skill<InviteAFriend>("Invite A Friend", 5, "Invites a guest to the party."),
            Skill<TellAJoke>("Tell A Joke", 3, "Everyone on my row laughs.", s => s.pointsPerGuyOnRow = 3));
        var rook = Piece<Rook>("Rook", "Rook", "Slides straight, picking up snacks on the way.",
            Skill<ToTheLeft>("To The Left", 4, "Everyone takes a step to the left."),
            Skill<EatSnacks>("Eat Snacks", 3, "Eats the chips and sodas on my row."));
        // Rook and Bishop both get a movement range of 3 and the slide settings.
        rook.GetComponent<Rook>().movementRange = 3;
        Slide(rook.myChessPiece);
        var bishop = Piece<Bishop>("Bishop", "Bishop", "Slides diagonally.",
            Skill<SingAlong>("Sing Along", 3, "Sing on the dance floor, better when everyone is on it.", s => { s.coolPoints = 3; s.coolPointsAllInMusic = 8; s.requiresMusic = true; }),
            Skill<SpawnPizza>("Spawn Pizza", 5, "Drops a pizza next to me."));
        bishop.GetComponent<Bishop>().movementRange = 3;
        Slide(bishop.myChessPiece);
        var queen = Piece<Queen>("queen", "Queen", "A queen for a few turns.", hellfire);
        var dancingQueen = Piece<Queen>("dancingQueen", "Dancing Queen", "A powered-up queen, for longer.", hellfire, dance);
        // The plain queen lasts 3 turns and the Dancing Queen lasts 5. Each gets its own timer
        // template, so two prefabs share the name QueenTimer.
        foreach (var (q, turns) in new[] { (queen, 3), (dancingQueen, 5) })
        {
            var piece = q.GetComponent<Queen>();
            Slide(piece);
            piece.duration = turns;
            var timer = Add<TimerUI>("QueenTimer", prefabs);
            timer.myText = Text("TimerText", timer.transform);
            piece.myTimerPrefab = timer.gameObject;
        }

        // The guests are plain ChessPiece units, so all five keep king moves. They become both
        // chess pieces and invitable pieces.
        var guests = new[]
        {
            Piece<ChessPiece>("Bunny", "Bunny", "Sweet. Too sweet for loud music.", Skill<KissSkill>("Kiss", 3, "Kiss a neighbour: their cooldowns recharge.", s => s.requiresSILENCE = true)),
            Piece<ChessPiece>("Ponyboy", "Ponyboy", "Dazzles the guest next to him.", Skill<Inspire>("Inspire", 4, "Inspire a neighbour: their cooldowns recharge.")),
            Piece<ChessPiece>("Bee", "Bee", "Shirley Temples swap you with Bee!", Skill<SpawnShirleyTemple>("Shirley Temple", 4, "Drops a Shirley Temple next to me.")),
            Piece<ChessPiece>("Blake", "Blake", "Always brings soda.", sodas),
            Piece<ChessPiece>("Jacy", "Jacy", "Eats and sings.", Skill<EatSnacks>("Eat Snacks", 3, "Eats the chips and sodas on my row."), dance),
        };
        // Index 2 is Bee, the only guest limited to a single spawn.
        guests[2].onlyOneSpawnAllowed = true;
        // The order is Horsey, King, Rook, Bishop, Queen, Dancing Queen, then the five guests: 11
        // prefabs in all. The pawn is left out and kept only in pawnPrefab.
        factory.chessPiecePrefabs = new[] { horsey, king, rook, bishop, queen, dancingQueen }.Concat(guests).Select(u => u.gameObject).ToList();
        factory.invitableChessPieces = guests.Select(u => u.gameObject).ToList();
    }

    Resource Resource<T>(string name, Resource.ResourceType type, string description) where T : Resource, new()
    {
        // The return type is the base Resource, so a caller that needs the subclass casts, as the
        // pizza does. properName equals the object name.
        var r = Add<T>(name, prefabs);
        r.resourceType = type;
        r.properName = name;
        r.description = description;
        r.mySprite = Sprite(name + "Sprite", r.transform).gameObject;
        r.mySortingOrder = 1;
        return r;
    }

    void Resources(UnitFactory factory)
    {
        // global:: is needed because, inside this class, the bare name Resource in an expression
        // refers to the Resource method rather than the type.
        var chips = Resource<Resource>("chips", global::Resource.ResourceType.chips, "Chips! Step on them for happiness. They go stale.");
        // Chips have a timer of 8 and a separate small-chips sprite.
        chips.timer = 8;
        chips.smallChips = Art("SmallChips");
        var pizza = (Pizza)Resource<Pizza>("pizza", global::Resource.ResourceType.pizza, "A whole pizza. Step on it and it's pizza time!");
        // Every public Sprite field on Pizza gets art named "slice " plus the field's name.
        foreach (var f in typeof(Pizza).GetFields().Where(f => f.FieldType == typeof(Sprite))) f.SetValue(pizza, Art("slice " + f.Name));
        // The resource templates are, in order, chips, soda, pizza, pizzaSlice and shirleytemple.
        // Items go into passiveSkillPrefabs instead.
        factory.resourcePrefabs = new List<GameObject>
        {
            chips.gameObject,
            Resource<Resource>("soda", global::Resource.ResourceType.soda, "Soda: happiness and cooldowns.").gameObject,
            pizza.gameObject,
            Resource<Resource>("pizzaSlice", global::Resource.ResourceType.pizzaSlice, "A slice of pizza.").gameObject,
            Resource<ShirleyTemple>("shirleytemple", global::Resource.ResourceType.shirleyTemple, "A Shirley Temple. Whoever drinks it swaps places with Bee.").gameObject,
        };
        factory.passiveSkillPrefabs = new List<GameObject>
        {
            Item(ItemType.sunglasses, PassiveSkill.SkillType.coolSunglasses, "Cool Sunglasses", "+1 happiness a turn on the edge of the board."),
            Item(ItemType.sneakers, PassiveSkill.SkillType.coolRunningShoes, "Cool Running Shoes", "Skills cool down a turn faster."),
            Item(ItemType.shirt, PassiveSkill.SkillType.coolShirt, "Cool Shirt", "+1 happiness a turn, but snacks give less."),
            Item(ItemType.dip, PassiveSkill.SkillType.looksCoolEatingChips, "Looks Cool Eating Chips", "Chips give more happiness."),
        };
    }

    GameObject Item(ItemType type, PassiveSkill.SkillType skill, string properName, string description)
    {
        // Each item makes two templates. One is a PassiveSkill named after the skill enum. The
        // other is a pickup resource named after the item type, whose ItemPickup points to that
        // PassiveSkill.
        var passive = Add<PassiveSkill>(skill.ToString(), prefabs);
        passive.associatedItemType = type;
        passive.skillType = skill;
        passive.properName = properName;
        passive.description = description;
        passive.mySprite = Art(type.ToString());
        // The pickup's description joins the two strings, e.g. "Cool Shirt: +1 happiness a turn,
        // but snacks give less.".
        var r = Resource<Resource>(type.ToString(), global::Resource.ResourceType.item, properName + ": " + description);
        var pickup = r.gameObject.AddComponent<ItemPickup>();
        pickup.myItem = passive.gameObject;
        pickup.itemType = type;
        // The pickup resource is returned, not the PassiveSkill, so passiveSkillPrefabs holds
        // pickups that each reference their skill.
        return r.gameObject;
    }

    T Building<T>(string name, string properName, string description, int workTime = 0, int rate = 0) where T : Building, new()
    {
        // WorldObject and the building component T share one object. Work time and rate default to
        // 0, so the tree gets 0 for both.
        var w = Add<WorldObject>(name, prefabs);
        w.properName = properName;
        w.description = description;
        w.mySprite = Sprite(name + "Sprite", w.transform).gameObject;
        w.mySortingOrder = 2;
        var b = w.gameObject.AddComponent<T>();
        b.totalWorkTime = workTime;
        b.spawnRate = rate;
        // The glow starts hidden. ConstantFlashing is handed the glow's own renderer and a maximum
        // alpha of 0.9.
        b.myGlowSprite = Sprite("Glow", w.transform, false).gameObject;
        b.myGlowSprite.AddComponent<ConstantFlashing>().s = b.myGlowSprite.GetComponent<SpriteRenderer>();
        b.myGlowSprite.GetComponent<ConstantFlashing>().maxAlpha = 0.9f;
        // The working pawn's spot is 0.4 units above the building's origin.
        b.pawnPosition = Obj("PawnPosition", w.transform, true, 0, 0.4f).transform;
        return b;
    }

    void Buildings(UnitFactory factory)
    {
        // The karaoke machine has a work time of 8, keeps the default spawn rate of 0 and an empty
        // description.
        var karaoke = Building<KaraokeMachine>("karaoke", "karaoke machine", "", 8);
        // Every public Sprite field on KaraokeMachine gets art named "cd " plus the field's name.
        foreach (var f in typeof(KaraokeMachine).GetFields().Where(f => f.FieldType == typeof(Sprite))) f.SetValue(karaoke, Art("cd " + f.Name));
        karaoke.myCD = Sprite("CD", karaoke.transform).gameObject;
        karaoke.poweredUp = Sprite("PoweredUpStereo", karaoke.transform, false).gameObject;
        karaoke.poweredUp.AddComponent<PoweredUpStereo>();
        factory.buildingPrefabs = new List<GameObject>
        {
            karaoke.gameObject,
            Building<SnackBar>("snack bar", "snack bar", "The snack bar. A pawn working it makes chips.", 8, 2).gameObject,
            Building<Fridge>("fridge", "fridge", "The fridge. A pawn working it hands out soda.", 8, 2).gameObject,
            Building<Building>("tree", "tree", "A tree. Nobody can stand here.").gameObject,
        };
    }

    void MissionData(Mission[] missions, UnitFactory factory)
    {
        // The lookup matches GameObject names exactly, case included: "pawn" is lowercase and
        // "King" is capitalised. First throws InvalidOperationException when no prefab has that
        // name.
        GameObject Piece(string name) => factory.chessPiecePrefabs.Concat(new[] { factory.pawnPrefab }).First(p => p.name == name);
        // These defaults are applied to every mission first. The Setup calls and the single
        // assignments after them override per mission.
        foreach (Mission m in missions)
        {
            m.pawnPrefab = factory.pawnPrefab;
            // Each mission gets its own array copy of the five invitable guests.
            m.allowedGuests = factory.invitableChessPieces.ToArray();
            m.resourcesSpawn = true;
            m.spawnRate = 4;
            m.spawnPawnRate = 3;
        }
        void Setup(Mission m, string[] units, int items, int chips, int trees, params string[] lines)
        {
            m.startingUnits = units.Select(Piece).ToArray();
            m.startingItems = items;
            m.startingChips = chips;
            m.initialTrees = trees;
            m.openingDialogues = lines;
        }
        Setup(missions[0], new[] { "Horsey" }, 1, 2, 1,
            "Welcome to the party! Keep everyone happy until the last song ends.",
            "Chips and soda make guests happy. Step on them!",
            "This is Horsey. Click Horsey, then click a glowing tile to move.",
            "Have fun, and watch the clock!");
        Setup(missions[1], new[] { "pawn", "King" }, 1, 1, 2,
            "These are pawns. They climb one row every few turns.",
            "A pawn on the top row can be promoted to a guest!",
            "Pawns can also work the snack bar, the fridge and the karaoke machine.");
        // The living room's 2 replaces the default of 3 set in the loop above.
        missions[1].spawnPawnRate = 2;
        Setup(missions[2], new[] { "Rook", "Bishop" }, 2, 2, 2, "The rooftop! The party goes on longer up here.");
        // Only the rooftop gets a 0.25 length bonus and its own tile art.
        missions[2].missionLengthBonus = 0.25f;
        missions[2].altTile = Art("RooftopTile");
        missions[2].altTile2 = Art("RooftopTileDark");
    }

    UIManager UI(GameController gc, Camera cam)
    {
        var ui = Add<UIManager>("UI");
        Transform t = ui.transform;
        ui.gameObject.AddComponent<GamePalette>().happiness = new Color(1, 0.75f, 0.9f);
        ui.gameController = gc;
        ui.uiElementsContainer = Rect("UIElements", t);
        ui.happiness = Text("Happiness", t, "0");
        // There are three skill button slots, plus a separate transform for disabled buttons.
        ui.skillButtonSlots = new List<RectTransform> { Rect("SkillSlot1", t), Rect("SkillSlot2", t), Rect("SkillSlot3", t) };
        ui.disabledButtonSlotTransform = Rect("DisabledSlot", t);
        ui.fade = Image("Fade", t);
        ui.finalScoreText = Text("FinalScore", t);
        ui.songTitleText = Text("SongTitle", t);
        ui.tutorialText = Text("TutorialText", t);
        ui.clockOutPosition = Obj("ClockOut", t, true, 0, 300).transform;
        var clock = Image("Clock", t);
        clock.gameObject.AddComponent<ClockRotate>();
        // The same clock object is stored on both the UI and the controller.
        ui.clock = gc.Clock = clock.gameObject;
        ui.clockText = Text("ClockText", clock.transform);
        ui.clockCountdownText = Text("ClockCountdown", clock.transform, "", false);

        // The passive card starts hidden, and so does its item icon.
        var card = Add<PassiveAbilityCard>("PassiveCard", t, false);
        card.unitName = Text("UnitName", card.transform);
        card.ability1Name = Text("ItemName", card.transform);
        card.ability1Description = Text("ItemDescription", card.transform);
        card.myItemIcon = Image("ItemIcon", card.transform, false);
        card.unitDescription = Text("UnitDescription", card.transform);
        ui.passiveSkillCard = card.gameObject;

        // The skill card is a template under Prefabs. Its background Image sits on the card's own
        // object.
        var skillCard = Add<SkillCard>("SkillCard", prefabs);
        skillCard.backgroundImage = skillCard.gameObject.AddComponent<Image>();
        skillCard.imageHolder = Rect("IconHolder", skillCard.transform);
        skillCard.imagePrefab = Image("Icon", skillCard.transform, false);
        skillCard.title = Text("SkillName", skillCard.transform);
        skillCard.description = Text("SkillDescription", skillCard.transform);
        // The cooldown text is parented under a CooldownBadge object, not directly under the card.
        skillCard.cooldown = Text("Cooldown", Obj("CooldownBadge", skillCard.transform).transform);
        skillCard.music = Obj("NeedsMusic", skillCard.transform, false);
        skillCard.nomusic = Obj("NeedsSilence", skillCard.transform, false);
        ui.skillCardPrefab = skillCard.gameObject;

        var textEvent = Add<TextEvent>("TextEvent", prefabs);
        textEvent.text = textEvent.gameObject.AddComponent<TextMeshProUGUI>();
        ui.textEventPrefab = textEvent.gameObject;

        var end = Add<MatchEndScreen>("MatchEnd", t, false);
        end.stars = new GameObject[3];
        end.litStars = new GameObject[3];
        // Each of the three end-screen stars, EndStar1 to EndStar3, has a hidden LitStar child.
        for (int i = 0; i < 3; i++)
        {
            end.stars[i] = Obj("EndStar" + (i + 1), end.transform);
            end.litStars[i] = Obj("LitStar", end.stars[i].transform, false);
        }
        end.text = Text("EndQuote", end.transform);
        end.quotes = new[] { "Well, people came. That's a party, technically.", "Now THAT was a party!", "LEGENDARY party! They'll talk about it for years!" };
        // The final score text is made under the UI and then moved under the end screen, which
        // starts inactive, so the score shows only while the end screen is open.
        ui.finalScoreText.transform.SetParent(end.transform, false);
        ui.endMatchStuff = end.gameObject;

        var effects = Add<EffectManager>("Effects");
        effects.c = cam;
        effects.container = ui.uiElementsContainer;
        // Every public EffectManager field whose name starts with "floating" gets its own
        // FloatingEffect template named after that field, with a hidden Amount text and a Picture
        // image.
        foreach (var f in typeof(EffectManager).GetFields().Where(f => f.Name.StartsWith("floating")))
        {
            var effect = Add<FloatingEffect>(f.Name, prefabs);
            effect.text = Text("Amount", effect.transform, "", false);
            effect.resourceImage = Image("Picture", effect.transform);
            f.SetValue(effects, effect.gameObject);
        }
        var spawn = Sprite("SpawnEffect", prefabs);
        // The spawn effect removes itself after a delay of 0.6.
        spawn.gameObject.AddComponent<DestroySelf>().delay = 0.6f;
        effects.spawnEffect = spawn.gameObject;
        ui.effectManager = effects;

        ui.dialogueManager = Dialogue(t, gc);
        var borders = Add<Borders>("Borders", t);
        borders.animationSpeed = 0.5f;
        // The in and out position arrays hold four entries, left at zero vectors here.
        borders.inPositions = new Vector3[4];
        borders.outPositions = new Vector3[4];
        borders.up = Sprite("BorderUp", borders.transform).gameObject;
        borders.right = Sprite("BorderRight", borders.transform).gameObject;
        borders.down = Sprite("BorderDown", borders.transform).gameObject;
        borders.left = Sprite("BorderLeft", borders.transform).gameObject;
        // Each border sprite sits one unit outside the 0 to 5 board, at y 6, x 6, y -1 and x -1,
        // centred on 2.5.
        borders.up.transform.position = new Vector3(2.5f, 6, 0);
        borders.right.transform.position = new Vector3(6, 2.5f, 0);
        borders.down.transform.position = new Vector3(2.5f, -1, 0);
        borders.left.transform.position = new Vector3(-1, 2.5f, 0);
        ui.borders = borders;

        // These panels start hidden. Their names match those in Player.Show's panel list, which
        // lists them only while active.
        gc.OptionsScreen = Obj("Options", t, false);
        gc.HelpPanel = Obj("HelpPanel", t, false);
        Text("HelpText", gc.HelpPanel.transform, "Move guests onto snacks, use their skills, and keep the party happy!");
        gc.pauseBack = Obj("PauseBack", t, false);
        var choose = Add<ChoosePiece>("ChoosePiece", t, false);
        choose.gc = gc;
        choose.buttons = new PieceButton[3];
        // The piece chooser has three buttons, PieceButton1 to PieceButton3, each with a picture
        // and a name text.
        for (int i = 0; i < 3; i++)
        {
            var b = choose.buttons[i] = Add<PieceButton>("PieceButton" + (i + 1), choose.transform);
            b.mySprite = Image("PiecePicture", b.transform);
            b.myText = Text("PieceName", b.transform);
        }
        gc.choosePieceScreen = choose;
        return ui;
    }
}
