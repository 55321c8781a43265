/*
 * Follows up to four players. The camera centers on the average position of the live players and
 * zooms out as the farthest live player moves away from the center, within a scale of 0.7 to 1.
 * Each Update first lets the base camera rebuild its visible lists. It then tries the new X and
 * the new Y separately, undoing that axis and the zoom change if a non-null, non-dead player would
 * leave the view. SetCamera jumps straight to the average position.
 */
namespace VelbeTo
{
    using Microsoft.Xna.Framework;
    using System;

    internal class MultiplayerCamera : Camera
    {
        private PlayerManager playerManager;
        private float maxScale = 1f;
        private float minScale = 0.7f;

        public MultiplayerCamera(PlayerManager playerManager, int Width, int Height) : base(Width, Height)
        {
            this.playerManager = playerManager;
        }

        private bool CheckIfPlayerInCamera(PlayerInstance player)
        {
            // A null or dead player always counts as inside. Otherwise the player's frame-sized
            // box, centered on its position, must pass RectangleInsideOfCameraBounds.
            return ((player == null) || (player.Dead || this.RectangleInsideOfCameraBounds(new RectangleF(player.Position.X - (player.Character.FrameSize.X / 2f), player.Position.Y - (player.Character.FrameSize.Y / 2f), player.Character.FrameSize.X, player.Character.FrameSize.Y))));
        }

        private bool CheckIfAllPlayersInCamera()
        {
            bool allInCamera = true;
            PlayerInstance player = this.playerManager.Player1;
            if ((player != null) && !this.CheckIfPlayerInCamera(player))
            {
                allInCamera = false;
            }
            player = this.playerManager.Player2;
            if ((player != null) && !this.CheckIfPlayerInCamera(player))
            {
                allInCamera = false;
            }
            player = this.playerManager.Player3;
            if ((player != null) && !this.CheckIfPlayerInCamera(player))
            {
                allInCamera = false;
            }
            player = this.playerManager.Player4;
            if ((player != null) && !this.CheckIfPlayerInCamera(player))
            {
                allInCamera = false;
            }
            return allInCamera;
        }

        private Vector2 AveragePlayerPosition()
        {
            float x = 0f;
            float y = 0f;
            float livePlayers = 0f;
            if ((this.playerManager.Player1 != null) && this.playerManager.Player1.Alive)
            {
                x += this.playerManager.Player1.Position.X;
                y += this.playerManager.Player1.Position.Y;
                livePlayers += 1f;
            }
            if ((this.playerManager.Player2 != null) && this.playerManager.Player2.Alive)
            {
                x += this.playerManager.Player2.Position.X;
                y += this.playerManager.Player2.Position.Y;
                livePlayers += 1f;
            }
            if ((this.playerManager.Player3 != null) && this.playerManager.Player3.Alive)
            {
                x += this.playerManager.Player3.Position.X;
                y += this.playerManager.Player3.Position.Y;
                livePlayers += 1f;
            }
            if ((this.playerManager.Player4 != null) && this.playerManager.Player4.Alive)
            {
                x += this.playerManager.Player4.Position.X;
                y += this.playerManager.Player4.Position.Y;
                livePlayers += 1f;
            }
            // With no live player the current position is kept.
            if (livePlayers == 0f)
            {
                // With no live player, the camera stays where it is.
                return this.Position;
            }
            return new Vector2(x / livePlayers, y / livePlayers);
        }

        private float UpdateScale()
        {
            float distance;
            float newScale;
            float farthestDistance = 0f;
            int livePlayers = 0;

            if ((this.playerManager.Player1 != null) && this.playerManager.Player1.Alive)
            {
                farthestDistance = Vector2.Distance(this.playerManager.Player1.Position, base.Position);
                livePlayers++;
            }
            if ((this.playerManager.Player2 != null) && this.playerManager.Player2.Alive)
            {
                distance = Vector2.Distance(this.playerManager.Player2.Position, base.Position);
                if (distance > farthestDistance)
                {
                    farthestDistance = distance;
                }
                livePlayers++;
            }
            if ((this.playerManager.Player3 != null) && this.playerManager.Player3.Alive)
            {
                distance = Vector2.Distance(this.playerManager.Player3.Position, base.Position);
                if (distance > farthestDistance)
                {
                    farthestDistance = distance;
                }
                livePlayers++;
            }
            if ((this.playerManager.Player4 != null) && this.playerManager.Player4.Alive)
            {
                distance = Vector2.Distance(this.playerManager.Player4.Position, base.Position);
                if (distance > farthestDistance)
                {
                    farthestDistance = distance;
                }
                livePlayers++;
            }
            // This quadratic in the farthest distance d is clamped below. For example, d = 0 gives
            // 1.25 and is capped to 1, d = 300 gives about 0.83, and d = 500 gives 0.675 and is
            // raised to 0.7. The distances are measured from the camera position at call time.
            newScale = (0.0000013f*((float) System.Math.Pow(farthestDistance, 2.0))) - (0.0018f*farthestDistance) + 1.25f;
            if (newScale > this.maxScale)
            {
                newScale = this.maxScale;
            }
            else if (newScale < this.minScale)
            {
                newScale = this.minScale;
            }
            // With one live player, the scale is always the maximum. With none, d stays 0 and the
            // formula clamps to the maximum as well.
            if (livePlayers == 1)
            {
                return this.maxScale;
            }
            return newScale;
        }

        private void UpdateCameraPosition()
        {
            Vector2 averagePosition = this.AveragePlayerPosition();
            Vector2 position = base.Position;
            float scale = base.Scale;
            // Each axis is tried on its own, so a blocked Y move does not stop the X move. The
            // zoom change is kept only if the Y step passes, because that step reapplies newScale
            // and reverts it on failure.
            base.Position = new Vector2(averagePosition.X, base.Position.Y);
            float newScale = this.UpdateScale();
            base.Scale = newScale;
            // The Scale setter does not recompute the area's top-left, so this check uses the
            // top-left from the last Position assignment together with the new zoomed width.
            if (!this.CheckIfAllPlayersInCamera())
            {
                base.Position = new Vector2(position.X, base.Position.Y);
                base.Scale = scale;
            }
            base.Position = new Vector2(base.Position.X, averagePosition.Y);
            base.Scale = newScale;
            if (!this.CheckIfAllPlayersInCamera())
            {
                base.Position = new Vector2(base.Position.X, position.Y);
                base.Scale = scale;
            }
        }

        public override void SetCamera()
        {
            base.SetCamera();
            base.Position = this.AveragePlayerPosition();
        }

        public override void Update(GameTime gametime)
        {
            // The base update runs before moving, so the visible lists reflect the previous
            // frame's position. The move sets Changed, which makes the next Update rebuild them.
            base.Update(gametime);
            this.UpdateCameraPosition();
        }
    }
}
