/*
 * Four input press states: just pressed, held, just released, not pressed.
 */
namespace VelbeTo
{
    public enum PressState
    {
        JustPressed,
        Held,
        JustReleased,
        NotPressed
    }
}
