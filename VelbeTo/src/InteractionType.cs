/*
 * Four interaction kinds: generic, player, barrier and classic zombie.
 */
namespace VelbeTo
{
    public enum InteractionType
    {
        Generic,
        Player,
        Barrier,
        ZombieClassic
    }
}
