/*
 * A float rectangle stored as a corner plus size, with the Right and Bottom edges derived from
 * these. It offers containment tests, shrinking about the centre, and conversion to and from the
 * integer XNA Rectangle, which it also uses for intersection.
 */
using Microsoft.Xna.Framework;

namespace VelbeTo
{
	public struct RectangleF
	{
		public RectangleF(float X, float Y, float Width, float Height)
		{
			x = X;
			y = Y;
			width = Width;
			height = Height;
		}

		/// <summary>
		/// Edges may touch: a rectangle that equals this one counts as contained.
		/// </summary>
		public bool Contains(RectangleF rect)
		{
			if (rect.X >= X && rect.Right <= Right && rect.Y >= Y && rect.Bottom <= Bottom)
				return true;

			return false;
		}

		public RectangleF Shrink(float shrinkWidth, float shrinkHeight)
		{
			// Keeps the centre fixed. For example, (0,0,10,10).Shrink(4,2) gives (2,1,6,8).
			return new RectangleF(x + (shrinkWidth / 2), y + (shrinkHeight / 2), Width - (shrinkWidth), Height - (shrinkHeight));
		}

		/// <summary>
		/// Tests against this rectangle inset by buffer on every side. A negative buffer enlarges
		/// the area instead.
		/// </summary>
		public bool Contains(RectangleF rect, float buffer)
		{
			if (rect.X >= X + buffer && rect.Right <= Right - buffer && rect.Y >= Y + buffer && rect.Bottom <= Bottom - buffer)
				return true;

			return false;
		}

		public bool Intersecting(RectangleF rect)
		{
			// Both rectangles are truncated to integers first, so fractional overlaps can be lost.
			// For example, x=0.9 becomes 0.
			return IntRect.Intersects(rect.IntRect);
		}

		public float X
		{
			get { return x; }
			set { x = value; }
		}

		public float Left
		{
			get { return x; }
		}

		public float Right
		{
			get { return x + width; }
		}

		public float Top
		{
			get { return y; }

		}

		public float Bottom
		{
			get { return y + height; }
		}

		public float Y
		{
			get { return y; }
			set { y = value; }
		}

		public float Height
		{
			get { return height; }
			set { height = value; }
		}

		public Rectangle IntRect
		{
			// Casts truncate toward zero, so 2.7 becomes 2 and −2.7 becomes −2.
			get { return new Rectangle((int)x, (int)y, (int)width, (int)height); }
		}

		public static RectangleF RectToRectF(Rectangle rect)
		{
			return new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
		}

		public float Width
		{
			get { return width; }
			set { width = value; }
		}

		public float height;
		public float width;
		public float x;
		public float y;
	}
}
