/*
 * Keeps static, program-wide lists of debug labels and rectangles plus a frame counter.
 * RenderOverlay draws camera-transformed labels and every rectangle; RenderGUI draws the other
 * labels and the FPS text. RenderGUI counts frames and Update turns that count into a per-second
 * rate, so both must run each frame for the figure to be right. Enabled gates labels and
 * rectangles and DisplayFPS gates the FPS text; both start false.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelbeTo
{
    public class DebugManager
    {
        // Render data
        static bool Enabled = false;
        static bool DisplayFPS = false;
        static List<DebugRectangle> debugRectangles = new List<DebugRectangle>();
        static List<DebugLabel> debugLabels = new List<DebugLabel>();

        // FPS
        static int frameRate = 0;
        static int frameCounter = 0;
        static TimeSpan elapsedTime = TimeSpan.Zero;

        // SpriteFont
        static SpriteFont Font;

        public DebugManager()
        {
        }

        /// <summary>
        /// The list allows duplicates. Remove deletes only the first matching instance and does
        /// nothing when the item is absent.
        /// </summary>
        public static void AddDebugRectangle(DebugRectangle rect)
        {
            debugRectangles.Add(rect);
        }

        public static void RemoveDebugRectangle(DebugRectangle rect)
        {
            debugRectangles.Remove(rect);
        }

        public static void AddDebugLabel(DebugLabel label)
        {
            debugLabels.Add(label);
        }

        public static void RemoveDebugLabel(DebugLabel label)
        {
            debugLabels.Remove(label);
        }

        public static void SetSpriteFont(SpriteFont font)
        {
            Font = font;
        }

        /// <summary>
        /// Adds up elapsed time; once past one second, frameRate takes the frames counted by
        /// RenderGUI and any time over one second is kept. Example: at 1.02 s with 58 frames
        /// counted, frameRate becomes 58 and the total restarts at 0.02 s. The test is strictly
        /// greater, so exactly one second waits for another update.
        /// </summary>
        public static void Update(GameTime gameTime)
        {
            elapsedTime += gameTime.ElapsedGameTime;

            if (elapsedTime > TimeSpan.FromSeconds(1))
            {
                elapsedTime -= TimeSpan.FromSeconds(1);
                frameRate = frameCounter;
                frameCounter = 0;
            }
        }

        public static void RenderOverlay(SpriteBatch batch, Camera camera)
        {
            // Render debug shapes
            if (VelbeTo.DebugManager.Enabled)
            {
                // Labels
                if (Font != null)
                {
                    for (int i = 0; i < debugLabels.Count; i++)
                    {
                        if (debugLabels[i].TransformedByCamera)
                            debugLabels[i].Render(batch, Font, camera);
                    }
                }

                // Rectangles, rendered last
                for (int i = 0; i < debugRectangles.Count; i++)
                {
                    batch.Draw(
                        CreateGame.blank,
                        new Rectangle(
                            debugRectangles[i].Rectangle.X,
                            debugRectangles[i].Rectangle.Y,
                            debugRectangles[i].Rectangle.Width,
                            debugRectangles[i].LineWidth),
                            debugRectangles[i].Color);
                    batch.Draw(
                        CreateGame.blank,
                        new Rectangle(
                            debugRectangles[i].Rectangle.X,
                            debugRectangles[i].Rectangle.Y + debugRectangles[i].Rectangle.Height,
                            debugRectangles[i].Rectangle.Width,
                            debugRectangles[i].LineWidth),
                            debugRectangles[i].Color);
                    batch.Draw(
                        CreateGame.blank,
                        new Rectangle(debugRectangles[i].Rectangle.X,
                            debugRectangles[i].Rectangle.Y,
                            debugRectangles[i].LineWidth,
                            debugRectangles[i].Rectangle.Height),
                            debugRectangles[i].Color);
                    batch.Draw(
                        CreateGame.blank,
                        new Rectangle(debugRectangles[i].Rectangle.X + debugRectangles[i].Rectangle.Width,
                            debugRectangles[i].Rectangle.Y,
                            debugRectangles[i].LineWidth,
                            debugRectangles[i].Rectangle.Height),
                            debugRectangles[i].Color);
                }
            }
        }

        public static void RenderGUI(SpriteBatch batch, Camera camera)
        {
            // FPS
            frameCounter++;

            // Labels
            if (VelbeTo.DebugManager.Enabled)
            {
                if (Font != null)
                {
                    for (int i = 0; i < debugLabels.Count; i++)
                    {
                        if (!debugLabels[i].TransformedByCamera)
                            debugLabels[i].Render(batch, Font, camera);
                    }
                }
            }

            // FPS should be rendered last
            if (DisplayFPS)
            {
                // Draws a black copy at (63,63) before the white text at (62,62), giving a
                // one-pixel shadow.
                string fps = string.Format("fps: {0}", frameRate);
                batch.DrawString(Font, fps, new Vector2(63, 63), Color.Black);
                batch.DrawString(Font, fps, new Vector2(62, 62), Color.White);
            }
        }
    }
}
