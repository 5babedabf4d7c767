/// <summary>
/// Music kinds; NONE, as value 0, is what an unset MusicType holds.
/// </summary>
public enum MusicType
{
    NONE,
    MENU,
    GAME
}
