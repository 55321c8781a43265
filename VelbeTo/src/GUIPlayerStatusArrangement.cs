/*
 * Builds one status window per non-null player and lays them out in a horizontal row around the
 * arrangement's position, with offsets chosen by player count. The offsets are fixed at
 * construction, and Update only forwards to the children through GUIItem.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelbeTo
{
    /// <summary>
    /// Arranges the status windows of the players on the screen.
    /// </summary>
    public class GUIPlayerStatusArrangement : GUIItem
    {

        int numberOfPlayers;

        /// <summary>
        /// Gap between neighbouring windows; with width 192, neighbouring offsets always differ by
        /// 192 + 50 = 242.
        /// </summary>
        int spacing = 50;

        int width = 192;

        GUIPlayerStatusWindow player1;
        GUIPlayerStatusWindow player2;
        GUIPlayerStatusWindow player3;
        GUIPlayerStatusWindow player4;


        /// <summary>
        /// The count of non-null players sets the layout, and the windows take the non-null
        /// players in order p1 to p4.
        /// </summary>
        public GUIPlayerStatusArrangement(Vector2 position, PlayerInstance p1, PlayerInstance p2, PlayerInstance p3, PlayerInstance p4)
            : base(position)
        {
            numberOfPlayers = 0;

            if (p1 != null)
                numberOfPlayers++;
            if (p2 != null)
                numberOfPlayers++;
            if (p3 != null)
                numberOfPlayers++;
            if (p4 != null)
                numberOfPlayers++;

            PlayerInstance[] players = Array.FindAll(new PlayerInstance[] { p1, p2, p3, p4 }, p => p != null);
            // Resize pads the compacted array back to four entries with null, so the four reads
            // below stay in range.
            Array.Resize(ref players, 4);
            p1 = players[0]; p2 = players[1]; p3 = players[2]; p4 = players[3];

            switch (numberOfPlayers)
            {
                // One player on the screen
                case 1:
                    player1 = new GUIPlayerStatusWindow(p1, new Vector2(0, 0));
                    AddGUIItem(player1);
                    break;

                // Two players on the screen
                case 2:
                    // Two players: 192/2 + 50/2 = 96 + 25 = 121, giving offsets -121 and +121.
                    player1 = new GUIPlayerStatusWindow(p1, new Vector2(-width / 2 - spacing / 2, 0));
                    player2 = new GUIPlayerStatusWindow(p2, new Vector2(+width / 2 + spacing / 2, 0));
                    AddGUIItem(player1);
                    AddGUIItem(player2);
                    break;

                // Three players on the screen
                case 3:
                    // Three players: one at 0 and the others at ±(192 + 50) = ±242.
                    player1 = new GUIPlayerStatusWindow(p1, new Vector2(-width * 1 - spacing, 0));
                    player2 = new GUIPlayerStatusWindow(p2, new Vector2(0, 0));
                    player3 = new GUIPlayerStatusWindow(p3, new Vector2(+width * 1 + spacing, 0));
                    AddGUIItem(player1);
                    AddGUIItem(player2);
                    AddGUIItem(player3);
                    break;

                // four players on the screen
                case 4:
                    player1 = new GUIPlayerStatusWindow(p1, new Vector2(-width / 2 - spacing / 2, 0));
                    player2 = new GUIPlayerStatusWindow(p2, new Vector2(+width / 2 + spacing / 2, 0));
                    // Four players: player3 and player4 take the outer slots at ±(288 + 75) =
                    // ±363, so from left to right the order is player3, player1, player2, player4.
                    player3 = new GUIPlayerStatusWindow(p3, new Vector2(-width * 1.5f - spacing * 1.5f, 0));
                    player4 = new GUIPlayerStatusWindow(p4, new Vector2(+width * 1.5f + spacing * 1.5f,0));
                    
                    AddGUIItem(player1);
                    AddGUIItem(player2);
                    AddGUIItem(player3);
                    AddGUIItem(player4);
                    break;
                default:
                    // Reached only with zero non-null players, since the count can't exceed four.
                    throw new Exception("Wtf?");

            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }
    }
}
