/*
 * Animates one falling, spinning petal. Update derives its height and angle from the time since
 * its start, and after a full fall waits msecPauseDur before falling again from above the screen.
 * Draw spins it about its centre.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
//花びらのクラス
namespace MayonakaMayoiga {
    public class Flower {
        public Texture2D texture;           //描画用テクスチャ
        protected Vector2 position;          //描画位置
        private int msecPauseDur;       //停止時間
        private double msecBeginTime;   //開始時間
        private float rotation;         //現在の回転
        private float initRotation;       //初期回転
        private static int msecRotDur = 2500;    //回転にかかる時間
        private int msecDownDur = 23000; //落下しきるまでにかかる時間


        /// <summary>
        /// 初期化メソッド
        /// </summary>
        /// <param name="xPos">花びらのX座標</param>
        /// <param name="_initRotation">花びらの最初の回転</param>
        /// <param name="_msecPauseDur">花びらの次の表示までの待ち時間</param>
        /// <param name="_msecDownDur">花びらの移動する時間</param>
        /// <param name="_msecBeginTime">花びらの表示開始時間</param>
        /// <param name="_texture">花びらに使うテクスチャ</param>
        public Flower(int xPos, float _initRotation, int _msecPauseDur, int _msecDownDur, double _msecBeginTime, Texture2D _texture) {
            //以下変数に変数を代入
            position = new Vector2(xPos, -_texture.Height * 2);
            this.initRotation = _initRotation;
            rotation = this.initRotation;
            this.msecPauseDur = _msecPauseDur;
            this.msecDownDur = _msecDownDur;
            this.msecBeginTime = _msecBeginTime;
            texture = _texture;
        }

        /// <summary>
        /// 更新メソッド
        /// </summary>
        /// <param name="msecProgressTime">ゲームプロセス内の時間</param>
        public void Update (double msecProgressTime) {
            // After a fall, the next start is pushed msecPauseDur ahead. Until then the elapsed
            // time is negative, neither branch runs, and the petal keeps its last position below
            // the screen.
            if (msecProgressTime - msecBeginTime > msecDownDur) {//花びらの動きが終わったとき
                msecBeginTime = msecProgressTime + msecPauseDur;//次の表示までの待ち時間を設定
            }
            else if (msecProgressTime - msecBeginTime >= 0) {//花びらの動きが終わっていない
                //位置情報を設定
                double msecTemp = msecProgressTime - msecBeginTime;

                double per = msecTemp % msecDownDur / msecDownDur;
                double rotPer = msecTemp % msecRotDur / msecRotDur;

                // Height runs from -2h to 600 + h over msecDownDur. Example: texture height 20 and
                // 11500 ms of a 23000 ms fall give 660 × 0.5 - 40 = 290.
                position.Y = (float)((600 + texture.Height * 3) * per - texture.Height * 2);
                // The angle gains a full 360° turn every 2500 ms; 1250 ms in adds 180° to the
                // start angle.
                rotation = (float)((initRotation + 360 * rotPer) % 360);//回転情報を設定
            }
        }

        /// <summary>
        /// 描画メソッド
        /// </summary>
        /// <param name="spriteBatch">使うspritebatch</param>
        public void Draw (SpriteBatch spriteBatch) {
            //回転付きで位置情報にテクスチャを描画
            spriteBatch.Draw(texture, position + new Vector2(texture.Width / 2, texture.Height / 2), null, Color.White, MathHelper.ToRadians(rotation), new Vector2(texture.Width / 2, texture.Height / 2), 1.0f, SpriteEffects.None, 0f);
        }
    }
}
