/*
 * Kinds of announcement, including None, game over, start, new round.
 */
namespace VelbeTo
{
    public enum Annoucement
    {
        None,
        GameOver,
        GameStarted,
        NewRound,
        CoffeeBreak
    }
}
