/*
 * Four packet kinds: teams, map, profile stats and game start timer.
 */
namespace VelbeTo
{
    public enum PacketType
    {
        Teams,
        Map,
        ProfileStats,
        GameStartTimer
    }
}
