/*
 * Carries the PlayerIndex of the controller that triggered an event, such as a message box choice.
 */
using System;
using Microsoft.Xna.Framework;

namespace VelbeTo
{
    class PlayerIndexEventArgs : EventArgs
    {
        private PlayerIndex playerIndex;

        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            this.playerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
        }

    }
}
