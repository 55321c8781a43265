/*
 * Four directions: up, down, left and right, in that order.
 */
namespace VelbeTo
{
    public enum Direction
    {
        Up,
        Down,
        Left,
        Right
    }
}
