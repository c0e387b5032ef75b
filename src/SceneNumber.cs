/// <summary>
/// Build indexes of the scenes that the overmap loads.
/// </summary>
public enum SceneNumber { TitleScreen = 2, MapTwo = 4 }
