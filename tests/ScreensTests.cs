/*
 * Drives the scenes before a match through Kit.Begin, using Player presses, clicks, keys and
 * waits. It checks what each screen shows, what it saves through Data, and which scene index
 * EngineLoop moves to. Tests that pass keepPrefs restart a scene on the same save file, which
 * shows that choices outlast a reload. The last test saves a playlist on the overmap and then
 * starts a dev match to check the match plays those songs.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Kit;

// The screens before the match: resolution picker, comic, title screen, overmap and playlist.
public class ScreensTests
{
    [Fact]
    public void ResolutionScreenAppliesTheSavedChoiceSavesANewOneAndTheDontRemindMark()
    {
        Begin(0);
        Player.Wait(0.1f);
        // With no saved choice, the picker starts at 432 by 768.
        Assert.Equal((432, 768), (Screen.width, Screen.height));
        Assert.False(Player.Find("DontRemindX", true).activeSelf);
        Player.Press("ResolutionSelectionScreen", "SetRes3");
        Assert.Equal((720, 1280), (Screen.width, Screen.height));
        Player.Press("ResolutionSelectionScreen", "CheckDontRemind");
        Assert.True(Player.Find("DontRemindX", true).activeSelf);

        // Each Begin with keepPrefs reloads the scene on the same saves. So the resolution seen
        // after a reload is the last one pressed, and the DontRemind mark set earlier is still
        // shown.
        Begin(0, keepPrefs: true);
        Player.Press("ResolutionSelectionScreen", "SetRes1");
        Begin(0, keepPrefs: true);
        Player.Wait(0.1f);
        Assert.Equal((432, 768), (Screen.width, Screen.height));
        Player.Press("ResolutionSelectionScreen", "SetRes4");
        Begin(0, keepPrefs: true);
        Player.Wait(0.1f);
        Assert.Equal((1080, 1920), (Screen.width, Screen.height));
        Assert.True(Player.Find("DontRemindX").activeSelf);
        Player.Press("ResolutionSelectionScreen", "CheckDontRemind");
        // Pressing the check a second time clears the saved flag.
        Assert.False(Data.GET_DONTREMIND());

        Player.Press("ResolutionSelectionScreen", "NextScene");
        Player.Wait(Player.Step);
        Assert.Equal(1, EngineLoop.sceneIndex);
        NoErrors();
    }

    [Fact]
    public void ComicMovesEachPanelInWithItsQuoteThenFadesToTheTitleScreen()
    {
        Begin(1);
        var comic = Find<ComicController>();
        Player.Wait(4);
        Player.Key(KeyCode.Space);
        // Right after the first Space the quote text is empty, and it only shows once panel 0 has
        // moved to the centre.
        Assert.Equal("", comic.mainText.text);
        Player.Wait(1.2f);
        Assert.Equal(comic.quotes[0], comic.mainText.text);
        Assert.Equal(comic.center.position, comic.comics[0].position);
        Player.Key(KeyCode.Space);
        Player.Wait(0.6f);
        Assert.Equal(comic.quotes[1], comic.mainText.text);
        Assert.Equal(1f, comic.mainText.color.a);
        Assert.Equal(comic.center.position, comic.comics[1].position);
        // Moving to the next panel pushes the previous one offscreen to the left.
        Assert.Equal(comic.offscreenLeft.position, comic.comics[0].position);
        Player.Press("ComicController", "Tap");
        Player.Press("ComicController", "Tap");
        Player.Wait(0.6f);
        Assert.Equal(comic.quotes[2], comic.mainText.text);
        // Two taps in a row end on screen 3 with the third quote showing.
        Assert.Equal(3, comic.currentScreen);
        Player.Key(KeyCode.Space);
        Player.Wait(0.9f);
        // The last Space starts a fade: the scene is still index 1 after 0.9 seconds and has
        // become index 2 after another 0.2.
        Assert.Equal(1, EngineLoop.sceneIndex);
        Player.Wait(0.2f);
        Assert.Equal(2, EngineLoop.sceneIndex);
        NoErrors();
    }

    [Fact]
    public void TitleScreenPlaysMusicTogglesSettingsClearsAndUnlocksAndLeaves()
    {
        Begin(2);
        Player.Wait(0.1f);
        var title = Find<TitleScreenController>();
        Assert.True(title.sound.theMusic.isPlaying);
        Assert.Equal("title music", title.sound.theMusic.clip.name);
        Player.Press("TitleScreenController", "OpenOptions");
        Assert.True(title.optionsScreen.activeSelf);
        Assert.False(title.musicPizza.activeSelf || title.soundPizza.activeSelf);
        Player.Press("TitleScreenController", "ToggleMusic");
        // A pizza marker is shown when its setting is off, so each toggle flips the marker and the
        // saved value together.
        Assert.True(title.musicPizza.activeSelf);
        Assert.False(Data.GetMusicEnabled());
        Player.Press("TitleScreenController", "ToggleSound");
        Assert.True(title.soundPizza.activeSelf);
        Assert.False(Data.GetSoundEnabled());
        Player.Press("TitleScreenController", "ToggleSound");
        Assert.False(title.soundPizza.activeSelf);
        Assert.True(Data.GetSoundEnabled());

        Data.SetMissionUnlocked(1);
        Data.AddStars(4);
        Player.Press("TitleScreenController", "DeleteEverything");
        Assert.False(Data.MissionUnlocked(1));
        Assert.Equal(0, Data.GetStars());
        // Clearing everything turns music back on, and the bottom text confirms the clear.
        Assert.True(Data.GetMusicEnabled());
        Assert.Equal("~ ALL DATA CLEARED ~", title.bottomText.text);
        Player.Press("TitleScreenController", "UNLOCKEVERYTHING");
        // The unlock button opens songs 0 to 4 but not song 5.
        Assert.All(Enumerable.Range(0, 5), i => Assert.True(Data.GetSongUnlocked(i)));
        Assert.False(Data.GetSongUnlocked(5));
        Player.Press("TitleScreenController", "Play");
        Player.Wait(Player.Step);
        Assert.Equal(3, EngineLoop.sceneIndex);

        Begin(2, keepPrefs: true);
        Player.Press("TitleScreenController", "GoToResPicker");
        Player.Wait(Player.Step);
        Assert.Equal(0, EngineLoop.sceneIndex);
        Begin(2, keepPrefs: true);
        Player.Wait(0.1f);
        Assert.False(EngineLoop.quit);
        Player.Key(KeyCode.Escape);
        Assert.True(EngineLoop.quit);
        NoErrors();
    }

    [Fact]
    public void OvermapLocksNodesFromProgressShowsScoresAndPlaysAMission()
    {
        Begin(3);
        Data.ClearAllData();
        Data.SetMissionUnlocked(1);
        Data.SaveMissionHigh(1, 45);
        Player.Wait(0.1f);
        var overmap = Find<OvermapController>();
        // With mission 1 the highest unlocked, nodes 0 and 1 are open and node 2 is locked.
        Assert.Equal(new[] { false, false, true }, overmap.nodes.Select(n => n.locked));
        Assert.Equal("Click on one of the circles! They're cool sites for parties.", overmap.dialogue.text.text);
        Assert.Equal("beach", overmap.soundManager.theMusic.clip.name);

        Player.Click("Node1");
        Player.Wait(1);
        Assert.Equal(overmap.nodes[1].transform.position, overmap.overmapKnight.transform.position);
        Assert.Equal("The Living Room", overmap.missionTitle.text);
        Assert.Equal("45", overmap.topScore.text);
        // A high score of 45 on mission 1 lights the first two of the three stars.
        Assert.Equal(new[] { true, true, false }, overmap.stars.Select(s => s.activeSelf));
        Assert.Equal(overmap.nodes[1].myMission.horseyOvermapQuote, overmap.dialogue.text.text);

        Player.Click("Node2");
        Player.Wait(1);
        Assert.Equal("Hmm. That area's not unlocked (for partying) yet. Soon!", overmap.dialogue.text.text);
        // Clicking a locked node only changes the dialogue; the knight and title stay on the node
        // chosen before.
        Assert.Equal(overmap.nodes[1].transform.position, overmap.overmapKnight.transform.position);
        Assert.Equal("The Living Room", overmap.missionTitle.text);

        Player.Press("OvermapController", "PlayMission");
        // PlayMission saves the chosen mission as current at once, and the match scene loads
        // within 1.6 seconds.
        Assert.Equal(1, Data.LoadCurrentMission());
        Player.Wait(1.6f);
        Assert.Equal(4, EngineLoop.sceneIndex);

        Begin(3, keepPrefs: true);
        Data.Set_JUSTCOMPLETEDMISSION();
        Player.Wait(0.1f);
        overmap = Find<OvermapController>();
        // With mission 1 current and the just-completed flag set, the overmap unlocks node 2,
        // saves it, and shows mission 2's title. The knight reaches node 2 within 2 seconds and
        // the flag is cleared.
        Assert.False(overmap.nodes[2].locked);
        Assert.True(Data.MissionUnlocked(2));
        Assert.Equal("Woo! Cool party! *stretch* You know what, let's do another party. Right now.", overmap.dialogue.text.text);
        Assert.Equal("The Rooftop", overmap.missionTitle.text);
        Player.Wait(2);
        Assert.Equal(overmap.nodes[2].transform.position, overmap.overmapKnight.transform.position);
        Assert.False(Data.Check_JUSTCOMPLETEDMISSION());

        Begin(3, keepPrefs: true);
        Data.SaveCurrentMission(2);
        Data.Set_JUSTCOMPLETEDMISSION();
        Player.Wait(0.1f);
        overmap = Find<OvermapController>();
        // The flag is also cleared when mission 2 was the one just completed.
        Assert.False(Data.Check_JUSTCOMPLETEDMISSION());
        Assert.Equal("Total Stars: 0", overmap.totalStars.text);
        Assert.Equal("beach", overmap.soundManager.theMusic.clip.name);

        // Escape opens the quit screen, and QuitToTitle goes back to scene 2.
        Player.Key(KeyCode.Escape);
        Assert.True(overmap.quitScreen.activeSelf);
        Player.Press("OvermapController", "QuitToTitle");
        Player.Wait(Player.Step);
        Assert.Equal(2, EngineLoop.sceneIndex);
        NoErrors();
    }

    [Fact]
    public void PlaylistUnlocksByStarsTakesThreeSongsSavesThemAndTheNextMatchPlaysThem()
    {
        Begin(3);
        Data.ClearAllData();
        Data.AddStars(6);
        Player.Wait(0.1f);
        Player.Press("PlaylistManager", "Open");
        var playlist = Find<PlaylistManager>();
        // Six stars unlock songs 0 to 3. Song 4 stays locked.
        Assert.Equal(new[] { true, true, true, true, false }, Enumerable.Range(0, 5).Select(Data.GetSongUnlocked));
        Assert.Equal("1. Rockin' Rhubarb", playlist.playlist[0].text);

        Player.Press("PlaylistManager", "ClearPlaylist");
        Assert.False(playlist.saveButton.interactable);
        Player.Press("Slot5", "ClickMe");
        // A locked slot adds nothing, and Save stays disabled until exactly three songs are
        // chosen.
        Assert.Empty(playlist.currentPlaylist);
        Player.Press("Slot2", "ClickMe");
        Player.Press("Slot4", "ClickMe");
        Assert.False(playlist.saveButton.interactable);
        Player.Press("Slot3", "ClickMe");
        Assert.True(playlist.saveButton.interactable && playlist.readyToGoText.activeSelf);
        Assert.Equal(new[] { "1. Magic 'n' Nice", "2. Ghoulish Appearance", "3. All Night Worm Boy" }, playlist.playlist.Select(t => t.text));
        Player.Press("Slot1", "ClickMe");
        // A fourth pick is refused: the count stays at 3 and slot 1 gets no check mark.
        Assert.Equal(3, playlist.currentPlaylist.Count);
        Assert.False(playlist.songSelectors[0].checkMark.activeSelf);
        Assert.True(playlist.songSelectors[1].checkMark.activeSelf);
        Player.Press("PlaylistManager", "SaveAndClosePlaylist");
        Assert.False(playlist.gameObject.activeSelf);
        Assert.Equal(new[] { SongType.MagicNNice, SongType.GhoulishAppearance, SongType.AllNightWormBoy }, Data.LoadPlaylist());

        // A dev match on the same saves loads the saved playlist. Here the song lengths stay at
        // 15, 20 and 30, so the second song starts after 15 turns. The resource spawner's rate is
        // left at its unmodified value.
        Begin(4, dev: true, keepPrefs: true);
        Player.Wait(3);
        Assert.Equal(new[] { SongType.MagicNNice, SongType.GhoulishAppearance, SongType.AllNightWormBoy }, Gc.songManager.currentPlaylist.Select(s => s.songType));
        Assert.Equal(new[] { 15, 20, 30 }, Gc.songLengths);
        Assert.Equal("song Magic 'n' Nice", Gc.soundManager.theMusic.clip.name);
        for (int turn = 0; turn < 15; turn++) Player.Key(KeyCode.Space);
        Assert.Equal(SongType.GhoulishAppearance, Gc.currentSong.songType);
        Assert.Equal(Gc.resourceSpawner.unmodifiedRate, Gc.resourceSpawner.rate);
        NoErrors();
    }
}
