using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace VelbeTo
{
    /// <summary>
    /// Containing the assigned team members.
    /// </summary>
    internal class TeamSelectionScreen : MenuItem
    {
        /// <summary>
        /// For rendering
        /// </summary>
        private SpriteBatch spriteBatch;

        /// <summary>
        /// For rendering text
        /// </summary>
        private SpriteFont spriteFont;

        /// <summary>
        /// For rendering vierticles
        /// </summary>
        private Texture2D blank;

        /// <summary>
        /// Icons and logos used in the game
        /// </summary>
        private Texture2D joyStickPic;
        /// <summary>
        /// Controller button images drawn as on-screen hints for the host's controls.
        /// </summary>
        private Texture2D aButton;
        private Texture2D rightBumper;
        private Texture2D leftBumper;

        /// <summary>
        /// The two teams containing networkmachines.
        /// </summary>
        private List<NetworkMachine> Team1;
        /// <summary>
        /// Lists hold machines, not gamers, so every gamer on one console always moves between
        /// teams together.
        /// </summary>
        private List<NetworkMachine> Team2;

        /// <summary>
        /// The undecided team players
        /// </summary>
        private List<NetworkMachine> Undecided;

        /// <summary>
        /// The current selected machine
        /// </summary>
        private NetworkMachine selectedMachine;

        /// <summary>
        /// For the transition in and out affect
        /// </summary>
        private float transitionPlacementX;
        /// <summary>
        /// Recomputed in Update from transitionMovementPercent and shared by the side panels,
        /// center panel and gamertag rows in Draw.
        /// </summary>
        private float transitionPlacementY;

        /// <summary>
        /// Determines whether this is the first time into this screen.
        /// </summary>
        private bool openingDisplay = true;
        /// <summary>
        /// Assigned on the first opening frame; Update and HandleInput dereference it, so neither
        /// may run before that.
        /// </summary>
        private NetworkComponent networkComponent;

        /// <summary>
        /// The current selected column
        /// </summary>
        private Column column = Column.center;

        /// <summary>
        /// Team lists are created once and reused. Update clears them while closing so a reopened
        /// lobby starts from a fresh roster.
        /// </summary>
        public TeamSelectionScreen(Dictionary<string, GameScreen> MenuScreenList) : 
            base(MenuScreenList) // Use the parent constructor
        {
            // Half a second in each direction drives transitionMovementPercent, which every
            // position and alpha here is derived from.
            this.RequiredTransitionOnTime = TimeSpan.FromSeconds(0.50); // For transitioning on affect
            this.RequiredTransitionOffTime = TimeSpan.FromSeconds(0.50); // For transition off affect

            // Team1 is the left column and LeftShoulder target; Team2 is the right column and
            // RightShoulder target.
            Team1 = new List<NetworkMachine>(); // Creates team one container (able to store networkmachines)
            Team2 = new List<NetworkMachine>();
            Undecided = new List<NetworkMachine>();
        }

        /// <summary>
        /// Preloads the graphics details
        /// </summary>
        public override void LoadContent()
        {
            // The base call loads the shared font and batch first, which this override then reads
            // from CurrentManager.
            base.LoadContent();
            this.spriteFont = CurrentManager.SpriteFont;
            this.spriteBatch = CurrentManager.SpriteBatch;
            // A plain texture stretched into rectangles to draw the three grey panels.
            this.blank = Content.Load<Texture2D>(@"blank");
            this.aButton = Content.Load<Texture2D>(@"ButtonImages\xboxControllerButtonA");
            this.leftBumper = Content.Load<Texture2D>(@"ButtonImages\xboxControllerLeftShoulder");
            this.rightBumper = Content.Load<Texture2D>(@"ButtonImages\xboxControllerRightShoulder");
            this.joyStickPic = Content.Load<Texture2D>(@"ButtonImages\xboxControllerLeftThumbstick");
        }

        /// <summary>
        /// Updates this instance of teamselectionscreen
        /// </summary>
        /// <param name="gametime">Magic</param>
        public override void Update(GameTime gametime)
        {
            // The base update must run first so transitionMovementPercent and the screen state
            // used below are current.
            base.Update(gametime);

            // Determines the speed of the transition
            this.transitionPlacementX = ((this.transitionMovementPercent / 100) * 450) - 360;
            // At 0 percent the center panel starts at y = 720, off the bottom of a 720-high
            // screen, and rises to y = 220 at 100 percent. The side panels move from x = -360 to x
            // = 90.
            this.transitionPlacementY = 720 - ((this.transitionMovementPercent / 100) * 500);

            // If this screen is closing...
            if (this.TheCurrentScreenState == CurrentScreenState.Closing)
            {
                // Clearing while closing, together with resetting openingDisplay, makes the next
                // opening rebuild the roster from the session.
                this.Team1.Clear(); // Clear all the assigned players...
                this.Team2.Clear();
                this.Undecided.Clear();
                // The next Opening frame then reloads the session component and repopulates
                // Undecided.
                this.openingDisplay = true; // Reset the openingDisplay
            }

            // If this screen is opening and this is the first time in this screen...
            if (this.TheCurrentScreenState == CurrentScreenState.Opening && this.openingDisplay == true)
            {
                // Find the session's component
                this.networkComponent = NetworkComponent.FindSessionComponent(this.ScreenManager.Game);

                // Add all the network machines...
                foreach (NetworkGamer gamer in this.networkComponent.TheNetworkSession.AllGamers)
                    if (!this.Undecided.Contains(gamer.Machine)) // If the Undecided team doesn't contain this network machine already...
                        this.Undecided.Add(gamer.Machine);

                // The currently selected one is the first of the undecided network players...
                selectedMachine = Undecided[0];

                // Close this section
                this.openingDisplay = false;
            }

            // if this is not the host...
            if (!this.networkComponent.TheNetworkSession.IsHost)
            {
                // Make another list of network machines, where if any networkmachine appears twice,
                // they will only appear once in another list (called gamersmachines).
                List<NetworkMachine> gamersmachines = new List<NetworkMachine>();

                // Clear the team containers
                Undecided.Clear();
                // Clients never edit the lists themselves; they rebuild all three every frame from
                // the team stored in each gamer's tag.
                Team1.Clear();
                Team2.Clear();

                // Add only one of each machine
                foreach (NetworkGamer gamer in this.networkComponent.TheNetworkSession.AllGamers)
                    if (!gamersmachines.Contains(gamer.Machine))
                        gamersmachines.Add(gamer.Machine);

                // Assign all the machines from the gamersmachine, planced into the right teams...
                foreach (NetworkMachine machine in gamersmachines)
                {
                    // A machine's team is read from its first gamer only, relying on the host
                    // setting every gamer on that machine to the same team.
                    PlayerTag tag = (PlayerTag)machine.Gamers[0].Tag; // So we can access the player's team...

                    // A tag whose team matches none of these three values leaves that machine out
                    // of every list.
                    if (tag.playerTeam == Team.Undecided)
                        Undecided.Add(machine);

                    if (tag.playerTeam == Team.One)
                        Team1.Add(machine);

                    if (tag.playerTeam == Team.Two)
                        Team2.Add(machine);
                }
            }
            // The host puts a machine that joined after the opening in Undecided.
            else
            {
                foreach (NetworkGamer gamer in this.networkComponent.TheNetworkSession.AllGamers)
                    if (!Undecided.Contains(gamer.Machine) && !Team1.Contains(gamer.Machine) && !Team2.Contains(gamer.Machine))
                        Undecided.Add(gamer.Machine);
            }

            // If nobody else is in the session
            if (this.networkComponent.TheNetworkSession.RemoteGamers.Count == 0)
            {
                // Create a message box and go back to the home screen
                this.TheCurrentScreenState = CurrentScreenState.Closing;
                // Zeroing the transition hides the screen at once instead of fading while the
                // message box is shown.
                this.transitionMovementPercent = 0;
                // This check runs every frame, so while the lobby stays empty another message box
                // may be created on each update.
                MessageAcceptBox box = MessageAcceptBox.CreateMessageBox(Strings.NotEnoughPlayers, true, true, this.ScreenManager, null, false);
                box.Accepted += (object sender, PlayerIndexEventArgs e) => 
                { 
                    // Accepting and cancelling both return to the menu, skipping the entry screen.
                    this.ScreenManager.SkipEntryScreen = true;
                    this.ScreenManager.ForceLoadMenu(); 
                };
                box.Cancelled += (object sender, PlayerIndexEventArgs e) => 
                { 
                    this.ScreenManager.SkipEntryScreen = true;
                    this.ScreenManager.ForceLoadMenu(); 
                };
            }

            // Remove all the empty teams
            for(int count = this.Undecided.Count - 1; count >= 0; count--)
                // If this network machine has no gamers...
                if (this.Undecided[count].Gamers.Count == 0)
                    // Remove it
                    this.Undecided.Remove(Undecided[count]);

            // Iterating from the end lets items be removed without skipping the next one. A
            // machine whose gamers have all left drops out of its list.
            for (int count = this.Team1.Count - 1; count >= 0; count--)
                // If this network machine has no gamers...
                if (this.Team1[count].Gamers.Count == 0)
                    // Remove it
                    this.Team1.Remove(Team1[count]);

            // A selectedMachine removed here stays selected until the host moves the cursor.
            for (int count = this.Team2.Count - 1; count >= 0; count--)
                // If this network machine has no gamers...
                if (this.Team2[count].Gamers.Count == 0)
                    // Remove it
                    this.Team2.Remove(Team2[count]);
        }

        /// <summary>
        /// Handles the player's input
        /// </summary>
        /// <param name="input">The keyboard input</param>
        public override void HandleInput(KeyboardInput keyboardInput)
        {
            // Handles the users input
            base.HandleInput(keyboardInput);

            // Go through all four possible players...
            for (int count = 0; count < 4; count++)
                // if player [count]  goes back...
                if (keyboardInput.ButtonPressed((PlayerIndex)count, Buttons.B) == true)
                    // Make them leave
                    NetworkComponent.LeaveSession(ScreenManager, (PlayerIndex)count);

            // if this is the host...
            if (networkComponent.TheNetworkSession.IsHost)
            {
                // Move the selection cursor...
                if (keyboardInput.JoyStickPosition(null, true, Direction.Right))
                {
                    // If the left column was selected...
                    if (this.column == Column.left)
                    {
                        // And there are no undecided players...
                        if (this.Undecided.Count == 0 && this.Team2.Count > 0)
                        {
                            // Go to the right column
                            this.selectedMachine = Team2[0];
                            // Sideways moves always jump to the top of the target column. Left to
                            // right skips the empty center column only when no machine is
                            // undecided.
                            this.column = Column.right;
                        }
                        else if (Undecided.Count > 0)
                        // If there are undecided players...
                        {
                            // Move to the center column
                            this.column = Column.center;
                            // With undecided machines present, moving right from the left column
                            // stops at the center.
                            this.selectedMachine = Undecided[0];
                        }
                    }
                    else if (this.column == Column.center && this.Team2.Count > 0)
                    {
                        // Move right!
                        this.selectedMachine = this.Team2[0];
                        // Right from the right column, or from the center with Team2 empty, leaves
                        // selection unchanged.
                        this.column = Column.right;
                    }
                }
                // Move left is mostly the same as move right...
                else if (keyboardInput.JoyStickPosition(null, true, Direction.Left))
                {
                    // If the right column is selected...
                    if (this.column == Column.right)
                    {
                        // And there are no undecided players...
                        if (this.Undecided.Count == 0 && this.Team1.Count > 0)
                        {
                            // Move left one column
                            this.selectedMachine = Team1[0];
                            // Mirrors the rightward case: right to left skips the center only when
                            // nobody is undecided.
                            this.column = Column.left;
                        }
                        else if (this.Undecided.Count > 0)
                        // And there are undecided players...
                        {
                            // Stop moving left!
                            this.column = Column.center;
                            // Moving left from the right column stops at the center when undecided
                            // machines remain.
                            this.selectedMachine = Undecided[0];
                        }
                    }
                    // if this is the center column...
                    else if(this.column == Column.center && this.Team1.Count > 0)
                    {
                        // Move left!
                        this.selectedMachine = this.Team1[0];
                        // Left from the left column, or from the center with Team1 empty, does
                        // nothing.
                        this.column = Column.left;
                    }
                }

                // Move the cursor up and down the column...
                if (keyboardInput.JoyStickPosition(null, true, Direction.Down) || keyboardInput.JoyStickPosition(null, true, Direction.Up))
                {
                    // Create a new network gamer container
                    List<NetworkMachine> machineList; 

                    // If the column is right, choose the right column
                    if (this.column == Column.right)
                        machineList = this.Team2;
                    // If the column is center, choose the center column
                    else if (this.column == Column.center)
                        machineList = this.Undecided;
                    // If the column is left, choose the left column
                    else
                        machineList = this.Team1;

                    // Continue all the possibilities of the column
                    for (int count = 0; count < machineList.Count; count++)
                    {
                        // If the column contians the selected machine...
                        if (machineList[count] == selectedMachine)
                        {
                            // If the count exceeds the boundries of the list, and down was pressed...
                            if (keyboardInput.JoyStickPosition(null, true, Direction.Down) && count == machineList.Count - 1)
                                count = 0; // Move it back to the first network machine
                            // If the count doesn't exceed the boundries of the list and down was pressed...
                            else if (keyboardInput.JoyStickPosition(null, true, Direction.Down))
                                count++; // Move down
                            // Up leaves count unchanged here so this pass reselects the same
                            // machine, leaving the move to the upward pass.
                            selectedMachine = machineList[count]; // The selected machine is the selected machine...
                            // If the selected machine is not in the current column, neither pass
                            // changes the selection.
                            break;
                        }
                    }
                    // Mostly the same as move down...
                    for (int count = machineList.Count - 1; count >= 0; count--)
                    {
                        // Down has already moved selectedMachine in the first pass, so this pass
                        // only reselects it at its new index.
                        if (machineList[count] == selectedMachine)
                        {
                            // Moving up from the first row wraps to the last row.
                            if (keyboardInput.JoyStickPosition(null, true, Direction.Up) && count == 0)
                                count = machineList.Count - 1;
                            else if (keyboardInput.JoyStickPosition(null, true, Direction.Up))
                                count--;
                            // With one machine in the column the selection stays where it is.
                            selectedMachine = machineList[count];
                            break;
                        }
                    }
                }
            }

            // Create a newt count
            int team1GamerCount = 0;

            // For each gamer in Team one...
            foreach (NetworkMachine machine in this.Team1)
                // increment this instance's count forth
                team1GamerCount += machine.Gamers.Count;

            // Create a newt count
            int team2GamerCount = 0;

            // For each gamer in Team two...
            foreach (NetworkMachine machine in this.Team2)
                // increment this instance's count forth
                team2GamerCount += machine.Gamers.Count;

            // If this session is the host...
            if (this.networkComponent.TheNetworkSession.IsHost == true && this.selectedMachine != null)
            {
                // If the right assign button is pressed...
                if (keyboardInput.ButtonPressed(null, Buttons.RightShoulder) == true)
                {
                    // If the left team contains the player...
                    if (this.Team1.Contains(selectedMachine))
                    {
                        // Move him back to the undecided players
                        Undecided.Add(selectedMachine);
                        // The team lists are edited directly only here, on the host; clients learn
                        // of it through the tags and packets.
                        Team1.Remove(selectedMachine);
                        // The column follows the moved machine so up and down keep navigating the
                        // list it now belongs to.
                        this.column = Column.center; // Make him the one in the center column
                        // Change the tags of all his gamers...
                        foreach (NetworkGamer gamer in selectedMachine.Gamers)
                        {
                            // Access the player tag
                            PlayerTag tag = (PlayerTag)gamer.Tag;
                            // The host updates its own copy of the tag immediately; other consoles
                            // get it from the packet.
                            tag.playerTeam = Team.Undecided; // Change it

                            // Send this information onto all the computers
                            NetworkPacket.TeamChange
                                (this.networkComponent.TheNetworkSession.LocalGamers[0], gamer.Id, Team.Undecided);
                        }
                    }
                    // If the machine is undecided, and the right team has room for its players...
                    else if (Undecided.Contains(selectedMachine) && team2GamerCount + selectedMachine.Gamers.Count <= 8)
                    {
                        // Move him to the right assigned team
                        Undecided.Remove(selectedMachine);
                        // A team holds at most 8 gamers. With 6 already in Team2, a 3-gamer
                        // machine is refused and stays undecided.
                        Team2.Add(selectedMachine);
                        // Because of the else-if, one press moves a machine only one step: Team1
                        // to undecided, or undecided to Team2, never straight across.
                        this.column = Column.right; // Select the column
                        // Assign all his gamers into the right team...
                        foreach (NetworkGamer gamer in selectedMachine.Gamers)
                        {
                            // Access the player tag
                            PlayerTag tag = (PlayerTag)gamer.Tag;
                            // Every gamer on the machine is tagged, so clients reading the first
                            // gamer's tag see the team.
                            tag.playerTeam = Team.Two;

                            // Send this information onto all the computers
                            NetworkPacket.TeamChange
                                (this.networkComponent.TheNetworkSession.LocalGamers[0], gamer.Id, Team.Two);
                        }
                    }
                }
                // Same as before, except moving towards the left team.
                if (keyboardInput.ButtonPressed(null, Buttons.LeftShoulder) == true)
                {
                    // Mirror of the RightShoulder case: Team2 goes back to undecided, undecided
                    // goes to Team1 within the 8-gamer limit.
                    if (Team2.Contains(selectedMachine))
                    {
                        // These counts were taken before the RightShoulder handling, so pressing
                        // both shoulders in one frame checks the limit against stale totals.
                        Undecided.Add(selectedMachine);
                        Team2.Remove(selectedMachine);
                        // The cursor follows the machine back to the center column.
                        this.column = Column.center;
                        foreach (NetworkGamer gamer in selectedMachine.Gamers)
                        {
                            // Access the player tag
                            PlayerTag tag = (PlayerTag)gamer.Tag;
                            // Same tag update and broadcast as the other direction, sent through
                            // the host's first local gamer.
                            tag.playerTeam = Team.Undecided;

                            // Send this information onto all the computers
                            NetworkPacket.TeamChange
                                (this.networkComponent.TheNetworkSession.LocalGamers[0], gamer.Id, Team.Undecided);
                        }
                    }
                    else if (Undecided.Contains(selectedMachine) && team1GamerCount + selectedMachine.Gamers.Count <= 8)
                    {
                        // Team1 gets the machine only while its gamer total plus this machine's
                        // stays at or below 8.
                        Undecided.Remove(selectedMachine);
                        Team1.Add(selectedMachine);
                        // The cursor follows the machine into the left column.
                        this.column = Column.left;
                        foreach (NetworkGamer gamer in selectedMachine.Gamers)
                        {
                            // Access the player tag
                            PlayerTag tag = (PlayerTag)gamer.Tag;
                            // Other consoles see this team only after the packet arrives.
                            tag.playerTeam = Team.One;

                            // Send this information onto all the computers
                            NetworkPacket.TeamChange
                                (this.networkComponent.TheNetworkSession.LocalGamers[0], gamer.Id, Team.One);
                        }
                    }
                }
            }

            // If the host selects A...
            if (this.networkComponent.TheNetworkSession.IsHost == true)
            {
                // Starting needs no undecided machine and at least one machine on each team.
                if (keyboardInput.ButtonPressed(null, Buttons.A) == true)
                    // If there are no undecided teams, and both teams are not empty...
                    if (this.Undecided.Count == 0 && Team1.Count != 0 && Team2.Count != 0)
                    {
                        // Start the game...
                        this.networkComponent.TheNetworkSession.StartGame();
                    }
            }

        }
        /// <summary>
        /// Graphical render
        /// </summary>
        /// <param name="gameTime">The game time of the game...</param>
        public override void Draw(GameTime gameTime)
        {
            // Draws the base screen
            base.Draw(gameTime);

            // This, for whatever reason, moves the text to the right speed and position
            Viewport viewport = this.ScreenManager.GraphicsDevice.Viewport; // Viewport
            // Only the width is used, to center the title horizontally.
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height); // Sets the positioning of the texts

            
            // Draws the main title
            this.spriteBatch.DrawString(this.spriteFont, Strings.TeamSelection, 
                new Vector2((viewportSize.X - this.spriteFont.MeasureString(Strings.TeamSelection).X) / 2, 60), 
                new Color(Color.White, this.transitionMovementPercent / 100), 0f, new Vector2(0, 0), 1f, 
                SpriteEffects.None, 0.5f);

            // Draws the assigning text
            this.spriteBatch.DrawString(this.spriteFont, Strings.HostSelectTeams,
                new Vector2(140, 120), new Color(Color.White, this.transitionMovementPercent / 100), 0f,
                new Vector2(0, 0), 1f, SpriteEffects.None, 0.5f);

            // Draws the Team One Banner
            this.spriteBatch.DrawString(this.spriteFont, Strings.Team1, new Vector2(260, 240), 
                new Color(Color.White, this.transitionMovementPercent / 100), 0f, new Vector2(0, 0), 1f,
                SpriteEffects.None, 0.5f);

            // Draws the Team Two Banner
            this.spriteBatch.DrawString(this.spriteFont, Strings.Team2, new Vector2(860, 240), new Color(Color.White, this.transitionMovementPercent / 100), 0f,
                new Vector2(0, 0), 1f, SpriteEffects.None, 0.5f);

            // Draws the Team Icons
            this.spriteBatch.Draw(aButton, new Vector2(320, 160), null, new Color(Color.White, this.transitionMovementPercent / 100), 0f,
                new Vector2(0, 0), 0.8f, SpriteEffects.None, 0.6f);
            // The thumbstick hint is scaled to 0.6, like the bumpers; the A hint is scaled to 0.8.
            this.spriteBatch.Draw(joyStickPic, new Vector2(820, 110), null, new Color(Color.White, this.transitionMovementPercent / 100), 0f,
                new Vector2(0, 0), 0.6f, SpriteEffects.None, 0.6f);
            // The bumper hints sit beside the team panel each one moves players toward.
            this.spriteBatch.Draw(leftBumper, new Vector2(100, 240), null, new Color(Color.White, this.transitionMovementPercent / 100), 0f,
                new Vector2(0, 0), 0.6f, SpriteEffects.None, 0.6f);
            // RightShoulder sends players toward Team2, drawn on the right.
            this.spriteBatch.Draw(rightBumper, new Vector2(1050, 240), null, new Color(Color.White, this.transitionMovementPercent / 100), 0f,
                new Vector2(0, 0), 0.6f, SpriteEffects.None, 0.6f);

            // Draws the containers onto the screen
            spriteBatch.Draw(blank, new Rectangle(Convert.ToInt32(this.transitionPlacementX), 300, 360, 240), null, 
                new Color(Color.Gray, this.transitionMovementPercent / 200), 0, new Vector2(0, 0), SpriteEffects.None, 0.6f);
            // The right panel mirrors the left around x = 920, so both slide in from opposite
            // screen edges together.
            spriteBatch.Draw(blank, new Rectangle(Convert.ToInt32(920 - this.transitionPlacementX), 300, 360, 240), null, 
                new Color(Color.Gray, this.transitionMovementPercent / 200), 0, new Vector2(0, 0), SpriteEffects.None, 0.6f);
            // Panels use half the text alpha (divided by 200), so they fade in behind the names.
            spriteBatch.Draw(blank, new Rectangle(460, Convert.ToInt32(this.transitionPlacementY), 360, 480), null, 
                new Color(Color.Gray, this.transitionMovementPercent / 200), 0, new Vector2(0, 0), SpriteEffects.None, 0.6f);

            // Draws all the undecided network machines...
            
            // Undecided is first
            float PositionY = this.transitionPlacementY + 5;
            // Every gamer on the selected machine is wrapped in dashes, showing the whole console
            // moves as one.
            string temporaryGamertag;

            // for each undecided machine...
            foreach (NetworkMachine machine in Undecided)
            {
                // and for every gamer in the machine...
                foreach (NetworkGamer gamer in machine.Gamers)
                {
                    // Create the gamertag of the gamer
                    temporaryGamertag = gamer.Gamertag;
                    // Show that he is the selected one of the selecion, if he is...
                    if (machine == this.selectedMachine)
                        temporaryGamertag = "- " + gamer.Gamertag + " -";
                    // Draw the selection screen...
                    spriteBatch.DrawString(spriteFont, temporaryGamertag, new Vector2(460, PositionY),
                        new Color(Color.White, this.transitionMovementPercent / 100), 0f, new Vector2(0, 0), 0.8f, SpriteEffects.None, 0.5f);
                    // position 
                    PositionY += 25;
                }
            }

            // Same with the teams...
            float PositionY2 = 305;
            // Team1 names start at a fixed y of 305 while sliding in horizontally with the left
            // panel.
            string temporaryGamertag2;
            // Rows are 25 pixels apart, so eight gamers take 200 of the panel's 240 pixels.
            foreach (NetworkMachine machine in Team1)
            {
                // One row per gamer, so a machine with several gamers takes several rows.
                foreach (NetworkGamer gamer in machine.Gamers)
                {
                    // Gamertags are read live from the session each frame, so a gamer who leaves
                    // vanishes at once.
                    temporaryGamertag2 = gamer.Gamertag;
                    // Show that he's selected, if he is
                    if (machine == this.selectedMachine)
                        temporaryGamertag2 = "- " + gamer.Gamertag + " -";
                    // The x position follows the left panel's slide.
                    spriteBatch.DrawString(spriteFont, temporaryGamertag2, new Vector2(this.transitionPlacementX, PositionY2),
                        new Color(Color.White, this.transitionMovementPercent / 100), 0f, new Vector2(0, 0), 0.8f, SpriteEffects.None, 0.5f);
                    // Each gamer row advances by 25 pixels.
                    PositionY2 += 25;
                }
            }

            // Team2 rows start again at y = 305 so both teams line up.
            PositionY2 = PositionY2 = 305;
            // Names are built fresh from each gamer on every draw.
            string temporaryGamertag3;
            // Machines appear in the order they were added to Team2.
            foreach (NetworkMachine machine in Team2)
            {
                // All gamers of a machine are listed together under it.
                foreach (NetworkGamer gamer in machine.Gamers)
                {
                    // The tag is shown as the gamer's current Gamertag.
                    temporaryGamertag3 = gamer.Gamertag;
                    // The whole selected machine is marked, as in the other columns.
                    if (machine == this.selectedMachine)
                        temporaryGamertag3 = "- " + gamer.Gamertag + " -";
                    // The x position mirrors the left column around 920 so the names follow the
                    // right panel.
                    spriteBatch.DrawString(spriteFont, temporaryGamertag3, new Vector2(920 - this.transitionPlacementX, PositionY2),
                        new Color(Color.White, this.transitionMovementPercent / 100), 0f, new Vector2(0, 0), 0.8f, SpriteEffects.None, 0.5f);
                    // Team2 rows use the same 25-pixel step as Team1.
                    PositionY2 += 25;
                }
            }
        }
    }
}
