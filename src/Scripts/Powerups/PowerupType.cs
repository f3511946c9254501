/// <summary>
/// Lists the three kinds of powerup.
/// </summary>
public enum PowerupType {
    FIRERATE,
    QUICKSHOT,
    SPEED
}
