// What the scenes share: the UI and player in use, the sound option and how scene 0 opens its world.
public static class Global
{
    public enum LoadType { New, Existed }

    public static UI_Controller uiController;
    public static PlayerController playerController;
    public static bool bAudioOn = true;
    // A launch opens the last world as it was; CreateNewTerrain asks for a new one.
    public static LoadType loadType = LoadType.Existed;
}
