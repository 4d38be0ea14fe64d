/*
 * Moves a person across a room over walkable floor rectangles and renders it in perspective into
 * its own offscreen target. A constructor stores the room, the walk areas, exits and entrances,
 * and builds world, view and projection matrices from a camera given in centimetres. Initialize
 * then settles the figure on the floor. move, setPosition and load change the shared position3D
 * and rotation, which Update turns into a world matrix each frame. move accepts a step only when
 * walk rectangles fully cover the figure's footprint and one of them lies within climbing height,
 * and it also switches the walk or run motion, while Update keeps the matching footstep cue
 * looping. After begin has been called, Draw renders through the overridable _drawFigure and
 * pastes the result with SpriteBatch; screen mapping and figure drawing come from the virtual
 * hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace MayonakaMayoiga
{
    /// <summary>
    /// 透視法に基づいて立体的に表示する人物のクラス
    /// </summary>
    public class Figure3D
    {
        /// <summary>
        /// Microsoft.Xna.Frameworkにおけるフィールド
        /// </summary>
        protected Game game;
        //Draw用フィールド
        protected GameStage_Room room;

        /// <summary>
        /// 人物座標
        /// </summary>
        protected ObjectPosition3D position3D;

        /// <summary>
        /// 人物座標
        /// </summary>
        public ObjectPosition3D Position3D
        {
            get { return position3D.Crone(); }
        }

        /// <summary>
        /// 横回転
        /// </summary>
        protected float rotation;
        /// <summary>
        /// 横回転
        /// </summary>
        public float Rotation
        { get { return rotation; } }

        /// <summary>
        /// 表示する左下位置
        /// </summary>
        protected Vector2 screenPosition;
        /// <summary>
        /// 表示する左下位置
        /// </summary>
        public Vector2 ScreenPosition
        { get { return screenPosition; } }

        /// <summary>
        /// 表示する上位置
        /// </summary>
        protected Vector2 screenPositionTop;
        /// <summary>
        /// 表示する上位置
        /// </summary>
        public Vector2 ScreenPositionTop
        { get { return screenPositionTop; } }

        /// <summary>
        /// 表示左下位置（カメラ移動後）
        /// </summary>
        public Vector2 DisplayPosition;

        /// <summary>
        /// 表示上位置（カメラ移動後）
        /// </summary>
        public Vector2 DisplayPositionTop;

        /// <summary>
        /// 歩行可能範囲（四角形）
        /// </summary>
        protected List<Rectangle> walkRects;
        /// <summary>
        /// 歩行可能範囲の高さ
        /// </summary>
        protected List<int> walkHeight;

        /// <summary>
        /// 部屋から出る座標
        /// </summary>
        protected ObjectPosition3D[] exits;

        /// <summary>
        /// 部屋に入るための座標
        /// </summary>
        protected ObjectPosition3D[] entrances;

        /// <summary>
        /// ワールド行列
        /// </summary>
        protected Matrix world;
        /// <summary>
        /// ビュー行列
        /// </summary>
        protected Matrix view;
        /// <summary>
        /// 射影行列
        /// </summary>
        protected Matrix projection;

        /// <summary>
        /// 人物が存在する部屋から出たかどうか
        /// </summary>
        public bool IsOutOfRoom
        {
            // Returns true when position3D lies in any exit or any entrance, using each stored
            // ObjectPosition3D's contains method and checking exits first. A null array is
            // skipped, so with both arrays null the result is always false.
            get
            {
                if (exits != null)
                {
                    for (int i = 0; i < exits.Length; i++)
                    {
                        if (exits[i].contains(position3D))
                        {
                            return true;
                        }
                    }
                }
                if (entrances != null)
                {
                    for (int i = 0; i < entrances.Length; i++)
                    {
                        if (entrances[i].contains(position3D))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        //現在の状態
        /// <summary>
        /// 人物の移動の有無
        /// </summary>
        protected bool isMoving = false;
        /// <summary>
        /// 走っているか
        /// </summary>
        protected bool isRunning = false;
        //Device関係
        /// <summary>
        /// スクリーンの横幅
        /// </summary>
        protected int screenWidth = GameProgress.width;
        /// <summary>
        /// スクリーンの縦幅
        /// </summary>
        protected int screenHeight = GameProgress.height;
        /// <summary>
        /// 初期化済みか
        /// </summary>
        protected bool isInitialized = false;

        //様々な作業中の状態を記録
        /// <summary>
        /// 現在のモーション
        /// </summary>
        protected string currentAction = "default";
        /// <summary>
        /// 現在の表情
        /// </summary>
        protected string currentFace = "neutral";
        /// <summary>
        /// 現在の持ち物
        /// </summary>
        protected List<string> currentTools = new List<string>();

        /// <summary>
        /// 現在のモーションが終了したか
        /// </summary>
        public bool IsActionEnd
        {
            get { return isActionEnd; }
        }
        /// <summary>
        /// 現在のモーションが終了したか
        /// </summary>
        protected bool isActionEnd = false;

        /// <summary>
        /// スチルの表示開始時間（ミリ秒）
        /// </summary>
        protected double? msecBeginTime = null;
        /// <summary>
        /// 実際に描画するかどうか
        /// </summary>
        protected bool isBeginDraw = false;

        /// <summary>
        /// 足音用
        /// </summary>
        protected Cue footStep_walk;
        /// <summary>
        /// These looping cues are replaced by fresh ones from the room whenever Update finds them
        /// stopped, so these references change during the figure's life.
        /// </summary>
        protected Cue footStep_run;

        /// <summary>
        /// 人間の大きさ（横、高さ、横）
        /// </summary>
        protected static Vector3 figureSize = new Vector3(22, 118, 22);

        /// <summary>
        /// 歩く時の位置変化の差
        /// </summary>
        static protected double stepWidth = 1;
        /// <summary>
        /// 走る時の位置変化の差
        /// </summary>
        static protected double runWidth = 1.9;
        /// <summary>
        /// 段差を乗り越えられる段差の高さ
        /// </summary>
        static protected int climbHeight = 25;

        /// <summary>
        /// cm表記のワールド座標をゲーム用の3Dワールド座標に変換
        /// </summary>
        static protected float ratio = 100;
        /// <summary>
        /// カメラ：フィルムサイズ
        /// </summary>
        static protected double filmSize = 0.024;
        /// <summary>
        /// カメラ：焦点距離
        /// </summary>
        static protected double f = 0.05625;

        /// <summary>
        /// （内部用）初期化
        /// </summary>
        protected Figure3D()
        {
        }
        /// <summary>
        /// 立体的に表示する人物のコンストラクタ（画面サイズ指定あり）
        /// </summary>
        /// <param name="initPosition">初期位置</param>
        /// <param name="initRotation">初期の回転</param>
        /// <param name="_walkRects">歩行可能範囲</param>
        /// <param name="_walkHeight">歩行可能範囲の高さ</param>
        /// <param name="_exits">部屋から出る座標</param>
        /// <param name="_entrances">部屋に入る座標</param>
        /// <param name="cameraPos">カメラの位置</param>
        /// <param name="cameraTarget">カメラの注視点</param>
        /// <param name="filmSize">カメラ：フィルムサイズ</param>
        /// <param name="f">カメラ：焦点距離</param>
        /// <param name="width">カメラ：横幅</param>
        /// <param name="height">カメラ：縦幅</param>
        public Figure3D(Game _game, GameStage_Room _room, Vector3 initPosition, float initRotation, List<Rectangle> _walkRects, List<int> _walkHeight, ObjectPosition3D[] _exits, ObjectPosition3D[] _entrances, Vector3 cameraPos, Vector3 cameraTarget, double filmSize, double f, int width, int height)
        {
            // The room supplies sound cues and the device used in Draw. The walk lists and the
            // exit and entrance arrays are stored by reference, not copied.
            game = _game;
            room = _room;

            // The figure is a 22 by 118 by 22 box at the initial point. move treats x and z as the
            // centre of the footprint and y as the floor height under the feet.
            position3D = new ObjectPosition3D(initPosition.X, initPosition.Y, initPosition.Z,
                                                figureSize.X, figureSize.Y, figureSize.Z);

            rotation = initRotation;
            isMoving = false;
            screenPosition = new Vector2(0, 0);

            walkRects = _walkRects;
            walkHeight = _walkHeight;
            exits = _exits;
            entrances = _entrances;

            //行列
            world = Matrix.CreateTranslation(
                (float)position3D.x / ratio, (float)position3D.y / ratio, (float)position3D.z / ratio);
            // Positions are in centimetres and are divided by ratio, so x = 250 becomes 2.5 units.
            // Here the rotation is treated as degrees; the matrices rebuilt in Initialize and
            // Update pass rotation to CreateRotationY as radians, the unit that move stores.
            world *= Matrix.CreateRotationY(MathHelper.ToRadians(rotation));
            // The camera position and target are scaled by the same ratio, with +Y as up.
            view = Matrix.CreateLookAt(
                cameraPos / ratio, cameraTarget / ratio, new Vector3(0, 1, 0));
            // The field of view is 2·atan(filmSize / (2f)); with the class defaults 0.024 and
            // 0.05625 that is 2·atan(0.2133) ≈ 0.420 rad, about 24°. The near and far planes of 1
            // and 100 units cover 100 cm to 100 m from the camera. The parameters shadow the
            // static filmSize and f.
            projection = Matrix.CreatePerspectiveFieldOfView(
                (float)(Math.Atan((float)(filmSize / (2 * f))) * 2), (float)width / (float)height,
                1.0f, 100.0f);

            // These replace the GameProgress values from the field initialisers with the size
            // given here.
            screenWidth = width;
            screenHeight = height;

            // The render target matches the camera aspect size, so the whole frame of the figure
            // is drawn offscreen and then composited with SpriteBatch.
            // 深度バッファ（画像重ね順序の曖昧さをなくす仕組み）はレンダリングターゲットが持つ
            // ※3次元だと、見えなくなるはずの背景および他物体が重なって見えてしまう問題対策
            // ※（深度バッファない場合） 描画しようとする物体の手前に、他物体がある場合、描画した物体を覆い隠す
            // ※（深度バッファある場合）物体の位置を0(手前)～1(奥)で取得。 新たな描画位置が、記録点より手前である場合のみ、表示する。
            // （この位置取得において、奥行きカメラ3Dを利用）
            target = new RenderTarget2D(
                game.GraphicsDevice,
                width, height, false,
                game.GraphicsDevice.PresentationParameters.BackBufferFormat, DepthFormat.Depth24);


            // stop and Update dereference both cues without a null check, so both must hold a cue
            // before the first stop or Update.
            footStep_walk = room.getSECue("footstep_in");
            footStep_run = room.getSECue("footstep_in_fast");
        }

        /// <summary>
        /// 立体的に表示する人物のコンストラクタ（画面サイズ指定なし）
        /// </summary>
        /// <param name="initPosition">初期位置</param>
        /// <param name="initRotation">初期の回転</param>
        /// <param name="_walkRects">歩行可能範囲</param>
        /// <param name="_walkHeight">歩行可能範囲の高さ</param>
        /// <param name="_exits">部屋から出る座標</param>
        /// <param name="_entrances">部屋に入る座標</param>
        /// <param name="cameraPos">カメラの位置</param>
        /// <param name="cameraTarget">カメラの注視点</param>
        /// <param name="filmSize">カメラ：フィルムサイズ</param>
        /// <param name="f">カメラ：焦点距離</param>
        public Figure3D(Game _game, GameStage_Room _room, Vector3 initPosition, float initRotation, List<Rectangle> _walkRects, List<int> _walkHeight, ObjectPosition3D[] _exits, ObjectPosition3D[] _entrances, Vector3 cameraPos, Vector3 cameraTarget, double filmSize, double f)
        {
            // This is the same setup as the sized constructor, except that the projection aspect
            // and the render target use GameProgress.width and height. screenWidth and
            // screenHeight keep their GameProgress initialiser values.
            game = _game;
            room = _room;

            position3D = new ObjectPosition3D(initPosition.X, initPosition.Y, initPosition.Z,
                                                figureSize.X, figureSize.Y, figureSize.Z);

            rotation = initRotation;
            isMoving = false;
            screenPosition = new Vector2(0, 0);

            walkRects = _walkRects;
            walkHeight = _walkHeight;
            exits = _exits;
            entrances = _entrances;

            //行列
            world = Matrix.CreateTranslation(
                (float)position3D.x / ratio, (float)position3D.y / ratio, (float)position3D.z / ratio);
            world *= Matrix.CreateRotationY(MathHelper.ToRadians(rotation));
            view = Matrix.CreateLookAt(
                cameraPos / ratio, cameraTarget / ratio, new Vector3(0, 1, 0));
            projection = Matrix.CreatePerspectiveFieldOfView(
                (float)(Math.Atan((float)(filmSize / (2 * f))) * 2), (float)GameProgress.width / (float)GameProgress.height,
                1.0f, 100.0f);

            target = new RenderTarget2D(
                game.GraphicsDevice,
                GameProgress.width, GameProgress.height, false,
                game.GraphicsDevice.PresentationParameters.BackBufferFormat, DepthFormat.Depth24);

            // These are the same cue names that Update fetches when it replaces a stopped cue.
            footStep_walk = room.getSECue("footstep_walk_in");
            footStep_run = room.getSECue("footstep_run_in");
        }

        /// <summary>
        /// ゲーム開始時に呼ぶ
        /// </summary>
        public void Initialize()
        {
            // move(0, 0, false) runs the floor check without shifting x or z. If the footprint is
            // fully covered, it moves y to the highest walk height within climbing range of the
            // current y, and it refreshes the screen position. stop then clears the moving state
            // and motion that move set. Only the saved action field is restored; setAction is not
            // called again for it.
            string currentAction_buf = currentAction;
            move(0, 0, false);
            stop();
            currentAction = currentAction_buf;

            //ワールドの値をUpdateで設定する必要がある
            world = Matrix.CreateRotationY(rotation);
            // Rotation comes first, then translation, the same order Update uses, so the figure
            // turns about its own foot point before being placed.
            world *= Matrix.CreateTranslation
                ((float)position3D.x / ratio, (float)position3D.y / ratio, (float)position3D.z / ratio);

            // Subclass setup runs before the first screen-position calculation; isInitialized is
            // set only after both.
            _Initialize();
            _setScreenPosition();

            isInitialized = true;
        }

        protected virtual void _Initialize()
        { }

        //描画に関係する基盤

        /// <summary>
        /// 人物の全景が映ったフィルム（レンダリングターゲット）
        /// </summary>
        protected RenderTarget2D target;

        //描画

        /// <summary>
        /// 描画を始める準備
        /// </summary>
        public void begin(double msecProgressTime)
        {
            // Records the start time and hides the figure; Update turns drawing on once more than
            // 10 ms have passed since this time. Until begin is first called, msecBeginTime is
            // null, the lifted comparison in Update is false, and the figure is never drawn.
            msecBeginTime = msecProgressTime;
            isBeginDraw = false;
        }

        /// <summary>
        /// 基本的な「ニュートラルなポーズ」の状態に戻す
        /// </summary>
        public void setDefault()
        {
            //モーション：ウェイト。ここに代表パラメーターを用意しておく
            if (!currentAction.Equals("default"))
            {
                // setAction and setFace are called only when the name differs from the current
                // one; tools are always cleared.
                setAction("default");
            }

            //表情：ニュートラル。ここに代表パラメーターを用意しておく
            if (!currentFace.Equals("neutral"))
            {
                setFace("neutral");
            }

            removeAllTools();
        }

        /// <summary>
        /// 動かない状態にする
        /// </summary>
        public void stop()
        {
            // Footstep cues are paused here, not stopped. The next Update with isMoving false
            // stops any cue still counted as playing and fetches a fresh one. The motion is reset
            // to default only if it differs.
            isMoving = false;
            if (footStep_walk.IsPlaying && !footStep_walk.IsPaused)
                footStep_walk.Pause();
            if (footStep_run.IsPlaying && !footStep_run.IsPaused)
                footStep_run.Pause();

            if (!currentAction.Equals("default"))
            {
                setAction("default");
            }
        }

        //ゲーム進行に必要なプログラム

        /// <summary>
        /// 移動させる
        /// </summary>
        /// <param name="directionX">移動X方向ベクトル</param>
        /// <param name="directionZ">移動Z方向ベクトル</param>
        /// <param name="isRun">ダッシュするかどうかを決める</param>
        public void move(float directionX, float directionZ, bool isRun)
        {
            // isMoving and isRunning are set even when the step is refused, so footsteps play and
            // the walk or run motion shows while the figure does not move.
            isMoving = true;
            isRunning = isRun;

            //移動後座標
            double nextX = position3D.x + directionX * stepWidth;
            // Positive directionZ lowers z. Example: at x = 100, z = 200, input (1, 0) while
            // walking gives nextX = 101 and nextZ = 200; running uses 1.9 per unit, giving 101.9.
            double nextZ = position3D.z - directionZ * stepWidth;
            // double.MinValue means no floor height has been picked yet, so the first walk height
            // that passes the climb check replaces it.
            double nextY = double.MinValue;
            if (isRun)
            {
                nextX = position3D.x + directionX * runWidth;
                nextZ = position3D.z - directionZ * runWidth;
            }

            bool isMove = false;

            // The footprint at the target point is a 22 by 22 square centred on (nextX, nextZ) in
            // the X–Z plane, where a walk Rectangle's X and Y stand for x and z. In the example
            // above it spans x 90 to 112. Each walk rectangle in turn removes the part of every
            // remaining piece it covers, and the uncovered rest is carried forward in rects.
            List<DoubleRectangle> rects = new List<DoubleRectangle>();
            rects.Add(new DoubleRectangle(nextX - figureSize.X / 2, nextZ - figureSize.Z / 2,
                                figureSize.X, figureSize.Z));

            // Precondition: walkHeight holds an entry for every index of walkRects, since
            // walkHeight[j] is read for each rectangle.
            for (int j = 0; j < walkRects.Count(); j++)
            {
                List<DoubleRectangle> tmpRects = new List<DoubleRectangle>();
                for (int i = 0; i < rects.Count(); i++)
                {
                    DoubleRectangle figureRect = rects[i];
                    DoubleRectangle newRect = new DoubleRectangle();
                    // The X overlap is handled first. A piece wholly inside keeps its width; a
                    // piece crossing an edge is split, the inside part going on to the Z test and
                    // the outside part kept as leftover. With walk x 0–100 and the piece 90–112,
                    // the second branch tests 90–100 and keeps 100–112.
                    if (walkRects[j].Left <= figureRect.Left && figureRect.Right <= walkRects[j].Right)
                    {
                        newRect = figureRect;
                    }
                    else if (walkRects[j].Left <= figureRect.Left && figureRect.Left <= walkRects[j].Right && walkRects[j].Right < figureRect.Right)
                    {
                        newRect = new DoubleRectangle
                            (figureRect.Left, figureRect.Top,
                            walkRects[j].Right - figureRect.Left, figureRect.Height);
                        tmpRects.Add(new DoubleRectangle(walkRects[j].Right, figureRect.Top,
                                                       figureRect.Right - walkRects[j].Right, figureRect.Height));
                    }
                    else if (figureRect.Left < walkRects[j].Left && walkRects[j].Left <= figureRect.Right && figureRect.Right <= walkRects[j].Right)
                    {
                        newRect = new DoubleRectangle
                            (walkRects[j].Left, figureRect.Top,
                            figureRect.Right - walkRects[j].Left, figureRect.Height);
                        tmpRects.Add(new DoubleRectangle(figureRect.Left, figureRect.Top,
                                                       walkRects[j].Left - figureRect.Left, figureRect.Height));
                    }
                    else if (figureRect.Left < walkRects[j].Left && walkRects[j].Right < figureRect.Right)
                    {
                        // A walk rectangle lying strictly inside the footprint on X keeps the
                        // overhang on both sides.
                        newRect = new DoubleRectangle(walkRects[j].Left, figureRect.Top, walkRects[j].Width, figureRect.Height);
                        tmpRects.Add(new DoubleRectangle(walkRects[j].Right, figureRect.Top,
                                                       figureRect.Right - walkRects[j].Right, figureRect.Height));
                        tmpRects.Add(new DoubleRectangle(figureRect.Left, figureRect.Top,
                                                       walkRects[j].Left - figureRect.Left, figureRect.Height));
                    }
                    else
                    {
                        // With no X overlap, the piece stays whole for the next walk rectangle.
                        tmpRects.Add(figureRect);
                        continue;
                    }

                    bool isWalk_newY = false;
                    // Next is the Z overlap of the X-clipped part, using Top and Bottom as z
                    // bounds. Parts in front of or behind the walk rectangle are kept as leftover.
                    // The overlapping part is dropped from the list whether or not its height
                    // passes the check below.
                    if (walkRects[j].Top <= newRect.Top && newRect.Bottom <= walkRects[j].Bottom)
                    {
                        isWalk_newY = true;
                    }
                    else if (newRect.Top < walkRects[j].Top && walkRects[j].Top <= newRect.Bottom && newRect.Bottom <= walkRects[j].Bottom)
                    {
                        isWalk_newY = true;
                        tmpRects.Add(new DoubleRectangle
                            (newRect.Left, newRect.Top,
                            newRect.Width, walkRects[j].Top - newRect.Top));
                    }
                    else if (walkRects[j].Top <= newRect.Top && newRect.Top <= walkRects[j].Bottom && walkRects[j].Bottom < newRect.Bottom)
                    {
                        isWalk_newY = true;
                        tmpRects.Add(new DoubleRectangle(newRect.Left, walkRects[j].Bottom,
                                                       newRect.Width, newRect.Bottom - walkRects[j].Bottom));
                    }
                    else if (newRect.Top < walkRects[j].Top && walkRects[j].Bottom < newRect.Bottom)
                    {
                        isWalk_newY = true;
                        tmpRects.Add(new DoubleRectangle
                            (newRect.Left, newRect.Top,
                            newRect.Width, walkRects[j].Top - newRect.Top));
                        tmpRects.Add(new DoubleRectangle(newRect.Left, walkRects[j].Bottom,
                                                       newRect.Width, newRect.Bottom - walkRects[j].Bottom));
                    }
                    else
                    {
                        // With no Z overlap, the X-clipped part goes back to the list; together
                        // with any X leftovers added above, it still makes up the whole piece.
                        tmpRects.Add(newRect);
                        continue;
                    }

                    if (isWalk_newY)
                    {
                        // A walk rectangle counts as floor only if its height lies above y −
                        // climbHeight and at most y + climbHeight; from y = 0 that is above −25 up
                        // to 25. nextY only rises, so the highest qualifying height wins: heights
                        // 20 and 30 from y = 0 give 20.
                        if (position3D.y - climbHeight < walkHeight[j] && walkHeight[j] <= position3D.y + climbHeight &&
                            nextY <= walkHeight[j])
                        {
                            nextY = walkHeight[j];
                            isMove = true;
                        }
                    }
                }
                // The leftovers become the pieces tested against the next walk rectangle.
                rects = tmpRects;
            }
            // The step is taken only when no uncovered piece remains and at least one overlapped
            // rectangle passed the height check; otherwise x, y and z stay unchanged.
            if (isMove && rects.Count() == 0)
            {
                position3D.x = nextX;
                position3D.z = nextZ;
                position3D.y = nextY;
            }

            //キャラクタ（モデル）を矢印の方向に向かせる
            if (directionX != 0 || directionZ != 0)
            {
                // Facing is in radians: input (0, 1) gives atan2(0, 1) = 0 and a rotation of π;
                // input (1, 0) gives π/2 and a rotation of π/2. With no input the previous facing
                // is kept.
                rotation = -(float)Math.Atan2(directionX, directionZ) + (float)Math.PI;
            }

            //印象に残りやすいように、移動・停止に関わるモーションはすぐに切り替える
            if (!isRunning && !currentAction.Equals("walk"))
            {
                setAction("walk");
            }
            else if (isRunning && !currentAction.Equals("run"))
            {
                setAction("run");
            }

            // The screen position is refreshed even when the step was refused.
            _setScreenPosition();
        }

        /// <summary>
        /// 画面表示位置をセットする
        /// </summary>
        protected virtual void _setScreenPosition()
        { }

        /// <summary>
        /// 3D表記の座標をscreen位置に変換する
        /// </summary>
        /// <param name="pos3D">3D表記の座標</param>
        /// <returns>screen位置</returns>
        public virtual Vector2 getScreenPosition(Vector3 pos3D)
        {
            return Vector2.Zero;
        }

        /// <summary>
        /// 3D表記の座標をscreen位置に変換する
        /// </summary>
        /// <param name="pos3D">3D表記の座標</param>
        /// <returns>screen位置</returns>
        public virtual Vector2 getScreenPositionTop(Vector3 pos3D)
        {
            return Vector2.Zero;
        }

        /// <summary>
        /// 座標をセットする
        /// </summary>
        /// <param name="pos">座標</param>
        /// <param name="rot">回転</param>
        public void setPosition(Vector3 pos, float rot)
        {
            // Position and rotation are set directly, with no walk-area or height check. Update
            // reads rotation as radians.
            position3D.x = pos.X;
            position3D.y = pos.Y;
            position3D.z = pos.Z;
            rotation = rot;

            _setScreenPosition();
        }

        /// <summary>
        /// 歩行可能範囲をセットする
        /// </summary>
        /// <param name="_walkRects">歩行可能範囲</param>
        /// <param name="_walkHeight">歩行可能範囲の高さ</param>
        public void setWalkRect(List<Rectangle> _walkRects, List<int> _walkHeight)
        {
            // The lists are stored by reference; the next move and save read them as they are
            // then.
            walkRects = _walkRects;
            walkHeight = _walkHeight;
        }

        /// <summary>
        /// モーションをセットする
        /// 表情もセットする
        /// 持ち物もセットする（その人物が持っていない場合は描かない）
        /// ＊モーションは最後にセットしたものになる
        /// </summary>
        /// <param name="name">名前</param>
        public virtual void setAction(string name)
        {
            currentAction = name;
        }
        public virtual void setFace(string name)
        {
            currentFace = name;
        }
        public virtual void addTool(string name)
        {
            currentTools.Add(name);
        }
        public virtual void removeTool(string name)
        {
            // addTool allows duplicates, and this removes only the first match. A name that is not
            // present is ignored.
            int pos = currentTools.IndexOf(name);
            if (pos >= 0)
            {
                currentTools.RemoveAt(pos);
            }
        }
        public virtual void removeAllTools()
        {
            currentTools.Clear();
        }

        /// <summary>
        /// 毎フレーム実行する描画用メソッド
        /// </summary>
        /// <param name="msecProgressTime">ゲーム開始からの時間</param>
        public virtual void Update(double msecProgressTime)
        {
            // The world matrix is rebuilt each frame from the current rotation and position, so
            // move, setPosition and load show up on the next Update.
            world = Matrix.CreateRotationY(rotation);
            world *= Matrix.CreateTranslation
                ((float)position3D.x / ratio, (float)position3D.y / ratio, (float)position3D.z / ratio);

            if (isMoving)
            {
                //足音を出す
                if (!isRunning)
                {
                    // Play is called only on a cue that is not yet playing; a paused cue counts as
                    // playing, so it is resumed instead. The other gait's cue is paused, so only
                    // one footstep loop is heard. A cue that has played to its end cannot be
                    // played again, so a fresh one is fetched.
                    if (footStep_walk.IsStopped)
                        footStep_walk = room.getSECue("footstep_walk_in");
                    if(!footStep_walk.IsPlaying)
                        footStep_walk.Play();
                    if (footStep_walk.IsPaused)
                        footStep_walk.Resume();
                    if (footStep_run.IsPlaying && !footStep_run.IsPaused)
                        footStep_run.Pause();
                }
                else
                {
                    if (footStep_run.IsStopped)
                        footStep_run = room.getSECue("footstep_run_in");
                    if (!footStep_run.IsPlaying)
                        footStep_run.Play();
                    if (footStep_run.IsPaused)
                        footStep_run.Resume();
                    if (footStep_walk.IsPlaying && !footStep_walk.IsPaused)
                        footStep_walk.Pause();
                }
            }
            else
            {
                // When standing, a cue still counted as playing, including one paused by stop, is
                // stopped as authored and replaced. The next walk or run therefore starts a fresh
                // loop.
                if (footStep_walk.IsPlaying)
                {
                    footStep_walk.Stop(AudioStopOptions.AsAuthored);
                    footStep_walk = room.getSECue("footstep_walk_in");
                }
                if (footStep_run.IsPlaying)
                {
                    footStep_run.Stop(AudioStopOptions.AsAuthored);
                    footStep_run = room.getSECue("footstep_run_in");
                }
            }

            //表示を開始するタイミングの調整
            if (msecProgressTime - msecBeginTime > 10)
                isBeginDraw = true;
        }

        /// <summary>
        /// 毎フレーム実行する描画用メソッド
        /// </summary>
        /// <param name="spriteBatch">スプライト表示させるレンダリングターゲットクラス</param>
        /// <param name="posDiff">位置のズレ</param>
        public virtual void Draw(SpriteBatch spriteBatch, Vector2 posDiff)
        {
            // Nothing is drawn until Update has seen more than 10 ms pass since begin.
            if (isBeginDraw)
            {
                // Opaque blending and the default depth test are set before rendering into the
                // figure's own target. The target is cleared to fully transparent black, so only
                // the figure's pixels cover the room when the target is pasted.
                room.Game.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
                room.Game.GraphicsDevice.BlendState = BlendState.Opaque;
                room.Game.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
                game.GraphicsDevice.SetRenderTarget(target);
                game.GraphicsDevice.Clear(new Color(0, 0, 0, 0));

                _drawFigure(spriteBatch, posDiff);

                // The back buffer must be restored before the target is drawn as a texture.
                game.GraphicsDevice.SetRenderTarget(null);

                Texture2D tmpTarget = target;
                // The whole target, which has the camera view's size, is drawn with its top-left
                // corner at posDiff.
                spriteBatch.Draw(tmpTarget, posDiff, Color.White);
            }
        }

        protected virtual void _drawFigure(SpriteBatch spriteBatch, Vector2 posDiff)
        { }

        //以下２つは人物のフィールド状態を保存してロードする用。
        /// <summary>
        /// 現在の状態をリストに書き出す
        /// </summary>
        /// <param name="data"></param>
        public void save(List<string> data)
        {
            // Writes one line per value: a start marker, five lines per walk rectangle (X, Y,
            // Width, Height, then its walk height) and an end marker. A second marked block
            // follows with x, y, z and rotation. walkHeight needs an entry for each rectangle.
            data.Add("Figure WalkRect, Height START ----------");
            for (int i = 0; i < walkRects.Count(); i++)
            {
                data.Add(walkRects[i].X.ToString());
                data.Add(walkRects[i].Y.ToString());
                data.Add(walkRects[i].Width.ToString());
                data.Add(walkRects[i].Height.ToString());
                data.Add(walkHeight[i].ToString());
            }
            data.Add("Figure WalkRect, Height END ----------");

            data.Add("Figure position3D, rotation START ----------");
            //位置（人物の足もとの中心座標）
            data.Add(position3D.x.ToString());
            data.Add(position3D.y.ToString());
            data.Add(position3D.z.ToString());

            //向く方向
            data.Add(rotation.ToString());
            data.Add("Figure position3D, rotation END ----------");
        }

        /// <summary>
        /// リストから状態をロードする
        /// </summary>
        /// <param name="data"></param>
        /// <returns>次に読み込む行番号</returns>
        public int load(List<string> data)
        {
            // Reads the layout that save writes, starting at index 0 of data. The walk lists are
            // replaced with empty ones before the marker is checked, so a missing start marker
            // leaves them empty and that line is skipped.
            int _tmp = 0;
            walkRects = new List<Rectangle>();
            walkHeight = new List<int>();
            if(data[_tmp].Equals("Figure WalkRect, Height START ----------"))
            {
                _tmp++;
                while(!data[_tmp].Equals("Figure WalkRect, Height END ----------"))
                {
                    walkRects.Add(new Rectangle(int.Parse(data[_tmp]), int.Parse(data[_tmp + 1]), 
                                                int.Parse(data[_tmp + 2]), int.Parse(data[_tmp + 3])));
                    walkHeight.Add(int.Parse(data[_tmp + 4]));

                    // Each rectangle takes five lines. The loop stops on the end marker, and the
                    // increment after the block steps past it.
                    _tmp += 5;
                }
            }
            _tmp++;
            if (data[_tmp].Equals("Figure position3D, rotation START ----------"))
            {
                _tmp++;
                // Position and rotation are written directly. The world matrix follows on the next
                // Update, and the screen position is not recalculated here.
                position3D.x = double.Parse(data[_tmp]);
                _tmp++;
                position3D.y = double.Parse(data[_tmp]);
                _tmp++;
                position3D.z = double.Parse(data[_tmp]);

                _tmp++;
                rotation = float.Parse(data[_tmp]);

                _tmp ++;
            }
            // Trace with one rectangle: the data fill indices 0 to 12, with the walk block ending
            // at 6 and the position block at 12. After this last step _tmp is 13, the first line
            // after this figure's data, and that index is returned.
            _tmp++;

            return _tmp;
        }
    }
}
