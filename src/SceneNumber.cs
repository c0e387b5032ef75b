/// <summary>
/// Build indexes of the title screen and the match scenes.
/// </summary>
public enum SceneNumber { TitleScreen = 2, MapTwo = 4 }
