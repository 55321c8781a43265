/*
 * Shows a menu panel that slides in from the right with one network gamer's gamertag, kill count,
 * rank name and best round. The caller must set Gamer_t. If it is still null when Update runs, the
 * Back item is activated at once, and that item was created with the "PlayerTable" screen. Update
 * adds Back once and then slides it with the transition. HandleInput activates Back whenever any
 * local playing gamer presses B. Draw moves the grey panel and the text along the same path as the
 * button. Kill counts for local gamers come from the matching signed-in gamer's tag, while remote
 * gamers use their network tag.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.GamerServices;

namespace VelbeTo
{
    class PlayerInfo : MenuItem
    {
        NetworkComponent networkComp;
        SpriteBatch spriteBatch;
        SpriteFont spriteFont;
        Texture2D blank;
        bool isInitialized = false;
        LocalNetworkGamer gamer;

        public PlayerInfo(Dictionary<string, GameScreen> MenuScreenList) : base(MenuScreenList)
        {
            RequiredTransitionOnTime = TimeSpan.FromSeconds(.5);
            RequiredTransitionOffTime = TimeSpan.FromSeconds(.5);
        }

        public LocalNetworkGamer Gamer_t
        {
            get { return gamer; }
            set { gamer = value; }
        }

        public override void LoadContent()
        {
            base.LoadContent();
            spriteFont = CurrentManager.SpriteFont;
            spriteBatch = CurrentManager.SpriteBatch;

            blank = Content.Load<Texture2D>("blank");
        }

        public override void Update(GameTime gametime)
        {
            base.Update(gametime);

            if (!isInitialized)
            {
                // The flag makes sure Back is added only once, which keeps it at index 0, the
                // index used everywhere else in this class.
                SelectionItems.Add(new SelectionItem(Strings.Back, true, MenuScreenList_t["PlayerTable"], this));
                isInitialized = true;
            }
            
            // The button's x runs from 1300 at the start of the transition to 770 when it ends. It
            // stays 50 pixels to the right of the panel's left edge.
            SelectionItems[0].ItemPosition = new Vector2(1300 - (transitionMovementPercent / 100) * (530), 560);
            // A missing gamer makes Update activate Back on every frame for as long as it stays
            // null.
            if (gamer == null)
                SelectionItems[0].itemActivated();
        }

        public override void HandleInput(KeyboardInput keyboardInput)
        {
            // The network component is looked up again on every call rather than cached.
            // base.HandleInput is not called, so the only input this screen handles is the
            // B-button check.
            networkComp = NetworkComponent.FindSessionComponent(ScreenManager.Game);
            for(int i = 0; i < networkComp.LocalGamersPlaying.Count; i++)
            {
                // B from any local playing gamer closes the panel, not only the gamer being shown.
                if(keyboardInput.ButtonPressed(networkComp.LocalGamersPlaying[i].PlayerIndex, Buttons.B) == true)
                {
                    SelectionItems[0].itemActivated();
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            // The panel's left edge slides from 1250 to 720 over the transition. It is rounded
            // because Rectangle takes integers.
            int w = (int)Math.Round(1250 - (transitionMovementPercent / 100) * (530), 0);
            // Dividing by 200 caps the grey backdrop at half opacity. Its layer depth of .6 is
            // higher than the text's .5.
            spriteBatch.Draw(blank, new Rectangle(w, 160, 360, 480),
                null, new Color(Color.Gray, transitionMovementPercent / 200), 0, new Vector2(0, 0), SpriteEffects.None, .6f);
            
            if (Gamer_t != null)
            {
                spriteBatch.DrawString(spriteFont, gamer.Gamertag, new Vector2(w, 160),
                    new Color(Color.White, transitionMovementPercent / 100), 0, new Vector2(0, 0), .7f, SpriteEffects.None, .5f);
                // gamer.Tag must hold a PlayerTag, or the cast throws. Rank and best round are
                // read from this tag even for local gamers.
                PlayerTag tag = (PlayerTag)gamer.Tag;
              
                spriteBatch.DrawString(spriteFont, Strings.Kills, new Vector2(w + 30, 200),
                    new Color(Color.White, transitionMovementPercent / 100), 0, new Vector2(0, 0), 1, SpriteEffects.None, .5f);
                if (gamer.IsLocal)
                {
                    // Local gamers are matched to a signed-in gamer by gamertag. If none matches,
                    // no kill count is drawn.
                    foreach (SignedInGamer signedGamer in SignedInGamer.SignedInGamers)
                    {
                        if (gamer.Gamertag == signedGamer.Gamertag)
                        {
                            PlayerTag signedInTag = (PlayerTag)signedGamer.Tag;
                            spriteBatch.DrawString(spriteFont, signedInTag.profileStats.zombiesKilled.ToString(), new Vector2(w + 20, 240),
                            new Color(Color.White, transitionMovementPercent / 100), 0, new Vector2(0, 0), .6f, SpriteEffects.None, .5f);
                        }
                    }
                }
                else
                {
                    spriteBatch.DrawString(spriteFont, tag.profileStats.zombiesKilled.ToString(), new Vector2(w + 20, 240),
                        new Color(Color.White, transitionMovementPercent / 100), 0, new Vector2(0, 0), .6f, SpriteEffects.None, .5f); 
                }

                spriteBatch.DrawString(spriteFont, Strings.Rank, new Vector2(w + 30, 300),
                    new Color(Color.White, transitionMovementPercent / 100), 0, new Vector2(0, 0), 1, SpriteEffects.None, .5f);
                // The rank table is rebuilt on every Draw and passed to the tag, which picks the
                // matching rank name.
                Dictionary<PlayerRank, string> Ranks = PlayerTag.Rank();
                spriteBatch.DrawString(spriteFont, tag.RankName(Ranks), new Vector2(w + 20, 340),
                    new Color(Color.White, transitionMovementPercent / 100), 0, new Vector2(0, 0), .6f, SpriteEffects.None, .5f);
                spriteBatch.DrawString(spriteFont, Strings.BestRound, new Vector2(w + 30, 400),
                    new Color(Color.White, transitionMovementPercent / 100), 0, new Vector2(0, 0), 1, SpriteEffects.None, .5f);
                // Best round comes from the tag's saved data, not from its profile stats.
                spriteBatch.DrawString(spriteFont, tag.saveData.bestRound.ToString(), new Vector2(w + 20, 440),
                    new Color(Color.White, transitionMovementPercent / 100), 0, new Vector2(0, 0), .6f, SpriteEffects.None, .5f);
            }
        }
    }
}
