/// <summary>
/// The three match modes, one for each menu icon in GameScenes.
/// </summary>
public enum GameType
{
    DEATHMATCH,
    TIMELIMIT,
    KINGOFTHEDOT
}
