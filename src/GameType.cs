/// <summary>
/// The three game modes, Singe, Multi and Endless.
/// </summary>
public enum GameType
{
    Singe,
    Multi,
    Endless
}
