/*
 * A rectangle with double-precision position and size, exposing its edges as properties and
 * testing whether a point lies inside it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace MayonakaMayoiga
{
    public class DoubleRectangle
    {
        public double X;
        public double Y;
        public double Width;
        public double Height;

        public double Left
        {
            get { return X; }
        }
        public double Right
        {
            get { return X + Width; }
        }
        public double Top
        {
            get { return Y; }
        }
        public double Bottom
        {
            get { return Y + Height; }
        }

        public DoubleRectangle()
        {
            X = 0;
            Y = 0;
            Width = 0;
            Height = 0;
        }
        public DoubleRectangle(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// The test includes all four edges, so a point exactly on Right or Bottom counts as
        /// inside. A negative width or height makes every point fail, because X + Width is then
        /// below X.
        /// </summary>
        public bool contains(Vector2 point)
        {
            if (X <= point.X && point.X <= X + Width && Y <= point.Y && point.Y <= Y + Height)
            {
                return true;
            }

            return false;
        }
    }
}
