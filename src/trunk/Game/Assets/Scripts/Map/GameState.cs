/// <summary>
/// The phase a scene is in; GameScenes gives the game scene INGAME and the menu scene MENU.
/// </summary>
public enum GameState
{
    MENU,
    LOADING,
    INGAME,
    GAMEOVER
}
