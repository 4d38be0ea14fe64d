/*
 * Turns one frame of gamepad, keyboard and, optionally, mouse state into plain flags and a
 * steering direction. Each flag is true when any of its sources is pressed. The direction comes
 * from the arrow keys at ±0.5, otherwise from the left stick, and with the four-argument
 * constructor a held left mouse button can replace it. Static fields carry the mouse button state,
 * anchor point and press time from one instance to the next, so each mouse-aware instance compares
 * against the one built before it. Y is positive upward, as on the stick.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace MayonakaMayoiga {
    /// <summary>
    /// GamepadなKeyboardなMouseを塩梅して、入用な入力情報の幇助になる構造体です。
    /// </summary>
    public class InputState {
        /// <summary>
        /// マウスの基本位置(ロッキングのときに利用)
        /// </summary>
        public static Vector2 mouseBasePos;

        /// <summary>
        /// 右が押させていますか?(KeybordのRightか、gamepadのDpadRightか、1/2倒したThumbsticksLeftXか)
        /// </summary>
        public bool doRight = false;

        /// <summary>
        /// 左が押させていますか?(KeybordのLeftか、gamepadのDpadLeftか、-1/2倒したThumbsticksLeftXか)
        /// </summary>
        public bool doLeft = false;

        /// <summary>
        /// 下が押させていますか?(KeybordのDownか、gamepadのDpadDownか、-1/2倒したThumbsticksLeftYか)
        /// </summary>
        public bool doDown = false;

        /// <summary>
        /// True for Up on the keyboard or DPad, or the left stick pushed above 0.5.
        /// </summary>
        public bool doUp = false;

        /// <summary>
        /// 一部ロジックで外したいボタンが押されていますか?(GamepadのX、Keyboardの<strong>X</strong>か)
        /// </summary>
        public bool doX = false;

        /// <summary>
        /// 一部ロジックで外したいボタンが押されていますか?(GamepadのY、Keyboardの<strong>Y</strong>か)
        /// </summary>
        public bool doY = false;

        /// <summary>
        /// 一部ロジックで外したいボタンが押されていますか?(GamepadのA、Keyboardの<strong>A</strong>か)
        /// </summary>
        public bool doA = false;

        /// <summary>
        /// 一部ロジックで外したいボタンが押されていますか?(GamepadのB、KeyboardのReturnか)
        /// </summary>
        public bool doEnter = false;

        /// <summary>
        /// 一部ロジックで外したいボタンが押されていますか?(GamePadのStart、KeyboardのSpaceか)
        /// </summary>
        public bool doPause = false;

        /// <summary>
        /// 一部ロジックで外したいボタンが押されていますか?(GamepadのA、KeyboardのBackSpaceか)
        /// </summary>
        public bool doCancel = false;

        /// <summary>
        /// 左ThumbStickの、横軸のベクトル
        /// </summary>
        public float directionX = 0.0f;

        /// <summary>
        /// 左ThumbStickの、縦軸のベクトル
        /// </summary>
        public float directionY = 0.0f;

        /// <summary>
        /// 移動ベクトルを送っているか?
        /// </summary>
        public bool doMove = false;

        /// <summary>
        /// マウスのボタンの表彰が、1フレーム前で何だったのかを導く根性です。
        /// </summary>
        public static ButtonState wasLeftButtonPressed = ButtonState.Released;

        /// <summary>
        /// マウスのボタンが押された際にミリセカンドのプログレスタイムを記録する根性です。
        /// </summary>
        static double msMouseBaseTime = 0.0;

        /// <summary>
        /// <see cref="GamePadState"/>クエリと<see cref="KeyboardState"/>クエリと<see cref="MouseState"/>クエリと<see cref="double"/>値のタイマを引数に、
        /// 時分構造体のイベントボックスを初期化します。
        /// </summary>
        /// <param name="gps">ゲームパッド構造体</param>
        /// <param name="ks">キーボード構造体</param>
        /// <param name="ms">マウス構造体</param>
        /// <param name="msProgressTime">ミリセカンドのプログレスタイムタイマ</param>
        public InputState(GamePadState gps, KeyboardState ks, MouseState ms, double msProgressTime) {
            // The stick counts only strictly past half deflection, so exactly 0.5 sets no flag.
            if (gps.DPad.Right == ButtonState.Pressed || gps.ThumbSticks.Left.X > 0.5 || ks[Keys.Right] == KeyState.Down) {
                this.doRight = true;
            }

            if (gps.DPad.Left == ButtonState.Pressed || gps.ThumbSticks.Left.X < -0.5 || ks[Keys.Left] == KeyState.Down) {
                this.doLeft = true;
            }

            // Down is stick Y below -0.5, because stick Y is positive upward.
            if (gps.DPad.Down == ButtonState.Pressed || gps.ThumbSticks.Left.Y < -0.5 || ks[Keys.Down] == KeyState.Down) {
                this.doDown = true;
            }

            if (gps.DPad.Up == ButtonState.Pressed || gps.ThumbSticks.Left.Y > 0.5 || ks[Keys.Up] == KeyState.Down) {
                this.doUp = true;
            }

            if (gps.Buttons.X == ButtonState.Pressed ||  ks[Keys.X] == KeyState.Down) {
                this.doX = true;
            }

            if (gps.Buttons.Y == ButtonState.Pressed ||  ks[Keys.Y] == KeyState.Down) {
                this.doY = true;
            }

            if (gps.Buttons.A == ButtonState.Pressed || ks[Keys.A] == KeyState.Down) {
                this.doA = true;
            }

            if (gps.Buttons.B == ButtonState.Pressed || ks[Keys.Enter] == KeyState.Down) {
                this.doEnter = true;
            }
            
            if (gps.Buttons.Start == ButtonState.Pressed || ks[Keys.Space] == KeyState.Down) {
                this.doPause = true;
            }

            // Gamepad A sets doCancel as well as doA above; on the keyboard, cancel is BackSpace
            // and A is the A key.
            if (gps.Buttons.A == ButtonState.Pressed || ks[Keys.Back] == KeyState.Down) {
                this.doCancel = true;
            }

            // Arrow keys override the stick with a fixed 0.5. When Right and Left are both held
            // Right wins, and on the vertical axis Up wins over Down.
            if (ks[Keys.Right] == KeyState.Down) {
                this.directionX = 0.5f;
            }
            else if (ks[Keys.Left] == KeyState.Down) {
                this.directionX = -0.5f;
            }
            else {
                // Without arrow keys, the raw stick value passes through, anywhere from -1 to 1.
                this.directionX = gps.ThumbSticks.Left.X;
            }

            if (ks[Keys.Up] == KeyState.Down) {
                this.directionY = 0.5f;
            }
            else if (ks[Keys.Down] == KeyState.Down) {
                this.directionY = -0.5f;
            }
            else {
                this.directionY = gps.ThumbSticks.Left.Y;
            }

            // The first pressed frame stores the anchor, and later frames while the button is held
            // point from the anchor to the cursor.
            Vector2 mousePos = new Vector2(ms.X, ms.Y);
            if (ms.LeftButton == ButtonState.Pressed) {
                if (wasLeftButtonPressed == ButtonState.Pressed) {
                    // Example: pressed at 1000 ms, so steering starts only on frames after 1500
                    // ms. A short click therefore never moves anything, nor does a cursor still
                    // at the anchor, which gives no direction.
                    if (msProgressTime - msMouseBaseTime > 500 && mousePos != mouseBasePos) {
                        mousePos = mousePos - mouseBasePos;
                        // Normalizing gives length 1 whatever the drag distance, so mouse steering
                        // is always full strength, unlike the 0.5 of the arrow keys. It replaces
                        // the keyboard or stick direction but leaves the do flags as they were.
                        mousePos.Normalize();

                        this.directionX = mousePos.X;
                        // Screen Y grows downward, so it is negated to match the stick's
                        // upward-positive Y.
                        this.directionY = mousePos.Y * -1.0f;
                    }
                }
                else {
                    // Reached on the first frame the button is seen pressed, because
                    // wasLeftButtonPressed still holds the previous instance's Released.
                    msMouseBaseTime = msProgressTime;
                    mouseBasePos = mousePos;
                }
            }
            // Stored after the check so the next instance compares against this frame.
            wasLeftButtonPressed = ms.LeftButton;

            // Any nonzero direction counts, including small stick drift below the 0.5 flag
            // threshold.
            if (this.directionX != 0.0f || this.directionY != 0.0f) {
                this.doMove = true;
            }
        }

        /// <summary>
        /// <see cref="GamePadState"/>クエリと<see cref="KeyboardState"/>クエリを引数に、
        /// 時分構造体のイベントボックスを初期化します。
        /// </summary>
        /// <param name="gps">ゲームパッド構造体</param>
        /// <param name="ks">キーボード構造体</param>
        public InputState(GamePadState gps, KeyboardState ks) {
            if (gps.DPad.Right == ButtonState.Pressed || gps.ThumbSticks.Left.X > 0.5 || ks[Keys.Right] == KeyState.Down) {
                this.doRight = true;
            }

            if (gps.DPad.Left == ButtonState.Pressed || gps.ThumbSticks.Left.X < -0.5 || ks[Keys.Left] == KeyState.Down) {
                this.doLeft = true;
            }

            if (gps.DPad.Down == ButtonState.Pressed || gps.ThumbSticks.Left.Y < -0.5 || ks[Keys.Down] == KeyState.Down) {
                this.doDown = true;
            }

            if (gps.DPad.Up == ButtonState.Pressed || gps.ThumbSticks.Left.Y > 0.5 || ks[Keys.Up] == KeyState.Down) {
                this.doUp = true;
            }

            if (gps.Buttons.X == ButtonState.Pressed || ks[Keys.X] == KeyState.Down) {
                this.doX = true;
            }

            if (gps.Buttons.Y == ButtonState.Pressed || ks[Keys.Y] == KeyState.Down) {
                this.doY = true;
            }

            if (gps.Buttons.A == ButtonState.Pressed || ks[Keys.A] == KeyState.Down) {
                this.doA = true;
            }

            if (gps.Buttons.B == ButtonState.Pressed || ks[Keys.Enter] == KeyState.Down) {
                this.doEnter = true;
            }

            if (gps.Buttons.Start == ButtonState.Pressed || ks[Keys.Space] == KeyState.Down) {
                this.doPause = true;
            }

            if (gps.Buttons.A == ButtonState.Pressed || ks[Keys.Back] == KeyState.Down) {
                this.doCancel = true;
            }

            if (ks[Keys.Right] == KeyState.Down) {
                this.directionX = 0.5f;
            }
            else if (ks[Keys.Left] == KeyState.Down) {
                this.directionX = -0.5f;
            }
            else {
                this.directionX = gps.ThumbSticks.Left.X;
            }

            if (ks[Keys.Up] == KeyState.Down) {
                this.directionY = 0.5f;
            }
            else if (ks[Keys.Down] == KeyState.Down) {
                this.directionY = -0.5f;
            }
            else {
                this.directionY = gps.ThumbSticks.Left.Y;
            }

            if (this.directionX != 0.0f || this.directionY != 0.0f) {
                this.doMove = true;
            }
        }
    }
}
