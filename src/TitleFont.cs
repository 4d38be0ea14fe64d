/*
 * Holds one title glyph. Update fades its alpha from 0 to 255 over 3500 ms, starting msecBeginTime
 * ms into the clock, or jumps to full alpha when the intro is skipped. After the fade it can run a
 * spin and wobble once beginRotation has given a start time. Draw renders the glyph rotated about
 * its centre.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using SkinnedModel;

namespace MayonakaMayoiga
{
    public class TitleFont {
        //メンバ変数
        //表示する画像
        public Texture2D texture; //formula 'texureへの参照を取得
        //フェイドイン処理が終了したかどうかを保持
        protected bool isEndFadein;
        //タイトルフォントの表示位置　画像の中心
        protected Vector2 position;
        //SpriteBatchに渡す色情報
        protected Color color;
        //回転量、SpriteBatchに渡す
        protected float rotation;
        //回転開始時間
        protected double? msecRotationBeginTime;
        //表示を開始する時間
        protected double msecBeginTime;

        //インスタンスを作るとき、そのインスタンスのための部分を初期化

        //コンストラクタ
        public TitleFont(Vector2 _position, double _msecBeginTime, Texture2D _texture) {
            //コンストラクタの引数として与えれた値を、インスタンスが持つメンバ変数に代入しているだけ
            isEndFadein = false;
            position = _position;
            // Alpha starts at 0, so nothing shows before the glyph's start time.
            color = new Color(255, 255, 255, 0);
            rotation = 0;
            msecRotationBeginTime = null;
            msecBeginTime = _msecBeginTime;
            texture = _texture;
        }
        /// <summary>
        /// Start reads this every frame and opens the menu only when all glyphs report true; once
        /// set, the flag is never cleared.
        /// </summary>
        public bool IsEndFadein {
            get {
                return isEndFadein;
            }
            //get {}
            //set {}を使うとプロパティというメンバになる
            //gerはC#で値の読み出し時の処理を指定する
            //setは値が書き込まれる時の処理（valueが書き込まれる値）
            //getやsetを使う場合、後ろにフィールドを用意する（変数）

            //getの中にアクションを書く
            //入力された値による条件分岐
            //入力された値による計算を行って値を返す
        }
        /// <summary>
        /// Update compares this time with the time elapsed since msecBeginTime, so it must be given
        /// on that shifted clock rather than the raw progress clock.
        /// </summary>
        public void beginRotation(double _msecRotationBeginTime) {
            rotation = 0;
            msecRotationBeginTime = _msecRotationBeginTime;
        }
        // static の意味：いつコードがあればいいか（時間的な変化状態）
        private static int msecFadeinDur = 3500;
        /// <summary>
        /// The spin phase lasts 500 × 3 = 1500 ms and the wobble 5 × 100 = 500 ms, 2000 ms in
        /// total.
        /// </summary>
        protected static double msecRotationDur = 500;
        protected static int rotarionNum = 3;
        protected static double msecRotationWaveDur = 100;
        protected static int rotationWaveNum = 5;
        protected static float rotationWaveWidth = 1;

        //プログラムの本体 C#では中括弧で囲まれた部分を、処理ブロック(windows formsは変わる)
        public void Update(double msecProgressTime, bool animeCanceled) {
            // Time since this glyph's own start, negative before it. For example, 1750 ms in gives
            // alpha 255 × 0.5 = 127; past 3500 ms, or on a skip, alpha is full.
            double msecPassedTime = msecProgressTime - msecBeginTime;
            //タイトルフォントが表示していられる時間は限られている
            //BeginTimeを過ぎていないなら以下の処理は無視
            if(msecPassedTime > msecFadeinDur || animeCanceled == true)
            {
                //二重if文
                //フェイドイン処理が終わったら
                //色データを有効にする
                color.A = 255;
                isEndFadein = true;
            }
            else if (msecPassedTime > 0)
            {
                //フェードイン処理
                //255段階でA値を変化
                color.A = (byte)(255 * msecPassedTime / msecFadeinDur);
            }
            else
            {
                //まだ表示してはいけない
                color.A = 0;
            }

            // The effect runs only after the fade has ended and beginRotation has been called.
            if((msecPassedTime > msecFadeinDur || animeCanceled == true) && msecRotationBeginTime != null)
            {
                //null許容型　null非許容型 intはnull非許容型
                //null許容型 int?
                //つまり、今のmsecRotaitonBeginTimeはnull許容型なので、入っているデータをを取り出したい時はmsecRotationBeginTime.Value
                //現在の時刻　回転開始可能時間　1回分の回転完了時間＊何回転するかで得た時間の和　を比較して回転完了
                if(msecPassedTime - msecRotationBeginTime.Value > msecRotationDur * rotarionNum + msecRotationWaveDur * rotationWaveNum)
                {
                    // After 2000 ms the start time is cleared, which ends the effect; rotation
                    // keeps its last value.
                    msecRotationBeginTime = null;
                }
                else if(msecPassedTime - msecRotationBeginTime.Value > msecRotationDur * rotarionNum)
                {
                    // Position within the current 100 ms wobble cycle.
                    double waveBeginTime = (msecPassedTime - msecRotationBeginTime.Value - msecRotationDur * rotarionNum) % msecRotationWaveDur;

                    // A triangle wave in quarters of 25 ms, going 0 → 1 → 0 → -1 → 0 degrees. For
                    // example, 60 ms lies in the third quarter and gives -(60 - 50) / 25 = -0.4.
                    if(waveBeginTime < msecRotationWaveDur/4)
                    {
                        rotation = (float)(rotationWaveWidth * waveBeginTime / (msecRotationWaveDur / 4));
                    }
                    else if(waveBeginTime < msecRotationWaveDur * 2 / 4)
                    {
                        rotation = (float)(rotationWaveWidth - rotationWaveWidth * (waveBeginTime - msecRotationWaveDur / 4) / (msecRotationWaveDur / 4));
                    }
                    else if(waveBeginTime < msecRotationWaveDur * 3 / 4)
                    {
                        rotation = (float)(-rotationWaveWidth * (waveBeginTime - msecRotationWaveDur * 2 / 4) / (msecRotationWaveDur / 4));
                    }
                    else
                    {
                        rotation = (float)(-rotationWaveWidth + rotationWaveWidth * (waveBeginTime - msecRotationWaveDur * 3 / 4) / (msecRotationWaveDur / 4));
                    }
                }
                else
                {
                    rotation = (float)(360 * (msecPassedTime - msecRotationBeginTime.Value) / ((msecPassedTime - msecRotationBeginTime.Value) % msecRotationDur));
                }
            }
        }
        //定義された範囲はクラス内に制限
        //処理ブロック　return型名　関数名（引数）

        public void Draw(SpriteBatch spriteBatch) {
            //position=文字列表示位置は画像の中心
            //spriteBatch.Drawで描く画像の左上位置からテクスチャの中心までの距離をvectorで表現したものを願う
            //位置に加えてテクスチャの中心位置を+で足し合わせて指定する
            spriteBatch.Draw(texture, position + new Vector2(texture.Width / 2, texture.Height / 2), null, color, MathHelper.ToRadians(rotation), new Vector2(texture.Width / 2, texture.Height / 2), 1, SpriteEffects.None, 0);
        }
    }
}
