/*
 * Draws a figure as a box of flat-colored triangles through a BasicEffect rather than a model. The
 * constructor builds the vertex array once from figureSize and ratio, then creates the effect. It
 * then copies the base class's world, view and projection matrices into the effect through
 * _Initialize. Finally, _setScreenPosition projects the figure's 3D box onto the screen. Update
 * recopies the matrices every frame, so the effect draws with whatever base.Update left in them.
 * The projection reads effect.View and effect.Projection, so the effect must exist and hold
 * matrices before any screen position is computed.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SkinnedModel;

namespace MayonakaMayoiga
{
    public class Figure3DTest : Figure3D
    {
        protected VertexDeclaration vertexDec;
        protected BasicEffect effect;

        /// <summary>
        /// Twenty-four vertices, three per triangle, for eight triangles; the draw call's primitive
        /// count must stay equal to this length divided by three.
        /// </summary>
        protected VertexPositionColor[] data;
#region Constractor
        /// <summary>
        /// Leaves effect and data null, so a subclass using this constructor must create both
        /// before _drawFigure or _setScreenPosition runs.
        /// </summary>
        protected Figure3DTest()
        {
        }

        public Figure3DTest(Game _game, GameStage_Room _room, Vector3 initPosition, float initRotation, 
            System.Collections.Generic.List<Rectangle> _walkRects, System.Collections.Generic.List<int> _walkHeight, ObjectPosition3D[] _exits, ObjectPosition3D[] _entrances, 
            Vector3 cameraPos, Vector3 cameraTarget, 
            double filmSize, double f)
            : base(_game, _room, initPosition, initRotation, _walkRects, _walkHeight, _exits, _entrances, cameraPos, cameraTarget, filmSize, f)
        {
            // Each face is two triangles: red at z = -Z/2, blue at x = +X/2, lime at z = +Z/2 and
            // white on top at y = Y; the -X side and the bottom have no triangles. Every
            // coordinate is divided by ratio, with the box centered on x and z and its base at y =
            // 0. For example, figureSize.X = 60 and ratio = 10 give x from -3 to 3.
            data = new VertexPositionColor[]{
                new VertexPositionColor(new Vector3( -figureSize.X/ratio/2,   0,                      -figureSize.Z/ratio/2), Color.Red),
                new VertexPositionColor(new Vector3(  figureSize.X/ratio/2,   0,                      -figureSize.Z/ratio/2), Color.Red),
                new VertexPositionColor(new Vector3( -figureSize.X/ratio/2,   figureSize.Y/ratio,     -figureSize.Z/ratio/2), Color.Red),
                new VertexPositionColor(new Vector3(  figureSize.X/ratio/2,   0,                      -figureSize.Z/ratio/2), Color.Red),
                new VertexPositionColor(new Vector3(  figureSize.X/ratio/2,   figureSize.Y/ratio,     -figureSize.Z/ratio/2), Color.Red),
                new VertexPositionColor(new Vector3( -figureSize.X/ratio/2,   figureSize.Y/ratio,     -figureSize.Z/ratio/2), Color.Red),

                new VertexPositionColor(new Vector3(  figureSize.X/ratio/2,   0,                       figureSize.Z/ratio/2), Color.Blue),
                new VertexPositionColor(new Vector3(  figureSize.X/ratio/2,   figureSize.Y/ratio,      figureSize.Z/ratio/2), Color.Blue),
                new VertexPositionColor(new Vector3(  figureSize.X/ratio/2,   0,                      -figureSize.Z/ratio/2), Color.Blue),
                new VertexPositionColor(new Vector3(  figureSize.X/ratio/2,   0,                      -figureSize.Z/ratio/2), Color.Blue),
                new VertexPositionColor(new Vector3(  figureSize.X/ratio/2,   figureSize.Y/ratio,      figureSize.Z/ratio/2), Color.Blue),
                new VertexPositionColor(new Vector3(  figureSize.X/ratio/2,   figureSize.Y/ratio,     -figureSize.Z/ratio/2), Color.Blue),

                new VertexPositionColor(new Vector3( -figureSize.X/ratio/2,   0,                       figureSize.Z/ratio/2), Color.Lime),
                new VertexPositionColor(new Vector3( -figureSize.X/ratio/2,   figureSize.Y/ratio,      figureSize.Z/ratio/2), Color.Lime),
                new VertexPositionColor(new Vector3(  figureSize.X/ratio/2,   0,                       figureSize.Z/ratio/2), Color.Lime),
                new VertexPositionColor(new Vector3(  figureSize.X/ratio/2,   0,                       figureSize.Z/ratio/2), Color.Lime),
                new VertexPositionColor(new Vector3( -figureSize.X/ratio/2,   figureSize.Y/ratio,      figureSize.Z/ratio/2), Color.Lime),
                new VertexPositionColor(new Vector3(  figureSize.X/ratio/2,   figureSize.Y/ratio,      figureSize.Z/ratio/2), Color.Lime),

                new VertexPositionColor(new Vector3( -figureSize.X/ratio/2,   figureSize.Y/ratio,     -figureSize.Z/ratio/2), Color.White),
                new VertexPositionColor(new Vector3(  figureSize.X/ratio/2,   figureSize.Y/ratio,     -figureSize.Z/ratio/2), Color.White),
                new VertexPositionColor(new Vector3(  figureSize.X/ratio/2,   figureSize.Y/ratio,      figureSize.Z/ratio/2), Color.White),
                new VertexPositionColor(new Vector3( -figureSize.X/ratio/2,   figureSize.Y/ratio,     -figureSize.Z/ratio/2), Color.White),
                new VertexPositionColor(new Vector3(  figureSize.X/ratio/2,   figureSize.Y/ratio,      figureSize.Z/ratio/2), Color.White),
                new VertexPositionColor(new Vector3( -figureSize.X/ratio/2,   figureSize.Y/ratio,      figureSize.Z/ratio/2), Color.White)

            };
            // Without vertex colors enabled, BasicEffect would ignore the per-vertex colors in
            // data.
            effect = new BasicEffect(_game.GraphicsDevice);
            effect.VertexColorEnabled = true;
            // DrawUserPrimitives in _drawFigure takes this declaration from the vertex type.
            vertexDec = VertexPositionColor.VertexDeclaration;
            // Must come after the effect is created and given the matrices, because it reads
            // effect.View and effect.Projection.
            _Initialize();
            _setScreenPosition();
        }
#endregion

#region pos
        protected override void _Initialize()
        {
            effect.World = world;
            effect.View = view;
            effect.Projection = projection;
         }
        protected override void _setScreenPosition()
        {
            // A viewport covering the whole game screen, so projected points come out in pixel
            // coordinates for that screen.
            Viewport v = new Viewport();
            v.X = 0;
            v.Y = 0;
            v.Width = GameProgress.width;
            v.Height = GameProgress.height;
            Vector3 worldPosition = new Vector3();
            // The center of the position3D box, scaled by 1/ratio into the same units as the
            // vertex data. For example, x = 100, sizeX = 40 and ratio = 10 give 12.
            worldPosition.X = (float)(position3D.x + position3D.sizeX / 2d) / ratio;
            worldPosition.Y = (float)(position3D.y + position3D.sizeY / 2d) / ratio;
            worldPosition.Z = (float)(position3D.z + position3D.sizeZ / 2d) / ratio;
            // Uses Matrix.Identity as world because worldPosition is already in world units, so
            // the figure's own world matrix is not applied here.
            Vector3 tmp = v.Project(worldPosition, effect.Projection, effect.View, Matrix.Identity);
            screenPosition.X = tmp.X;
            screenPosition.Y = tmp.Y;

            // Projects the same x and z at the top of the box, y + sizeY, to get the screen point
            // above the figure's head.
            tmp = v.Project(new Vector3()
            {
                X = worldPosition.X,
                Y = (float)(position3D.y + position3D.sizeY) / ratio,
                Z = worldPosition.Z
            }, effect.Projection, effect.View, Matrix.Identity);
            screenPositionTop.X = tmp.X;
            screenPositionTop.Y = tmp.Y;
        }
#endregion
#region GameComponent Methods

        public override void Update(double msecProgressTime)
        {
            // Runs first so the matrices copied below are the ones the base update just produced.
            base.Update(msecProgressTime);
            effect.World = world;
            effect.View = view;
            effect.Projection = projection;
        }
#endregion
        /// <summary>
        /// spriteBatch and posDiff are not used; the box is drawn directly to the graphics device
        /// in 3D.
        /// </summary>
        protected override void _drawFigure(SpriteBatch spriteBatch, Vector2 posDiff)
        {
            foreach (var pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                // Draws 8 triangles starting at vertex 0, the whole data array.
                game.GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, data, 0, 8);
            }
        }
    }
}
