/*
 * Five screen states: opening, closing, active, paused and hidden.
 */
namespace VelbeTo
{
    public enum CurrentScreenState
    {
        Opening,
        Closing,
        Active,
        Paused,
        Hidden
    }
}
