/*
 * Game phases; PlayerController accepts gameplay input only during GS_GAME.
 */
namespace _garmelix
{
    public enum GameState
    {
        GS_PAUSEMENU = 0,
        GS_GAME = 1,
        GS_LEVELCOMPLETED = 2,
        GS_GAME_OVER = 3,
        GS_OPTIONS = 4
    }
}
