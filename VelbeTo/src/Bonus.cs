/*
 * Serializable enum of three bonus kinds: grenade, shockwave, blink.
 */
namespace VelbeTo
{
    using System;

    [Serializable]
    public enum Bonus
    {
        Grenade,
        Shockwave,
        blink
    }
}
