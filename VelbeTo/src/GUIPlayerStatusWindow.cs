/*
 * A half-transparent HUD panel for one player. It shows a background, gamertag, picture, a red
 * health bar, a grey stamina bar and an ammo display, each placed at an offset from the window's
 * position. Each Update copies the player's current stats into these children. The panel fades out
 * over three seconds when health reaches zero, and fades back in once it is fully hidden and
 * health has returned.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelbeTo
{
    public class GUIPlayerStatusWindow : GUIItem
    {
        PlayerInstance player;
        GUIImage background, playerIcon;
        GUIInformationalBar health, stamina;
        GUILabel name;
        GUIBulletDisplay bulletDisplay;
        TimeSpan fadeTime = new TimeSpan(0, 0, 3);

        /// <summary>
        /// Upper alpha for the whole panel; both fades run between 0 and this value.
        /// </summary>
        float maxAlpha = 0.5f;

        public GUIPlayerStatusWindow(PlayerInstance player, Vector2 position)
            : base(position)
        {
            this.player = player;
            // Starts hidden and fades up to maxAlpha over fadeTime, so the window appears
            // gradually.
            Status = new GUIStatusFade(fadeTime, 0, maxAlpha);
            background = new GUIImage(new Vector2(0, -32), Game1.DataManager.GUIPlayerInformationBackground,
                new Vector2(Game1.DataManager.GUIPlayerInformationBackground.Width, Game1.DataManager.GUIPlayerInformationBackground.Height));
            AddGUIItem(background);
            name = new GUILabel(new Vector2(-92, -80), player.GamerTag, Color.White, Game1.DataManager.GUIFontPlayerNameDisplay);
            AddGUIItem(name);
            playerIcon = new GUIImage(new Vector2(-64, -16), player.GamerImage, new Vector2(64, 64));
            AddGUIItem(playerIcon);
            health = new GUIInformationalBar(new Vector2(32, -40), new Vector2(128, 16), Game1.DataManager.GUIBlueBar, 1);
            health.Color = Color.Red;
            AddGUIItem(health);
            stamina = new GUIInformationalBar(new Vector2(32, -24), new Vector2(128, 16), Game1.DataManager.GUIBlueBar, 1);
            stamina.Color = Color.Gray;
            AddGUIItem(stamina);
            bulletDisplay = new GUIBulletDisplay(new Vector2(32, 0));
            AddGUIItem(bulletDisplay);
        }

        public override void Render(SpriteBatch batch)
        {
            base.Render(batch);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // Each bar gets current over maximum, so a full stat gives a value of 1.
            health.Value = player.Health/player.MaxHealth;
            stamina.Value = player.Stamina/player.MaxStamina;
            bulletDisplay.SetAmmo(player.AmmoInClip, player.TotalAmmo);
            bulletDisplay.SetReloadPercent(player.ReloadPercent);
            if (health.Value == 0)
            {
                // A fade-out starts only when none is already running and the panel is still
                // visible, so it doesn't restart every frame while the player stays dead.
                if (Status.Status != GUIFadeStatus.GUIStatus.Fading && Alpha != 0)
                    Status = new GUIStatusFade(fadeTime, maxAlpha, 0);
            }
            else if (Status.Alpha == 0)
                Status = new GUIStatusFade(fadeTime, 0, maxAlpha);
        }
    }
}
