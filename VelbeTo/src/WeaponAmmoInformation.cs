/*
 * Holds one weapon's clip and reserve ammo counts along with their caps. The AmmoInClip and
 * TotalAmmo setters clamp anything above maxInClip or maxTotal down to the cap. The Add methods go
 * through those setters, so additions can never exceed the caps. Lower values, negatives included,
 * are stored as given.
 */
namespace VelbeTo
{
    public class WeaponAmmoInformation
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public WeaponAmmoInformation(string name, int ammoInClip, int totalAmmo, int maxInClip, int maxTotal)
        {
            this.name = name;
            this.ammoInClip = ammoInClip;
            this.totalAmmo = totalAmmo;
            // Fields are assigned directly rather than through the properties, so starting counts
            // above the caps are kept unclamped.
            this.maxTotal = maxTotal;
            this.maxInClip = maxInClip;
        }
        #region Methods

        public void AddAmmoToMax(int amount)
        {
            // For example, with maxTotal 90 and 80 in reserve, adding 20 leaves 90; a negative
            // amount subtracts, as the manager's reload does.
            TotalAmmo += amount;
        }

        public void AddAmmoToClip(int amount)
        {
            AmmoInClip += amount;
        }
        
        #endregion

        #region Properties
        
        private string name;
        private int ammoInClip;
        private int totalAmmo;
        private int maxTotal;
        private int maxInClip;

        public string Name
        {
            get { return name; }
        }
        public int MaxTotal
        {
            get { return maxTotal; }
        }
        public int MaxInClip
        {
            get { return maxInClip; }
        }
        public int AmmoInClip
        {
            get { return ammoInClip; }
            set 
            {
                if (value <= maxInClip)
                {
                    ammoInClip = value;
                }
                else
                {
                    ammoInClip = maxInClip;
                }
            }
        }
        public int TotalAmmo
        {
            get { return totalAmmo; }
            set
            {
                if (value <= maxTotal)
                {
                    totalAmmo = value;
                }
                else
                {
                    totalAmmo = maxTotal;
                }
            }
        }
        #endregion
    }
}
