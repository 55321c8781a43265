/*
 * Four enumerations that label item kinds: weapon attack style, consumable stat, consumable effect
 * scope and interactive object category; they hold no logic.
 */
using Microsoft.Xna.Framework;

namespace ZombieGameEditor
{
    public enum weaponAttackType
    {
        Projectile,
        CloseRanged
    }
    public enum consumableType
    {
        Damage,
        Life,
        MovementSpeed,
        ReloadSpeed,
        Ammo
    }

    public enum consumableEffects
    {
        SelfBonus,
        TeamBonus,
        ZombieBonus
    }

    public enum interactiveObjectType
    {
        Weapon,
        Consumable,
        Summon
    }
}
