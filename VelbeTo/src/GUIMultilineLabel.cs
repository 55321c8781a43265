using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VelbeTo
{
    /// <summary>
    /// Text wrapped over several lines at spaces, each line centred on ActualPosition's X, the
    /// first line at its Y.
    /// </summary>
    public class GUIMultilineLabel : GUIItem
    {
        /// <summary>
        /// A line grows word by word until the next word would make it wider than this.
        /// </summary>
        private const float maxLineWidth = 800f;

        private List<string> lines = new List<string>();
        private Color color;
        private SpriteFont font;

        public GUIMultilineLabel(string value, Vector2 position, Color color, SpriteFont font)
            : base(position)
        {
            this.color = color;
            this.font = font;
            SetValue(value);
        }

        public void SetValue(string value)
        {
            lines.Clear();
            string line = "";
            foreach (string word in value.Split(' '))
            {
                string longerLine = (line.Length == 0) ? word : line + " " + word;
                if (line.Length > 0 && font.MeasureString(longerLine).X > maxLineWidth)
                {
                    lines.Add(line);
                    line = word;
                }
                else
                {
                    line = longerLine;
                }
            }
            lines.Add(line);
        }

        public override void Render(SpriteBatch batch)
        {
            base.Render(batch);

            Vector2 linePosition = ActualPosition;
            for (int i = 0; i < lines.Count; i++)
            {
                float lineWidth = font.MeasureString(lines[i]).X;
                batch.DrawString(font, lines[i], new Vector2(linePosition.X - (lineWidth / 2), linePosition.Y),
                    new Color(color, ActualAlpha));
                linePosition.Y += font.LineSpacing;
            }
        }
    }
}
