/*
 * Serializable enum of three weapon kinds: pistol, shotgun and rifle.
 */
namespace VelbeTo
{
    using System;

    [Serializable]
    public enum Weapon
    {
        Pistol,
        Shotgun,
        Rifle
    }
}
