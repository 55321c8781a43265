/*
 * Keeps the map's barriers animated and draws them with SpriteBatch. Load must run first: it
 * stores the map that Update and RenderOverhead read, and it collects the interactive barriers
 * that are not overhead and have an empty Bounds list. Render draws the barriers the Camera has
 * put in VisibleBarriers. RenderBarriersWithNoBounds instead tests its own collected barriers
 * against the camera and sets their Visible flag itself. RenderOverhead draws the overhead layer
 * from a separate tile-sheet dictionary. Every draw reuses two scratch fields that
 * FindActivityAnimation fills with the source rectangle and origin.
 */
namespace VelbeTo
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System.Collections.Generic;
    using ZombieGameEditor;

    public class BarrierManager
    {
        private Map map;
        /// <summary>
        /// Scratch source rectangle, passed by ref to FindActivityAnimation and overwritten before
        /// every Draw call in this class.
        /// </summary>
        private Rectangle tempRectPtr;
        /// <summary>
        /// Filled only by Load, which appends without clearing the list.
        /// </summary>
        private List<Barrier> barriersWithNoBounds = new List<Barrier>();
        /// <summary>
        /// Scratch draw origin, filled by FindActivityAnimation together with tempRectPtr.
        /// </summary>
        private Vector2 tempPointPtr;

        public BarrierManager()
        {
        }

        public void Load(Map map)
        {
            this.map = map;
            List<Barrier> interactiveLayerBarriers = map.InteractiveLayerBarriers;
            for (int i = 0; i < interactiveLayerBarriers.Count; i++)
            {
                // Overhead barriers are excluded here because RenderOverhead draws them from the
                // map's overhead layer.
                if ((interactiveLayerBarriers[i].Bounds.Count == 0) && !interactiveLayerBarriers[i].Overhead)
                {
                    this.barriersWithNoBounds.Add(interactiveLayerBarriers[i]);
                }
            }
        }

        public void Update(GameTime gameTime)
        {
            // Only barriers whose Visible flag is set advance, and the camera or
            // RenderBarriersWithNoBounds sets that flag. Off-screen barriers therefore pause their
            // animation. The time step is elapsed seconds as a float, for example about 0.0167 at
            // 60 frames per second.
            for (int i = 0; i < this.map.InteractiveLayerBarriers.Count; i++)
            {
                if (this.map.InteractiveLayerBarriers[i].Visible)
                {
                    this.map.InteractiveLayerBarriers[i].Update((float) gameTime.ElapsedGameTime.TotalSeconds);
                }
            }
            for (int j = 0; j < this.map.OverheadLayer.Count; j++)
            {
                if (this.map.OverheadLayer[j].Visible)
                {
                    this.map.OverheadLayer[j].Update((float) gameTime.ElapsedGameTime.TotalSeconds);
                }
            }
        }

        public void Render(SpriteBatch batch, Camera camera)
        {
            if (camera.VisibleBarriers.Count > 0)
            {
                this.RenderBarriers(camera, batch);
            }
        }

        private void RenderBarriers(Camera camera, SpriteBatch batch)
        {
            List<Barrier> visibleBarriers = camera.VisibleBarriers;
            for (int i = 0; i < visibleBarriers.Count; i++)
            {
                Barrier barrier = visibleBarriers[i];
                // Overhead barriers in the camera list are left to RenderOverhead.
                if (!barrier.Overhead)
                {
                    Texture2D texture = Game1.DataManager.BarriersTileSheets[barrier.Name];
                    barrier.FindActivityAnimation(ref this.tempRectPtr, ref this.tempPointPtr);
                    // The destination rectangle's top-left is the barrier's center, truncated to
                    // int, and Draw places the source origin at that point, so the rotation by
                    // barrier.Rotation pivots there.
                    batch.Draw(texture, new Rectangle((int) barrier.Center.X, (int) barrier.Center.Y, (int) barrier.FrameSize.X, (int) barrier.FrameSize.Y), this.tempRectPtr, Color.White, barrier.Rotation, this.tempPointPtr, SpriteEffects.None, 1f);
                }
            }
        }

        public void RenderBarriersWithNoBounds(Camera camera, SpriteBatch batch)
        {
            List<Barrier> list = this.barriersWithNoBounds;
            for (int i = 0; i < list.Count; i++)
            {
                Barrier barrier = list[i];
                if (!barrier.Overhead)
                {
                    // Visible is written on both branches, so after each call it matches the last
                    // camera test for these barriers.
                    if (this.BarrierInCameraBounds(camera, barrier))
                    {
                        barrier.Visible = true;
                        Texture2D texture = Game1.DataManager.BarriersTileSheets[barrier.Name];
                        barrier.FindActivityAnimation(ref this.tempRectPtr, ref this.tempPointPtr);
                        batch.Draw(texture, new Rectangle((int) barrier.Center.X, (int) barrier.Center.Y, (int) barrier.FrameSize.X, (int) barrier.FrameSize.Y), this.tempRectPtr, Color.White, barrier.Rotation, this.tempPointPtr, SpriteEffects.None, 1f);
                    }
                    else
                    {
                        barrier.Visible = false;
                    }
                }
            }
        }

        private void RenderOverhead(Camera camera, SpriteBatch batch)
        {
            List<Barrier> overheadLayer = this.map.OverheadLayer;
            for (int i = 0; i < overheadLayer.Count; i++)
            {
                Barrier barrier = overheadLayer[i];
                if (this.BarrierInCameraBounds(camera, barrier))
                {
                    Texture2D texture = Game1.DataManager.OverheadBarrierTileSheets[barrier.Name];
                    barrier.FindActivityAnimation(ref this.tempRectPtr, ref this.tempPointPtr);
                    batch.Draw(texture, new Rectangle((int) barrier.Center.X, (int) barrier.Center.Y, (int) barrier.FrameSize.X, (int) barrier.FrameSize.Y), this.tempRectPtr, Color.White, barrier.Rotation, this.tempPointPtr, SpriteEffects.None, 1f);
                }
            }
        }

        private bool BarrierInCameraBounds(Camera camera, Barrier barrier)
        {
            // The circle's square extent must overlap the visible area. For example, a center x of
            // 100 with radius 20 against an area starting at x 115 passes, because 115 < 120.
            return camera.CircleInsideOfCameraBounds(barrier.Center, barrier.CircleRadius);
        }

        public void RenderOverhead(SpriteBatch batch, Camera camera)
        {
            // If the map has no overhead layer, nothing is drawn, which keeps
            // RenderOverhead(Camera, SpriteBatch) from reading a null list.
            if (this.map.OverheadLayer != null)
            {
                this.RenderOverhead(camera, batch);
            }
        }
    }
}
