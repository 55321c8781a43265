/*
 * Zombie variants; AiManager tags each spawned instance with one of these.
 */
namespace VelbeTo
{
    public enum AIType
    {
        RegZom,
        PreTeen,
        AZom,
        BZom,
        CZom,
        DZom
    }
}
