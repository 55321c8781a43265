/*
 * Seven player ranks, declared from ZombieFodder through to CantTouchThisSt.
 */
namespace VelbeTo
{
    public enum PlayerRank
    {
        ZombieFodder,
        TheDistraction,
        ZombieKiller,
        SuperSurvivor,
        TheHunter,
        LateNightDistroyer,
        CantTouchThisSt
    }
}
