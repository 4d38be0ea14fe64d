/*
 * Holds a named, textured object in a room, with one 2D draw position and one or more 3D
 * positions. Draw places the texture at its 2D position shifted by a scroll offset. isFront
 * reports whether any of the object's 3D positions is in front of a given position. Update does
 * nothing.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MayonakaMayoiga
{
    public class RoomObject
    {
        protected string name;
        protected Texture2D objectTexture;
        protected Vector2 position2D;
        protected List<ObjectPosition3D> position3Ds;
        protected bool isBackground;
        /// <summary>
        /// Not checked by Draw, so callers must test it before drawing.
        /// </summary>
        public bool IsVisible;

        public string Name
        {
            get {
                return name;
            }
        }
        public List<ObjectPosition3D> Position3Ds
        {
            get
            {
                return position3Ds;
            }
        }
        public bool IsBackground
        {
            get {
                return isBackground;
            }
        }
        /// <summary>
        /// Leaves every field at its default, including a null position list, which would make
        /// isFront throw.
        /// </summary>
        protected RoomObject()
        {
        }
        public RoomObject(string _name, Texture2D _objectTexture, Vector2 _position2D, ObjectPosition3D _position3D, bool _isBackground, bool _isVisible)
        {
            name = _name;
            objectTexture = _objectTexture;
            position2D = _position2D;
            position3Ds = new List<ObjectPosition3D>();
            // Wraps the single position in a new list owned by this object.
            position3Ds.Add(_position3D);
            isBackground = _isBackground;
            IsVisible = _isVisible;
        }
        public RoomObject(string _name, Texture2D _objectTexture, Vector2 _position2D, List<ObjectPosition3D> _position3Ds, bool _isBackground, bool _isVisible)
        {
            name = _name;
            objectTexture = _objectTexture;
            position2D = _position2D;
            // Keeps the caller's list itself, so later changes to that list change this object's
            // positions.
            position3Ds = _position3Ds;
            isBackground = _isBackground;
            IsVisible = _isVisible;
        }
        public void Update(double msecProgressTime)
        {
        }
        public void Draw(SpriteBatch spritebatch, Vector2 posDiff) 
        {
            // White applies no tint, so the texture is drawn with its own colors.
            spritebatch.Draw(objectTexture, position2D + posDiff, Color.White);
        }
        public bool isFront(ObjectPosition3D pos1)
        {
            bool ret = false;
            // ForEach cannot stop early, so every position is checked even after a match. An empty
            // list returns false.
            Position3Ds.ForEach(delegate(ObjectPosition3D pos2)
            {
                ret = ret || pos2.isFront(pos1);
            });
            return ret;
        }

    }
}
