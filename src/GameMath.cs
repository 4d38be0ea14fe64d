/*
 * Returns a sine wave that repeats every msecDur ms from the elapsed time truncated to whole
 * milliseconds; for example, 1000 and 250.7 give sin(π/2) = 1.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using SkinnedModel;

namespace MayonakaMayoiga
{
    //ゲーム上で各処理が共有しているもの
    public class GameMath { //フィールドがないクラス「static」
        public static double Oscillator(int msecDur, double msecElapsed) {
            return Math.Sin(Math.PI * 2 * (((int)msecElapsed) % msecDur) / msecDur);
        }
    }
}
