using System.Collections.Generic;
using ZombieGameEditor;

namespace VelbeTo
{
    /// <summary>
    /// Tracks clip and reserve ammo per weapon, keyed by weapon name, so two items with the same
    /// name share one entry.
    /// </summary>
    public class WeaponAmmoManager
    {
        private PlayerInstance instance;
        private Dictionary<string, WeaponAmmoInformation> weaponAmmo = new Dictionary<string,WeaponAmmoInformation>();

        public WeaponAmmoManager(PlayerInstance instance)
        {
            this.instance = instance;
        }

        /// <summary>
        /// Pickup a weapon
        /// </summary>
        /// <param name="weapon">Weapon to pickup</param>
        public void PickupWeapon(Item weapon)
        {
            // A new entry starts empty; its limits come from the item's ClipSize and TotalAmmo.
            if (!weaponAmmo.ContainsKey(weapon.Name))
            {
                weaponAmmo.Add(weapon.Name, new WeaponAmmoInformation(weapon.Name, 0, 0, weapon.ClipSize, weapon.TotalAmmo));
                
                //if it has a total ammo rating, automatically reload it
                if (weapon.TotalAmmo != 0)
                {
                    weaponAmmo[weapon.Name].AddAmmoToMax(weapon.WEAPONCurrentAmmo);
                    ReloadWeapon(weapon.Name);
                }
                else
                {
                    weaponAmmo[weapon.Name].AddAmmoToClip(weapon.WEAPONCurrentAmmo);
                }
            }
            else //if we already have that weapon in our inventory
            {
                // A duplicate pickup only adds ammo, to reserve when it has a limit, else to the
                // clip; with both limits zero nothing is added.
                if (weaponAmmo[weapon.Name].MaxTotal != 0)
                {
                    weaponAmmo[weapon.Name].AddAmmoToMax(weapon.WEAPONCurrentAmmo);
                }
                else if (weaponAmmo[weapon.Name].MaxInClip != 0)
                {
                    weaponAmmo[weapon.Name].AddAmmoToClip(weapon.WEAPONCurrentAmmo);
                }
               
            }
        }

        /// <summary>
        /// Reloads the current weapon we are using
        /// </summary>
        public void ReloadCurrentWeapon()
        {
            // Throws if the current weapon was never picked up.
            WeaponAmmoInformation info = weaponAmmo[instance.CurrentWeapon.Name];
            //make sure we actually have extra ammo
            if (info.TotalAmmo > 0)
            {
                // Moves the clip's shortfall from reserve, capped by what the reserve holds; e.g.
                // clip 10 of max 30 with reserve 15 loads 15.
                int amountToLoad = info.MaxInClip - info.AmmoInClip;
                //if the amount we want to load is less than the ammo we have, set the amount to load to all of our ammo
                if (amountToLoad > info.TotalAmmo)
                {
                    amountToLoad = info.TotalAmmo;
                }
                // Reserve is reduced before the clip is filled; both setters cap at their maximum.
                info.AddAmmoToMax(-amountToLoad);
                info.AddAmmoToClip(amountToLoad);
            }
        }

        /// <summary>
        /// Same as ReloadCurrentWeapon but for a named weapon; the name must already be present.
        /// </summary>
        public void ReloadWeapon(string name)
        {
            WeaponAmmoInformation info = weaponAmmo[name];
            //make sure we actually have extra ammo
            if (info.TotalAmmo > 0)
            {
                int amountToLoad = info.MaxInClip - info.AmmoInClip;
                //if the amount we want to load is less than the ammo we have, set the amount to load to all of our ammo
                if (amountToLoad > info.TotalAmmo)
                {
                    amountToLoad = info.TotalAmmo;
                }
                info.AddAmmoToMax(-amountToLoad);
                info.AddAmmoToClip(amountToLoad);
            }
        }

        /// <summary>
        /// Gets a weapons ammo information
        /// </summary>
        /// <param name="name">Name of the weapon</param>
        /// <returns>The weapon ammo information</returns>
        public WeaponAmmoInformation GetAmmoInfo(string name)
        {
            return weaponAmmo[name];
        }

        /// <summary>
        /// Picks up some ammo for a weapon
        /// </summary>
        /// <param name="weapon">Weapon</param>
        /// <param name="amount">Amount to add</param>
        public void PickupAmmo(string weapon, int amount)
        {
            // Reserve is capped at the weapon's maximum, so surplus ammo is lost; an unknown name
            // throws.
            weaponAmmo[weapon].AddAmmoToMax(amount);
        }

        public WeaponAmmoInformation CurrentWeaponAmmo
        {
            get { return weaponAmmo[instance.CurrentWeapon.Name]; }
        }
    }
}
