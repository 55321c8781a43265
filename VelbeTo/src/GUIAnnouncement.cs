/*
 * Shows one full-screen announcement image at a time. Announce picks a texture by announcement
 * type and restarts the image at 1x1 with a static status of 0.7. Update then grows the image each
 * update toward the texture size, and once elapsed passes duration it starts a two-second fade
 * from 0.7 to 0. The image is added as a child GUI item of this announcement.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelbeTo
{
    public class GUIAnnouncement : GUIItem
    {
        GUIImage image;
        Texture2D[] gameOver;
        Texture2D gameStarted;
        Texture2D newRound;
        Texture2D coffeeBreak;
        /// <summary>
        /// Seconds the image stays up before the fade starts; a GameOver announcement sets it to
        /// 100.
        /// </summary>
        float duration = 2;
        float elapsed;
        TimeSpan timeToFadeOut = new TimeSpan(0, 0, 2);
        RoundManager roundManager;

        public GUIAnnouncement(RoundManager roundManager, Texture2D[] gameOver, Texture2D gameStarted, Texture2D newRound, Texture2D coffeeBreak)
            : base(Vector2.Zero)
        {
            this.roundManager = roundManager;

            this.gameOver = gameOver;
            this.gameStarted = gameStarted;
            this.newRound = newRound;
            this.coffeeBreak = coffeeBreak;

            // Starts with no texture and inactive; Update does nothing until Announce sets a
            // texture.
            image = new GUIImage(new Vector2(0, 0), null, new Vector2(800, 600));
            image.Active = false;
            AddGUIItem(image);
            Status = new GUIStatusStatic(1);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if (image.Texture != null)
            {
                elapsed += (float)gameTime.ElapsedGameTime.TotalSeconds;

                if (elapsed > duration)
                {
                    // The fade is created only once: it is skipped while already fading and after
                    // alpha reaches 0.
                    if (image.Status.Status != GUIFadeStatus.GUIStatus.Fading && image.Alpha != 0)
                        image.Status = new GUIStatusFade(timeToFadeOut, .7f, 0);
                }
                else
                {
                    // Each axis grows by 1/30 of the texture dimension per update, counted in
                    // updates rather than time. Example: for a width of 400 the step is about
                    // 13.33, so starting from 1 it takes 30 updates to reach about 401, where
                    // growth stops.
                    if (image.Size.X <= image.Texture.Width)
                        image.Size = new Vector2(image.Size.X + image.Texture.Width / 30f, image.Size.Y);
                    if (image.Size.Y <= image.Texture.Height)
                        image.Size = new Vector2(image.Size.X, image.Size.Y + image.Texture.Height / 30f);
                }
            }
        }

        public void Announce(Annoucement announcement, int round)
        {
            switch (announcement)
            {
                case Annoucement.NewRound:
                    image.Texture = newRound;
                    break;
                case Annoucement.GameOver:
                    image.Texture = GetRoundFrame(round);
                    duration = 100f;
                    break;
                case Annoucement.GameStarted:
                    image.Texture = gameStarted;
                    break;
                case Annoucement.CoffeeBreak:
                    image.Texture = coffeeBreak;
                    break;
                case Annoucement.None:
                    // None returns before touching the image, so any current announcement keeps
                    // running.
                    return; 
            }
            image.Status = new GUIStatusStatic(.7f);
            image.Size = new Vector2(1, 1);
            elapsed = 0;
            image.Active = true;
            
        }

        /// <summary>
        /// Picks a frame by round and clamps to the last one past the end; with 3 frames, round 7
        /// gives gameOver[2].
        /// </summary>
        private Texture2D GetRoundFrame(int round)
        {
            if (round < gameOver.Length)
                return gameOver[round];
            else
                return gameOver[gameOver.Length-1];
        }
    }
}
