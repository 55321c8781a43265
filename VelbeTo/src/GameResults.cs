/*
 * Shows the end-of-game results popup: a black backdrop, an A-button prompt beside a single Back
 * item, and one column per local gamer with gamertag, rank, a kill-progress bar, round reached,
 * kills, accuracy and team revives. Update adds the Back item once and looks up the session's
 * NetworkComponent; if there is none, it activates Back straight away. Draw matches each playing
 * gamer to the session's LocalNetworkGamer by gamertag to reach its PlayerTag, then reveals the
 * rows one at a time as transitionMovementPercent passes each multiple of 9. HandleInput zeroes
 * the same per-game counters that Draw reads, but only once the screen is closing.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
#endregion

namespace VelbeTo
{
    /// <summary>
    /// The results screen shown at the end of a game,
    /// listing the statistics of each local player.
    /// </summary>
    class GameResults : AbstractPopupScreen
    {


        //Graphics
        private SpriteFont spriteFont;
        /// <summary>
        /// The font and batch are the screen manager's shared ones, cached in LoadContent; this
        /// screen draws into the batch without calling Begin or End itself.
        /// </summary>
        private SpriteBatch spriteBatch;
        /// <summary>
        /// A-button image drawn at 100,100, 80 px wide, just left of the Back item that Update
        /// places at 200,100.
        /// </summary>
        Texture2D aButton;
        /// <summary>
        /// Plain texture that is stretched and tinted black to cover the whole viewport behind the
        /// results.
        /// </summary>
        Texture2D blank;
        /// <summary>
        /// Guards the one-time setup in Update, so the Back item is added and the session lookup is
        /// done on the first frame only.
        /// </summary>
        bool isInitialized = false;
        /// <summary>
        /// The game's session component; while it is null, Update activates Back every frame and
        /// Draw draws no results.
        /// </summary>
        NetworkComponent networkComp;


        /// <summary>
        /// The screen fades in slowly (1.5 s) and leaves almost at once (0.01 s); Draw ties its
        /// row-by-row reveal to the transition percentage.
        /// </summary>
        public GameResults(Dictionary<string, GameScreen> PopupList)
            : base(PopupList)
        {
            this.RequiredTransitionOnTime = TimeSpan.FromSeconds(1.5);
            this.RequiredTransitionOffTime = TimeSpan.FromSeconds(0.01);
        }


        /// <summary>
        /// Caches the manager's shared font and batch, then loads the backdrop and button textures
        /// through this screen's Content.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            this.spriteFont = this.CurrentManager.SpriteFont;
            this.spriteBatch = this.CurrentManager.SpriteBatch;
            blank = Content.Load<Texture2D>("blank");

            

            aButton = Content.Load<Texture2D>("ButtonImages\\xboxControllerButtonA");

        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void Update(GameTime gametime)
        {
            base.Update(gametime);

            // The Back item gets no target screen (null), and isInitialized keeps it from being
            // added again on later frames.
            if (!isInitialized)
            {
                SelectionItems.Add(new SelectionItem(Strings.Back, true, null, this, false));
                networkComp = NetworkComponent.FindSessionComponent(this.ScreenManager.Game);
                isInitialized = true;
            }

           
                // Re-applied every frame: each item, which here is only Back, sits at 200,100,
                // right of the A-button image at 100 to 180.
                foreach (SelectionItem item in SelectionItems)
                {
                    item.ItemPosition = new Vector2(200, 100);
                }

             

                
             // With no session component Draw has nothing to show, so the Back item is activated
             // on every Update instead of waiting for input.
             if (networkComp == null)
             {
                 // Activate the back link
                 SelectionItems[0].itemActivated();
             }

           
        }

        /// <summary>
        /// Beyond the base handling, this only resets statistics, and only while the screen is
        /// closing and a session exists.
        /// </summary>
        public override void HandleInput(KeyboardInput keyboardInput)
        {
            base.HandleInput(keyboardInput);


            // TheNetworkSession is required as well, because the PlayerTag objects hang off the
            // session's LocalNetworkGamer entries.
            if (TheCurrentScreenState == CurrentScreenState.Closing && networkComp != null && networkComp.TheNetworkSession != null)
            {
                foreach (SignedInGamer gamer in networkComp.LocalGamersPlaying)
                {
                    // LocalGamersPlaying holds SignedInGamer objects, but the PlayerTag lives on
                    // the session's LocalNetworkGamer with the same gamertag, so each session
                    // gamer is compared by name.
                    for (int i = 0; i < networkComp.TheNetworkSession.LocalGamers.Count; ++i)
                    {
                        if (networkComp.TheNetworkSession.LocalGamers[i].Gamertag == gamer.Gamertag)
                        {
                            PlayerTag tag = (PlayerTag)networkComp.TheNetworkSession.LocalGamers[i].Tag;

                            // Only the per-game table is cleared; the saveData totals that Draw
                            // also shows are left alone. The reset can run on several closing
                            // frames, which changes nothing because the fields are simply set to
                            // zero again.
                            tag.gameResultsTable.bulletsShot = 0;
                            tag.gameResultsTable.cPRs = 0;
                            tag.gameResultsTable.round = 0;
                            tag.gameResultsTable.zombiesHit = 0;
                            tag.gameResultsTable.zombiesKilled = 0;



                        }
                    }

                }


                
            }

           


        }


        /// <summary>
        /// Draws into the shared batch after base.Draw; layer depths between 0.1 and 0.11 set the
        /// order of backdrop, bars and text.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);


            // The lookup is retried while the component or its session is missing, so a session
            // that appears after Update's one-time search is still found.
            if (networkComp == null || networkComp.TheNetworkSession == null)
            {
                networkComp = NetworkComponent.FindSessionComponent(this.ScreenManager.Game);
            }

            if (networkComp != null && networkComp.TheNetworkSession != null)
            {
                Viewport viewport = this.ScreenManager.GraphicsDevice.Viewport;
                Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);

     
                // Black backdrop at depth 0.11, the largest depth used here; the text uses 0.1 and
                // 0.101 and the bars use 0.102 and 0.1021.
                this.spriteBatch.Draw(blank, new Rectangle(0, 0, viewport.Width, viewport.Height),
                     null, Color.Black, 0f, new Vector2(0, 0), SpriteEffects.None, 0.11f);

                this.spriteBatch.Draw(aButton, new Rectangle(100, 100, 80, 80),
                      null, Color.White, 0f, new Vector2(0, 0), SpriteEffects.None, 0.1f);

                // Start x of the first column: columns are 280 px apart, so 640 minus half the
                // total width centres them on x = 640. For example, 2 gamers give 640 - 280 = 360,
                // with columns at 360 and 640 spanning 360 to 920.
                int viewPortX = ((640 - (this.networkComp.LocalGamersPlaying.Count * 140)));

                // Marks that the new-record banner has already been drawn this frame, so it
                // appears at most once.
                bool done = false;

                foreach (SignedInGamer gamer in networkComp.LocalGamersPlaying)
                {
                    // Looks up this gamer's session entry by gamertag; the break at the end of the
                    // match block stops the search after the first hit.
                    for (int i = 0; i < networkComp.TheNetworkSession.LocalGamers.Count; ++i)
                    {
                        if (networkComp.TheNetworkSession.LocalGamers[i].Gamertag == gamer.Gamertag)
                        {
                            LocalNetworkGamer netGamer = networkComp.TheNetworkSession.LocalGamers[i];

                            PlayerTag tag = (PlayerTag)netGamer.Tag;


                            // Elements appear in stages, one per 9 points of
                            // transitionMovementPercent: gamertag above 9, rank label above 18 and
                            // so on, up to the revives count above 99. Each element uses
                            // percent/100 as its alpha.
                            if (this.transitionMovementPercent > 9)
                            {
                                string gamerTag;


                                // Initialize a buffer to hold chars for output.
                                char[] buffer = new char[12];
                                // Create an enumerator to retrieve each char in the gamertag.
                                CharEnumerator c = netGamer.Gamertag.GetEnumerator();

                                // Move to the next char in text.
                                c.MoveNext();
                                // Tags longer than 12 characters are cut to their first 9 followed
                                // by three dots, exactly 12 characters in all; a 15-character tag
                                // shows its first 9 letters and then the dots. The enumerator was
                                // already moved onto the first character, so the loop copies
                                // characters 0 to 8.
                                if (netGamer.Gamertag.Length > 12)
                                {
                                 
                                    for (int k = 0; k < 9; ++k)
                                    {
                                        // Get the current char.
                                        buffer[k] = c.Current;
                                        // Move to the next char.
                                        c.MoveNext();
                                    }
                                    buffer[9] = '.';
                                    buffer[10] = '.';
                                    buffer[11] = '.';

                                    gamerTag = new string(buffer);
                                }
                                else
                                {
                                    gamerTag = netGamer.Gamertag;
                                }

                                // Each text is drawn twice: in white at depth 0.1, then as a
                                // coloured copy shifted 2 px right and down at 0.101. Every row
                                // below follows the same pattern.
                                this.spriteBatch.DrawString(this.spriteFont,
                                gamerTag,
                                     new Vector2(viewPortX, 220), new Color(Color.White, this.transitionMovementPercent / 100f),
                                     0f, new Vector2(0, 0), .75f, SpriteEffects.None, 0.1f);

                                this.spriteBatch.DrawString(this.spriteFont,
                                gamerTag,
                                     new Vector2(viewPortX + 2, 222), new Color(Color.Red, this.transitionMovementPercent / 100f),
                                     0f, new Vector2(0, 0), .75f, SpriteEffects.None, 0.101f);

                            }

                            if (this.transitionMovementPercent > 18)
                            {
                                this.spriteBatch.DrawString(this.spriteFont,
                                    Strings.Rank,
                                     new Vector2(viewPortX, 270), new Color(Color.White, this.transitionMovementPercent / 100f),
                                     0f, new Vector2(0, 0), .75f, SpriteEffects.None, 0.1f);

                                this.spriteBatch.DrawString(this.spriteFont,
                                    Strings.Rank,
                                     new Vector2(viewPortX + 2, 272), new Color(Color.Green, this.transitionMovementPercent / 100f),
                                     0f, new Vector2(0, 0), .75f, SpriteEffects.None, 0.101f);
                            
                            }
                            
                            // The rank name comes from passing the static PlayerTag.Rank() result
                            // to this tag's RankName.
                            if (this.transitionMovementPercent > 27)
                            {
                                this.spriteBatch.DrawString(this.spriteFont,
                                    tag.RankName(PlayerTag.Rank()),
                                     new Vector2(viewPortX + 20, 300), new Color(Color.White, this.transitionMovementPercent / 100f),
                                     0f, new Vector2(0, 0), .5f, SpriteEffects.None, 0.1f);

                                this.spriteBatch.DrawString(this.spriteFont,
                                    tag.RankName(PlayerTag.Rank()),
                                     new Vector2(viewPortX + 22, 302), new Color(Color.Blue, this.transitionMovementPercent / 100f),
                                     0f, new Vector2(0, 0), .5f, SpriteEffects.None, 0.101f);

                                // Kill-progress bar: finds the bracket holding the career kills in
                                // saveData.zombiesKilled. Each bracket ends at three times the
                                // previous end: 0-50, 50-150, 150-450, 450-1350, 1350-4050 and
                                // 4050-12150.
                                int end = 0;
                                int start = 0;

                                if (tag.saveData.zombiesKilled < 50)
                                {
                                    end = 50;
                                    start = 0;
                                }
                                else if (tag.saveData.zombiesKilled < 150)
                                {
                                    end = 150;
                                    start = 50;
                                }
                                else if (tag.saveData.zombiesKilled < 450)
                                {
                                    end = 450;
                                    start = 150;
                                }
                                else if (tag.saveData.zombiesKilled < 1350)
                                {
                                    end = 1350;
                                    start = 450;
                                }
                                else if (tag.saveData.zombiesKilled < 4050)
                                {
                                    end = 4050;
                                    start = 1350;
                                }
                                else if (tag.saveData.zombiesKilled < 12150)
                                {
                                    end = 12150;
                                    start = 4050;
                                }

                                // Both values still zero means 12150 kills or more, past the last
                                // bracket, so the bar is drawn at its full 220 px.
                                if (end == 0 && start == 0)
                                {
                                    this.spriteBatch.Draw(Game1.DataManager.GUIBlueBar, new Rectangle(viewPortX + 10,320,220,15),
                                  null, new Color(Color.White, this.transitionMovementPercent / 100f), 0f, new Vector2(0, 0), SpriteEffects.None, 0.102f);
                                }
                                else
                                {
                                    // Fill width is 220 times the share of the current bracket
                                    // reached, rounded. For example, 300 kills falls in 150-450,
                                    // giving 220 * 150/300 = 110 px.
                                    this.spriteBatch.Draw(Game1.DataManager.GUIBlueBar, new Rectangle(viewPortX + 10, 320,
                                        (int)Math.Round((220d *((double)(tag.saveData.zombiesKilled - start)/(double)(end-start))), 0), 15),
                           null, new Color(Color.White, this.transitionMovementPercent / 100f), 0f, new Vector2(0, 0), SpriteEffects.None, 0.102f);
                                }

                                // Full-width grey track at depth 0.1021, just past the fill's
                                // 0.102, so fill and track always keep the same order against each
                                // other.
                                this.spriteBatch.Draw(Game1.DataManager.GUIBlueBar, new Rectangle(viewPortX + 10, 320, 220, 15),
                                  null, new Color(Color.Gray, this.transitionMovementPercent / 100f), 0f, new Vector2(0, 0), SpriteEffects.None, 0.1021f);
                            }

                            if (this.transitionMovementPercent > 36)
                            {
                                this.spriteBatch.DrawString(this.spriteFont,
                                    Strings.Round,
                                     new Vector2(viewPortX, 330), new Color(Color.White, this.transitionMovementPercent / 100f),
                                     0f, new Vector2(0, 0), .75f, SpriteEffects.None, 0.1f);

                                this.spriteBatch.DrawString(this.spriteFont,
                                    Strings.Round,
                                     new Vector2(viewPortX + 2, 332), new Color(Color.Green, this.transitionMovementPercent / 100f),
                                     0f, new Vector2(0, 0), .75f, SpriteEffects.None, 0.101f);
                            }

                            // Round value comes from this game's gameResultsTable, not from the
                            // saved totals.
                            if (this.transitionMovementPercent > 45)
                            {
                                this.spriteBatch.DrawString(this.spriteFont,
                                    tag.gameResultsTable.round.ToString(),
                                     new Vector2(viewPortX + 20, 360), new Color(Color.White, this.transitionMovementPercent / 100f),
                                     0f, new Vector2(0, 0), .7f, SpriteEffects.None, 0.1f);

                                this.spriteBatch.DrawString(this.spriteFont,
                                    tag.gameResultsTable.round.ToString(),
                                     new Vector2(viewPortX + 22, 362), new Color(Color.Blue, this.transitionMovementPercent / 100f),
                                     0f, new Vector2(0, 0), .7f, SpriteEffects.None, 0.101f);
                            }

                            if (this.transitionMovementPercent > 54)
                            {
                                this.spriteBatch.DrawString(this.spriteFont,
                                    Strings.Kills,
                                     new Vector2(viewPortX, 390), new Color(Color.White, this.transitionMovementPercent / 100f),
                                     0f, new Vector2(0, 0), .75f, SpriteEffects.None, 0.1f);

                                this.spriteBatch.DrawString(this.spriteFont,
                                    Strings.Kills,
                                     new Vector2(viewPortX + 2, 392), new Color(Color.Green, this.transitionMovementPercent / 100f),
                                     0f, new Vector2(0, 0), .75f, SpriteEffects.None, 0.101f);
                            }

                            if (this.transitionMovementPercent > 63)
                            {

                                // Width of the career-kills number at the 0.7 draw scale. The
                                // number starts at offset 20, so putting the "(+n)" at 30 plus
                                // this width leaves a 10 px gap.
                                Vector2 sizeString = this.spriteFont.MeasureString(tag.saveData.zombiesKilled.ToString()) * .7f;

                                this.spriteBatch.DrawString(this.spriteFont,
                                    "(+" + tag.gameResultsTable.zombiesKilled.ToString() + ")",
                                     new Vector2(viewPortX + 30 + sizeString.X, 420), new Color(Color.White, this.transitionMovementPercent / 100f),
                                     0f, new Vector2(0, 0), .7f, SpriteEffects.None, 0.1f);

                                this.spriteBatch.DrawString(this.spriteFont,
                                    "(+" + tag.gameResultsTable.zombiesKilled.ToString() + ")",
                                     new Vector2(viewPortX + 32 + sizeString.X, 422), new Color(Color.Blue, this.transitionMovementPercent / 100f),
                                     0f, new Vector2(0, 0), .7f, SpriteEffects.None, 0.101f);

                                // The career total comes from saveData; the "(+n)" drawn beside it
                                // is this game's kills from gameResultsTable.
                                this.spriteBatch.DrawString(this.spriteFont,
                                    tag.saveData.zombiesKilled.ToString(),
                                     new Vector2(viewPortX + 20, 420), new Color(Color.White, this.transitionMovementPercent / 100f),
                                     0f, new Vector2(0, 0), .7f, SpriteEffects.None, 0.1f);

                                this.spriteBatch.DrawString(this.spriteFont,
                                    tag.saveData.zombiesKilled.ToString(),
                                     new Vector2(viewPortX + 22, 422), new Color(Color.Blue, this.transitionMovementPercent / 100f),
                                     0f, new Vector2(0, 0), .7f, SpriteEffects.None, 0.101f);
                            }

                            if (this.transitionMovementPercent > 72)
                            {
                                this.spriteBatch.DrawString(this.spriteFont,
                                    Strings.Accuracy,
                                     new Vector2(viewPortX, 450), new Color(Color.White, this.transitionMovementPercent / 100f),
                                     0f, new Vector2(0, 0), .75f, SpriteEffects.None, 0.1f);

                                this.spriteBatch.DrawString(this.spriteFont,
                                    Strings.Accuracy,
                                     new Vector2(viewPortX + 2, 452), new Color(Color.Green, this.transitionMovementPercent / 100f),
                                     0f, new Vector2(0, 0), .75f, SpriteEffects.None, 0.101f);
                            }

                            if (this.transitionMovementPercent > 81)
                            {
                                double accuracy = 0;

                                // Accuracy is hits / shots * 100, rounded to 2 places. With 0 hits
                                // and 0 shots the result is NaN, so the value stays 0. For
                                // example, 30 hits from 120 shots shows 25 %.
                                if (!Double.IsNaN(Math.Round(((double)tag.gameResultsTable.zombiesHit / (double)tag.gameResultsTable.bulletsShot) * 100d, 2)))
                                {
                                    accuracy = Math.Round(((double)tag.gameResultsTable.zombiesHit / (double)tag.gameResultsTable.bulletsShot) * 100d, 2);
                                }

                                this.spriteBatch.DrawString(this.spriteFont,
                                    accuracy.ToString() + " %",
                                     new Vector2(viewPortX + 20, 480), new Color(Color.White, this.transitionMovementPercent / 100f),
                                     0f, new Vector2(0, 0), .7f, SpriteEffects.None, 0.1f);

                                this.spriteBatch.DrawString(this.spriteFont,
                                   accuracy.ToString() + " %",
                                     new Vector2(viewPortX + 22, 482), new Color(Color.Blue, this.transitionMovementPercent / 100f),
                                     0f, new Vector2(0, 0), .7f, SpriteEffects.None, 0.101f);
                            }

                            if (this.transitionMovementPercent > 90)
                            {
                                this.spriteBatch.DrawString(this.spriteFont,
                                   Strings.TeamRevives,
                                     new Vector2(viewPortX, 510), new Color(Color.White, this.transitionMovementPercent / 100f),
                                     0f, new Vector2(0, 0), .65f, SpriteEffects.None, 0.1f);

                                this.spriteBatch.DrawString(this.spriteFont,
                                    Strings.TeamRevives,
                                     new Vector2(viewPortX + 2, 512), new Color(Color.Green, this.transitionMovementPercent / 100f),
                                     0f, new Vector2(0, 0), .65f, SpriteEffects.None, 0.101f);
                            }

                            // The team revives count comes from the cPRs counter and is the last
                            // element, shown only above 99.
                            if (this.transitionMovementPercent > 99)
                            {
                                this.spriteBatch.DrawString(this.spriteFont,
                                    tag.gameResultsTable.cPRs.ToString(),
                                     new Vector2(viewPortX + 20, 540), new Color(Color.White, this.transitionMovementPercent / 100f),
                                     0f, new Vector2(0, 0), .7f, SpriteEffects.None, 0.1f);
                                this.spriteBatch.DrawString(this.spriteFont,
                                   tag.gameResultsTable.cPRs.ToString(),
                                     new Vector2(viewPortX + 22, 542), new Color(Color.Blue, this.transitionMovementPercent / 100f),
                                     0f, new Vector2(0, 0), .7f, SpriteEffects.None, 0.101f);
                            }

                            // Moves to the next column before the record check, so the breaks
                            // below still leave the next gamer's x position correct.
                            viewPortX += 280;


                            // Once an earlier gamer has triggered the banner, the record check is
                            // skipped for the remaining gamers.
                            if (done)
                            {
                                break;
                            }

                            // A round equal to or above saveData.bestRound counts as a new record;
                            // the banner is one fixed image at 340,80 and does not belong to a
                            // column.
                            if (tag.gameResultsTable.round >= tag.saveData.bestRound)
                            {
                                this.spriteBatch.Draw(Game1.DataManager.NewRecord, new Rectangle(340,80,600,150),
                                   null, new Color(Color.White, this.transitionMovementPercent / 100f), 0f, new Vector2(0, 0), SpriteEffects.None, 0.102f);

                                done = true;
                            }

                            // Stops scanning the session's gamers once this gamer's column has
                            // been drawn.
                            break;
                        }

                    }


                }
            }



        }

    }
}
