/*
 * A composite GUI item that shows ammunition as two text labels and a gold bar over a background
 * image, all placed relative to the item's position. The constructor builds the child items and
 * adds them. SetAmmo and SetReloadPercent only change those children's values, so they work only
 * on an item that has been constructed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelbeTo
{
    public class GUIBulletDisplay : GUIItem
    {
        #region Members

        private GUIImage background;

        private GUILabel currentAmmo;
        private GUILabel maxAmmo;

        private GUIInformationalBar informationBar;

        #endregion

        #region Set Value
        /// <summary>
        /// The strings are shown exactly as passed, with no formatting or parsing.
        /// </summary>
        public void SetAmmo(string current, string total)
        {
            this.currentAmmo.Value = current;
            this.maxAmmo.Value = total;
        }

        public void SetReloadPercent(float percent)
        {
            // Only the bar's fill value changes; its size and colour stay as the constructor set
            // them.
            this.informationBar.Value = percent;
        }
        #endregion

        public GUIBulletDisplay(Vector2 position)
            : base(position)
        {
            // The background is added first, so the bar and the labels are drawn over it.
            this.background = new GUIImage(Vector2.Zero, Game1.DataManager.GUIAmmoBarBackground,
                new Vector2(128.0f, 32.0f));
            this.AddGUIItem(this.background);

            this.informationBar = new GUIInformationalBar(Vector2.Zero, new Vector2(128.0f, 32.0f),
                Game1.DataManager.GUIBlueBar, 0.0f);
            this.informationBar.Color = Color.Gold;
            this.AddGUIItem(this.informationBar);

            // The current-ammo label sits 30 left of the origin and the total label 26 right, both
            // raised by 12, so the two values flank the centre of the bar.
            this.currentAmmo = new GUILabel(new Vector2(-30.0f, -12.0f), "-", Color.White,
                Game1.DataManager.GUIFontPlayerNameDisplay);
            this.AddGUIItem(this.currentAmmo);

            this.maxAmmo = new GUILabel(new Vector2(26.0f, -12.0f), "-", Color.White,
                Game1.DataManager.GUIFontPlayerNameDisplay);
            this.AddGUIItem(this.maxAmmo);
        }
    }
}
