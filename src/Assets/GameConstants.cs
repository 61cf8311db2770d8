/// <summary>
/// Holds one static flag, soomlaInit, shared by all the game's code.
/// </summary>
public class GameConstants {

    public static bool soomlaInit;
}
