/*
 * Runs one match. On Start it loads the current mission and playlist, builds the map, then plays
 * an intro that spawns buildings, trees, starting units, items and chips before the first song and
 * the opening dialogue. Play advances by turns through PassTurn, which darkens the background,
 * ticks the buildings, units, resources and resource spawner, then returns control to the player,
 * moves the clock and songs on and now and then spawns a pawn on row zero. Match length is the sum
 * of three song lengths, and reaching it completes the match and records stars. currentMode gates
 * input: selection starts only in playerTurn, selecting sets moveMode, targeted skills set
 * skillMode and dialogue sets dialogueMode.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using TMPro;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

public class GameController : MonoBehaviour {

    public Map map;
    public UnitFactory unitFactory;
    public DifficultyManager difficultyManager;
    public UIManager ui;
    public TutorialController tutorialController;
    public SoundManager soundManager;
    
    [HideInInspector]
    public int currentDifficultyLevel;
    [HideInInspector]
    public Unit currentlySelectedUnit;
    [HideInInspector]
    public Unit lastSelectedUnit;
    [HideInInspector]
    public int turnCount;

    /// <summary>
    /// Turn counts of the three songs in play order; GetTotalMatchLength and ClockUpdate read the
    /// first three entries, so a list with fewer than three throws.
    /// </summary>
    public List<int> songLengths;
    /// <summary>
    /// Board objects that TickEverything, the dev cooldown key and GetClearSpotsNextToUnits walk;
    /// StartGame replaces it with a new empty list.
    /// </summary>
    public List<WorldObject> allWorldObjects;
    public List<GameObject> currentlyAnimatingObjects;
    [HideInInspector]
    public GameMode currentMode;
    
    /// <summary>
    /// Running score; GainHappiness is the only place in this class that adds to it, and
    /// CompleteMatch turns it into stars.
    /// </summary>
    public int happiness;
    public SkillCard currentlySelectedCard;

    public MissionManager missionManager;
    [HideInInspector]
    public Mission mission;
    public EffectManager effectManager;
    public SpriteRenderer darkness;
    public bool dev_MODE;
    public Skill currentlyCastingSkill;
    public bool shouldSpawnNewRandomUnit;
    public int starsForThisMission;
    public GameObject Clock;
    public GameObject OptionsScreen;
    /// <summary>
    /// Turns since the last pawn spawn; reset to zero in StartGame and on each spawn.
    /// </summary>
    int spawnPawnTimer;
    /// <summary>
    /// Set from the mission in StartGame; song behaviors can lower it during play, which makes
    /// pawns come more often.
    /// </summary>
    public int pawnRate;
    /// <summary>
    /// Each building reference stays null when the mission disables that building; TickEverything
    /// checks for null before ticking.
    /// </summary>
    public WorldObject theKaraokeMachine;
    public WorldObject theFridge;
    public WorldObject theSnackBar;
    public SongManager songManager;
    public Song currentSong;
    public DataManager data;
    public GameObject HelpPanel;
    public ChoosePiece choosePieceScreen;
    public RandomResourceSpawner resourceSpawner;
    public GameObject pauseBack;


    /// <summary>
    /// Mission data must load before StartGame, which reads mission for the map tiles, the starting
    /// pieces and the pawn rate.
    /// </summary>
    void Start() {
        LoadData();
        StartGame();
    }
    void LoadData() {
        missionManager.LoadCurrentMission();
        mission = missionManager.currentMission;
        
        songManager.LoadCurrentPlaylist();
    }

    public void StartGame() {
        // Both lists are replaced here, dropping any entries from a previous call.
        allWorldObjects = new List<WorldObject>();
        currentlyAnimatingObjects = new List<GameObject>();
        CreateMap();
        
        // The match begins paused; PassTurn or UnPause later switches to playerTurn.
        currentMode = GameMode.pauseMode;
        map.ClearSelectionBoxes();
        
        turnCount = 0;
        ui.InitializeUI();
        
        unitFactory.Init();
        resourceSpawner.Init();

        // dev_MODE skips the camera tween and spawns pieces with shorter gaps.
        if (dev_MODE) {
            IntroSequence(true);
        } else {
            IntroSequence();
        }

        // pawnRate comes from the mission; GhoulishAppearance lowers it and later restores it to
        // this same mission value.
        spawnPawnTimer = 0;
        pawnRate = mission.spawnPawnRate;
    }

    public void SpawnBuildings() {
        // Each of the three buildings is spawned only if the mission allows it, leaving its
        // reference null otherwise.
        if (mission.disableKaraoke == false) {
            Vector2 karaokeSpot = map.KaraokeSpot();
            theKaraokeMachine = SpawnWorldObject("karaoke", karaokeSpot).GetComponent<WorldObject>();
        }

        
        if (mission.disableSnacks == false) {
            Vector2 snackSpot = map.SnackSpot();
            theSnackBar = SpawnWorldObject("snack bar", snackSpot).GetComponent<WorldObject>();
        }

        if (mission.disableFridge == false) {
            Vector2 fridgeSpot = map.FridgeSpot();
            theFridge = SpawnWorldObject("fridge", fridgeSpot).GetComponent<WorldObject>();
        }
        
        // Trees spawn after the buildings, one GetPossibleTreeSpot call each.
        for (int i = 0; i < mission.initialTrees; i++) {
            SpawnWorldObject("tree", map.GetPossibleTreeSpot());
        }

    }

    public void IntroSequence( bool fast = false) {
        // The map starts offset by (-1, -1); both paths end at the origin with scale 1.
        map.transform.position = new Vector3(-1f, -1f, 0f);
        if (fast) {   // because sometimes you want to get shown to your seat immediately
            map.transform.position = new Vector3(0f, 0f, 0f);
            map.transform.localScale = new Vector3(1f, 1f, 1f);
            SpawnInitialPieces(true);
            ui.FadeIn(true);
        } else {
            ui.FadeIn(true);
            // Slow intro: the map glides to the origin while shrinking from 1.5 to 1 over 1.5
            // seconds, and pieces spawn only when the scale tween completes.
            map.transform.DOMove(new Vector3(0f, 0f, 0f), 1.5f);
            map.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            map.transform.DOScale(1f, 1.5f).OnComplete(() => {
                SpawnInitialPieces();
            });
        }
    }

    public void Pause() {
        currentMode = GameMode.pauseMode;
        pauseBack.SetActive(true);
    }

    public void UnPause() {
        // Resumes play only while turns remain; once turnCount reaches the match length the game
        // stays in pauseMode.
        currentMode = turnCount < GetTotalMatchLength() ? GameMode.playerTurn : GameMode.pauseMode;
        pauseBack.SetActive(false);
    }
    public void SpawnInitialPieces(bool fast = false) {

        // The buildings and trees stand first, so no starting spot below is picked under them.
        // Everything added to this sequence runs later and in order, so the song and opening
        // dialogue come last.
        Sequence s = DOTween.Sequence();

        SpawnBuildings();
        
        // Delay between unit spawns; the dev fast path cuts it from .35 to .1 seconds.
        float spawnInterval = .35f;
        if (fast) {
            spawnInterval = .1f;
        }
        List<Vector2> possibleSpawns = map.GetPossibleStartingUnitPositions();
        
        
        List<Vector2> chosenSpots = new List<Vector2>();
        // One distinct spot is drawn per counted entry, and each pick is removed from
        // possibleSpawns so none repeats. Example: 3 units, 1 building, 2 items and 1 chips draw 7
        // spots. possibleSpawns must hold at least that many, since Random.Range(0, 0) returns 0
        // and indexing the emptied list throws.
        int spots = mission.startingUnits.Length + mission.startingBuildings.Length + mission.startingItems + mission.startingChips;
        // Next unused index into chosenSpots, advanced in turn by the units, items and chips
        // loops.
        int position = 0;
        for (int i = 0; i < spots; i++) {
            int r = Random.Range(0, possibleSpawns.Count);
            chosenSpots.Add(possibleSpawns[r]);
            possibleSpawns.RemoveAt(r);
        }

        foreach (GameObject u in mission.startingUnits) {
            // The callbacks run later, after position has moved on; copying it into a fresh local
            // each iteration makes every lambda read its own index.
            int pos = position;  // necessary to prevent the position index from breaking in deferred closure?
            
            s.AppendCallback(
                () => SpawnWorldObject(u, chosenSpots[pos])
            );
            position++;
            s.AppendInterval(spawnInterval);
        }

        s.AppendInterval(spawnInterval);
        
        // Items spawn right away rather than through a callback, so they appear before the delayed
        // units; the appended .1 second gaps only push back later callbacks.
        for (int i = 0; i < mission.startingItems; i++) {
            int index = position;
            SpawnRandomItem(chosenSpots[index]);
            s.AppendInterval(.1f);
            position++;
        }


        for (int i = 0; i < mission.startingChips; i++) {
            int pos = position;
            // Same per-iteration copy as in the units loop, so each chips callback keeps its own
            // spot.
            s.AppendCallback(() => SpawnWorldObject("chips", chosenSpots[pos])); // can't think what this fixes, but fixes it
            s.AppendInterval(.1f);
            position++;
        }
        
        // Runs after every unit and chips callback, so the first song starts once the board is
        // filled.
        s.AppendCallback(() => { 
            songManager.PlaySongNumber(0);
        });
        s.AppendCallback(FinishInitializing);

    }

    void FinishInitializing() {
        ui.dialogueManager.PlayOpeningDialogues();
        // The help panel opens only while mission 1 is still locked.
        if (data.MissionUnlocked(1) == false) {
            HelpPanel.SetActive(true);
        }                
    }

    public void PickUpResource(WorldObject worldObject, Unit collector) {
        // Each pickup type applies its own effect and sound; a type matching none of these checks
        // does nothing.
        Resource.ResourceType resourceType = worldObject.GetComponent<Resource>().resourceType;
        if (resourceType == Resource.ResourceType.item) {
            collector.GainItem(worldObject.GetComponent<ItemPickup>().myItem);
            ui.effectManager.PlayFloatingItem(collector.GetPosition(), worldObject.GetComponent<ItemPickup>().itemType);
            // The powerup sound plays only when the pickup sits below row 5.
            if (worldObject.GetPosition().y < 5) {
                soundManager.PlaySound(soundManager.powerup1, .75f);
            }
        }
        if (resourceType == Resource.ResourceType.soda) {
            int cooldown = GAMEDATA.stats.COOLDOWN_SODA;
            int happiness = GAMEDATA.stats.HAPPINESS_SODA;
            // Soda charges every cooldown of the collector and adds happiness. Example: with
            // HAPPINESS_SODA 10 and SHIRT_HAPPY_PENALTY 4, a collector with coolShirt gains 6.
            if (collector.HasPassive(PassiveSkill.SkillType.coolShirt)) {
                happiness = happiness - GAMEDATA.stats.SHIRT_HAPPY_PENALTY;
            }
            GainHappiness(happiness, worldObject.GetPosition());
            collector.ChargeAllCooldowns(cooldown);
            ui.PlayTextEvent("+" + cooldown.ToString() +" Cooldown", worldObject.GetPosition());
            soundManager.PlaySound(soundManager.can, .75f);
        }

        if (resourceType == Resource.ResourceType.chips) {
            int happiness = GAMEDATA.stats.HAPPINESS_CHIPS;
            // Both passives stack: with chips 8, a dip bonus of 3 and a shirt penalty of 4, a
            // collector with both gains 7.
            if (collector.HasPassive(PassiveSkill.SkillType.looksCoolEatingChips)) {
                happiness = happiness + GAMEDATA.stats.DIP_HAPPY_BONUS;
            }
            if (collector.HasPassive(PassiveSkill.SkillType.coolShirt)) {
                happiness = happiness - GAMEDATA.stats.SHIRT_HAPPY_PENALTY;
            }
            GainHappiness(happiness, worldObject.GetPosition());
            soundManager.PlaySound(soundManager.chips, .75f);
        }
        if (resourceType == Resource.ResourceType.pizza) {
            soundManager.PlaySound(soundManager.spell, .75f);
            worldObject.GetComponent<Pizza>().CreateLilPizzas();
        }
        if (resourceType == Resource.ResourceType.shirleyTemple) {
            soundManager.PlaySound(soundManager.spell, .75f);
            worldObject.GetComponent<ShirleyTemple>().SwapItUp(collector);
        }

        if (resourceType == Resource.ResourceType.pizzaSlice) {
            soundManager.PlaySound(soundManager.chips, .75f);
            // Pizza slices give a fixed 7 happiness rather than a GAMEDATA value.
            GainHappiness(7, worldObject.GetPosition());
        }
    }

    /// <summary>
    /// Adds quantity without any bound, so a negative value lowers the score; the effect plays
    /// before the total and the display change.
    /// </summary>
    public void GainHappiness(int quantity, Vector2 pos, bool crit = false) {
        ui.effectManager.PlayResourceEffect(pos, Resource.ResourceType.happiness, quantity, crit);
        happiness = happiness + quantity;
        ui.UpdateHappiness();
    }

    public GameObject SpawnWorldObject(string type, Vector2 pos) {
        GameObject g = unitFactory.CreateWorldObject(type);
        // Placed without animation; any Unit then gets its skills set up before the spawn effect
        // plays.
        MoveWorldObjectToPosition(g.GetComponent<WorldObject>(), pos, false);
        if (g.GetComponent<Unit>()) {
            g.GetComponent<Unit>().InitializeSkills();
        }
        
        effectManager.PlaySpawnEffect(pos);
        return g;
    }

    public GameObject SpawnWorldObject(GameObject o, Vector2 pos) {
        // Uses the prefab's object name, read through its Unit component, as the factory key, so
        // the prefab needs a Unit.
        string type = o.GetComponent<Unit>().name;
        GameObject g = unitFactory.CreateWorldObject(type);
        MoveWorldObjectToPosition(g.GetComponent<WorldObject>(), pos, false);
        if (g.GetComponent<Unit>()) {
            g.GetComponent<Unit>().InitializeSkills();
        }
        
        effectManager.PlaySpawnEffect(pos);
        return g;
    }

    public GameObject SpawnItem(ItemType i, Vector2 pos) {
        GameObject g = unitFactory.CreateItem(i);
        MoveWorldObjectToPosition(g.GetComponent<WorldObject>(), pos, false);
        return g;
    }

    public GameObject SpawnRandomItem(Vector2 pos) {
        // The random prefab only supplies an item type and the factory creates the actual item; an
        // empty passiveSkillPrefabs list makes the index throw.
        GameObject spawnedItem = unitFactory.passiveSkillPrefabs[Random.Range(0, unitFactory.passiveSkillPrefabs.Count)];
        GameObject g = unitFactory.CreateItem(spawnedItem.GetComponent<ItemPickup>().itemType);
        
        MoveWorldObjectToPosition(g.GetComponent<WorldObject>(), pos, false);
        return g;
    }

    public void MoveWorldObjectToPosition(WorldObject a, Vector2 pos, bool animated = true) {
        map.MovePieceToPosition(a, pos, animated);

    }

    public void Update() {
        // Because WaitingForAnimation returns false, a worldTurn passes on the first frame it is
        // seen.
        if (currentMode == GameMode.worldTurn) {
            if (WaitingForAnimation() == false) {
                PassTurn();
            }
        }

        // Escape toggles the options screen without changing currentMode.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            OptionsScreen.SetActive(!OptionsScreen.activeSelf);
        }
        
        
        // Dev shortcuts: C charges every unit's cooldowns by 99, W ends the match, H adds 35
        // happiness, R reloads the map scene, Space passes a turn.
        if (dev_MODE) {
            if (Input.GetKeyDown(KeyCode.C)) {
                foreach (WorldObject u in allWorldObjects) {
                    if (u.GetComponent<Unit>()) {
                        u.GetComponent<Unit>().ChargeAllCooldowns(99);
                    }
                }
            }
            
            if (Input.GetKeyDown(KeyCode.W)) {
                CompleteMatch();
            }
            if (Input.GetKeyDown(KeyCode.H)) {
                GainHappiness(35, new Vector3(0,0));
            }
            if (Input.GetKeyDown(KeyCode.R)) {
                SceneManager.LoadScene((int)SceneNumber.MapTwo);
            }
            if (Input.GetKeyDown(KeyCode.Space)) {
                PassTurn();
            }
        }
        
    }


    public void PassTurn() {
        // The counter moves first so UpdateBackground and the mode check see the new turn; on the
        // final turn UpdateBackground completes the match before anything ticks.
        turnCount++;
        UpdateBackground();
        TickEverything();
        // The mode is set to playerTurn after the world has ticked, so the player cannot act while
        // objects are still updating. A completed match stays paused and takes no more turns.
        currentMode = turnCount < GetTotalMatchLength() ? GameMode.playerTurn : GameMode.pauseMode;
        Clock.GetComponent<ClockRotate>().RotateClock();
        ClockUpdate();
        spawnPawnTimer++;
        // Uses strict greater-than, so the timer has to exceed pawnRate. No pawn spawns while row
        // zero has no empty spot.
        if (spawnPawnTimer > pawnRate && map.CanSpawnNewUnit()) {
            spawnPawnTimer = 0;
            // Pawns appear only on empty spots of row y = 0.
            List<Vector2> pos = map.GetListOfYZeroEmptySpots();
            SpawnWorldObject("pawn", pos[UnityEngine.Random.Range(0, pos.Count)]);
            
        }
        // The song ticks last, after all board objects and any new pawn.
        currentSong.Tick();

    }

    void CheckEachTileForUnit() {
        Tile[,] grid = map.newGrid;
        int squaresX = grid.GetLength(0);
        int squaresY = grid.GetLength(1);
        for (int x = 0; x < squaresX; x++) {
            for (int y = 0; y < squaresY; y++) {
                Tile t = grid[x, y];
                foreach (WorldObject u in allWorldObjects) {
                    if (t.GetPosition() == u.GetPosition()) {
                        t.PlaceThing(u);
                    }
                }
            }
        }
    }

    private void ClockUpdate() {
        int totalLength = GetTotalMatchLength();
        // Example with songLengths 10, 12, 8: song 1 starts at turn 10, song 2 at turn 22, and the
        // match ends at turn 30.
        int firstTransition = songLengths[0];
        int secondTransition = songLengths[0] + songLengths[1];
        if (turnCount == firstTransition) {
            songManager.PlaySongNumber(1, true);
        }

        if (turnCount == secondTransition) {
            songManager.PlaySongNumber(2, true);
        }

        int turnsLeft = totalLength - turnCount;
        // The countdown starts with 3 turns left and then shows 3, 2, 1 and 0 on the last four
        // turns.
        if (turnsLeft == 3) {
            ui.StartCountdown();
        }

        if (turnsLeft <= 3) {
            ui.UpdateCountdown(turnsLeft);
        }
    }

    public void UpdateBackground() {
        int total = GetTotalMatchLength();
        Debug.Log(total);
        // Float division makes the ratio grow gradually: at 15 of 30 turns the darkness overlay
        // sits at alpha 0.5, and at a ratio of 1 the match completes instead.
        float val = (float)turnCount / total;
        if (val >= 1) {
            CompleteMatch();
        } else {
            darkness.color = new Color(1,1,1,val);    
        }
        
    }

    public void CompleteMatch() {
        // Stars come from the happiness total at this moment and are stored on the field before
        // the results are saved.
        starsForThisMission = Utils.GetStarLevelForMission(happiness, mission);
        missionManager.SaveMissionResults();
        missionManager.FlagReturningFromCompletedMission();
        ui.FadeToWhite();
        ui.ShowMatchEndButtons();
    }

    void TickEverything() {
        
        // Buildings tick before the board objects, and the resource spawner ticks last.
        if (theSnackBar != null) {
            theSnackBar.GetComponent<SnackBar>().Tick();
        }

        if (theFridge != null) {
            theFridge.GetComponent<Fridge>().Tick();
        }

        if (theKaraokeMachine != null) {
            theKaraokeMachine.GetComponent<KaraokeMachine>().Tick();
        }
        
        // Iterates backwards so that objects removing themselves from the list during Tick do not
        // shift the items still to be visited; a unit that removed itself is not read again.
        for (int i = allWorldObjects.Count - 1; i > -1; i--) {
            // An object with a Unit ticks only as a unit, even if it also has a Resource.
            if (allWorldObjects[i].GetComponent<Unit>()) {
                allWorldObjects[i].GetComponent<Unit>().Tick();
            }
            else if (allWorldObjects[i].GetComponent<Resource>()) {
                allWorldObjects[i].GetComponent<Resource>().Tick();
            }
        }

        resourceSpawner.Tick();
        
    }

    

    void CreateMap() {
        map.Initialize(mission.altTile, mission.altTile2);
    }

    public bool CreateSelectionBoxes() {
        // With no moves available the unit is deselected at once and false is returned, so no
        // selection boxes appear.
        if (currentlySelectedUnit.GetMovementPositions().Count < 1) {
            DeselectCurrentUnit();
            return false;
        }

        foreach (Vector2 pos in currentlySelectedUnit.GetMovementPositions()) {
            // Tiles holding a building get the second Select flag, marking them differently from
            // plain moves.
            if (map.GetTile(pos).GetBuilding()) {
                map.GetTile(pos).Select(true, true);
            } else {
                map.GetTile(pos).Select(true);
            }
        }

        return true;
    }
    
    public void TryToClickUnit(Unit newUnit) {
        // Always clears first; a new selection is made only in playerTurn, so in any other mode a
        // click just drops the current selection.
        DeselectCurrentUnit();
        if (currentMode == GameMode.playerTurn) {
            SelectUnit(newUnit);
        }
        UpdateUI();
    }

    public void SelectUnit(Unit unit) {
        // A pawn at row 5 opens the upgrade screen instead of being selected.
        if (unit.GetComponent<Pawn>()) {
            if (unit.GetPosition().y == 5) {
                UpgradeToNewUnit(unit);
                return;
            }
        }
        
        // The description plays only when this unit differs from the last one selected, so
        // reselecting stays quiet.
        if (lastSelectedUnit != unit) {
            PlayWorldObjectDescription(unit);
        }
        currentMode = GameMode.moveMode;
        currentlySelectedUnit = unit;
        lastSelectedUnit = unit;
        CreateSelectionBoxes();
        ui.ShowUnitSkills(unit);
        ui.ShowPassiveSkills(unit);
        unit.GetMyTile().UNITSELECTED.SetActive(true);
    }

    public void PlayWorldObjectDescription(WorldObject u) {
        string msg = u.GetDescription();
        // Null or one-character descriptions are skipped.
        if (msg == null) {return;}

        if (msg.Length < 2) {return;}
        
        ui.PlayMessage(msg);
    }

    public void DeselectCurrentUnit() {
        Tile[,] grid = map.newGrid;
        int squaresX = grid.GetLength(0);
        int squaresY = grid.GetLength(1);
        // Clears the marker on every tile, not just the selected unit's tile.
        for (int x = 0; x < squaresX; x++) {
            for (int y = 0; y < squaresY; y++) {
                Tile t = grid[x, y];
                t.UNITSELECTED.SetActive(false);
            }
        }
        if (currentlySelectedUnit != null) {
            currentlySelectedUnit = null;
        }
        map.ClearSelectionBoxes();
    }

    public void UpdateUI() {
        ui.UpdateHappiness();
    }

    

    public void BeginCasting(Skill skill) {
        // Autocast skills run at once and never enter skillMode or highlight targets.
        if (skill.autocast) {
            skill.Execute();
            return;
        }
        
        // Kept for the later targeting step while every target tile is highlighted for the skill.
        currentlyCastingSkill = skill;
        string name = skill.properName;
        ui.PlayMessage("Choose where to use the " + name + " ability!");
        currentMode = GameMode.skillMode;
        List<Vector2> choices = skill.GetListOfTargets();
        foreach (Vector2 pos in choices) {
            map.GetTile(pos).SelectForSkill(true);
        }
    }

    public List<Vector2> GetClearSpotsNextToUnits() {
        
        List<Vector2> result = new List<Vector2>();

        // Collects each completely empty tile beside any unit once; Contains keeps out duplicates
        // where units share neighbors.
        foreach (WorldObject unit in allWorldObjects) {
            if (unit.GetComponent<Unit>()) {
                foreach (Tile validTile in map.GetAdjacentTiles(unit.GetPosition())) {
                    if ((validTile.IsCompletelyEmpty()) && (result.Contains(validTile.GetPosition()) == false)) {
                        result.Add(validTile.GetPosition());
                    }
                }
            }
        }
        
        return result;
    }

    public void UpgradeToNewUnit(Unit pawn) {
        // Pausing stops further selection while the choose piece screen is open.
        currentMode = GameMode.pauseMode;
        choosePieceScreen.gameObject.SetActive(true);
        choosePieceScreen.Init(pawn);
    }

    public void UpgradePawn(Unit pawn, GameObject newUnitPrefab, bool queen = false, bool dancingQueen = false) {
        Vector2 position = pawn.GetPosition();
        // The pawn is removed before its replacement spawns, so the tile is free for the new
        // piece. dancingQueen takes priority over queen.
        pawn.KillMe();
        // Each branch spawns at the pawn's old position and calls PickUpThing on the new unit.
        if (dancingQueen) {
            GameObject newUnit = SpawnWorldObject("dancingQueen", position);
            newUnit.GetComponent<Unit>().PickUpThing();
        } else if (queen) {
            GameObject newUnit = SpawnWorldObject("queen", position);
            newUnit.GetComponent<Unit>().PickUpThing();
        } else {
            // Without a queen flag, the chosen prefab's name is the factory key.
            GameObject newUnit = SpawnWorldObject(newUnitPrefab.name, position);
            newUnit.GetComponent<Unit>().PickUpThing();
        }
        
        soundManager.PlaySound(soundManager.something, .75f);
    }

    public void PlayInfo(string msg) {
        ui.PlayMessage(msg);
    }

    public void PlayConversation(string[] dialogue) {
        Pause();
    }

    public bool WaitingForAnimation() {
        return false;
    }

    public void PlayAgain() {
        SceneManager.LoadScene((int)SceneNumber.MapTwo);
    }

    public void EndMatchReturnToHub() {
        SceneManager.LoadScene(3);
    }

    public void DebugRestart() {
        SceneManager.LoadScene((int)SceneNumber.MapTwo);
    }

    public int GetTotalMatchLength() {
        // Sum of the first three song lengths; this is the turn at which the match ends.
        return songLengths[0] + songLengths[1] + songLengths[2];
    }

    public void PowerUpCurrentSong() {
        currentSong.MyPowerup();
    }

    public void StartDialogueMode() {
        // Pause shows the pause backdrop and sets pauseMode, which the next line replaces with
        // dialogueMode.
        Pause();
        currentMode = GameMode.dialogueMode;
        ui.dialogueManager.SlideIn();
        ui.dialogueManager.TurnOnClickForNext();
        ui.borders.AnimateIn();
    }

    public void FinishDialogueMode() {
        // UnPause returns to playerTurn, or stays paused if the match is over.
        UnPause();
        ui.dialogueManager.SlideOut();
        ui.dialogueManager.TurnOffClickForNext();
        ui.borders.AnimateOut();
        map.TutorialTURNOFFALLHIGLIGHTS();
    }

    public void AdvanceDialogue() {
        // Clicks outside dialogueMode do nothing.
        if (currentMode == GameMode.dialogueMode) {
            ui.dialogueManager.NextDialogue();
        }
    }
}
