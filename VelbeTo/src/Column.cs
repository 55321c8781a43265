/*
 * Internal enum of three column positions: left, center and right.
 */
namespace VelbeTo
{
    internal enum Column
    {
        left,
        center,
        right
    }
}
