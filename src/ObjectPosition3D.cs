/*
 * An axis-aligned box given by its minimum corner and its size on each axis. It tests full
 * containment of another box in 3D, or on the x and z axes only, and checks overlap against a box
 * built from this one's far corner.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MayonakaMayoiga
{
    public class ObjectPosition3D
    {
        public double x, y, z;
        public double sizeX, sizeY, sizeZ;

        public ObjectPosition3D(double _x, double _y, double _z, double _sizeX, double _sizeY, double _sizeZ)
        {
            x = _x;
            y = _y;
            z = _z;
            sizeX = _sizeX;
            sizeY = _sizeY;
            sizeZ = _sizeZ;
        }
        /// <summary>
        /// Returns a new box with the same six values.
        /// </summary>
        public ObjectPosition3D Crone()
        {
            return new ObjectPosition3D(x, y, z, sizeX, sizeY, sizeZ);
        }

        public bool contains(ObjectPosition3D op)
        {
            if (x <= op.x && op.x + op.sizeX <= x + sizeX && y <= op.y && op.y + op.sizeY <= y + sizeY && z <= op.z && op.z + op.sizeZ <= z + sizeZ)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same as contains but ignores y, so only the x–z footprints are compared.
        /// </summary>
        public bool contains2D(ObjectPosition3D op)
        {
            if (x <= op.x && op.x + op.sizeX <= x + sizeX && z <= op.z && op.z + op.sizeZ <= z + sizeZ)
            {
                return true;
            }
            return false;
        }

        public bool isFront(ObjectPosition3D op)
        {
            // Builds a box from the origin to this box's far corner. With this box at (1,1,1) and
            // size (2,2,2), that span is 0 to 3 on each axis, so op at x 2.5 with width 1 overlaps
            // on x.
            ObjectPosition3D op2 = new ObjectPosition3D(0, 0, 0, this.x + this.sizeX, this.y + this.sizeY, this.z + this.sizeZ);

            if (isIntersect(op2.x, op2.sizeX, op.x, op.sizeX) && isIntersect(op2.y, op2.sizeY, op.y, op.sizeY) && isIntersect(op2.z, op2.sizeZ, op.z, op.sizeZ))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Intervals that only touch do not count as overlapping. When x1 &lt; x2 only width1
        /// matters; otherwise only width2 does.
        /// </summary>
        protected bool isIntersect(double x1, double width1, double x2, double width2)
        {
            if (x1 < x2)
            {
                if (x2 < x1 + width1)
                {
                    return true;
                }
            }
            else
            {
                if (x1 < x2 + width2)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
