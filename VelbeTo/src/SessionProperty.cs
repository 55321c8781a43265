/*
 * Two session property keys: game mode and private game.
 */
namespace VelbeTo
{
    public enum SessionProperty
    {
        GameMode,
        PrivateGame
    }
}
