/*
 * Two values declared False then True, so False has underlying value zero.
 */
namespace VelbeTo
{
    public enum PrivateGame
    {
        False,
        True
    }
}
