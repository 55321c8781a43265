/*
 * Plain data for one outlined debug box: the rectangle, its colour and the bar thickness that
 * DebugManager.RenderOverlay reads.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelbeTo
{
    public class DebugRectangle
    {
        Rectangle rectangle;            // rectangle
        Color color;                    // color
        /// <summary>
        /// Thickness in pixels of each of the four outline bars.
        /// </summary>
        int lineWidth = 1;              // line thickness

        public DebugRectangle(Rectangle rectangle, Color color)
        {
            this.color = color;
            this.rectangle = rectangle;
        }

        public int LineWidth
        {
            get { return lineWidth; }
            set { lineWidth = value; }
        }

        /// <summary>
        /// Has the same effect as the Rectangle setter.
        /// </summary>
        public void SetRect(Rectangle rect)
        {
            rectangle = rect;
        }

        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
            }
        }

        public Rectangle Rectangle
        {
            get
            {
                return rectangle;
            }
            set
            {
                rectangle = value;
            }
        }
    }
}
