/*
 * Plays the base balloon sequence with no background step: both background hooks return at once,
 * and each constructor marks the background as ended and calls setFade(false).
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace MayonakaMayoiga{
    //風船が順番に歩いてくるだけのイベント
    public class EventSerialBalloonWalk : EventSerialBalloon{
        protected EventSerialBalloonWalk(){}

        public EventSerialBalloonWalk(GameStage_Room _room, List<Balloon> _balloons) : base(_room, true, _balloons) {
            isBackgroundEnd = true;
            setFade(false);
        }
        /// <summary>
        /// Same as the constructor above, but also passes per-balloon wait durations to the base.
        /// </summary>
        public EventSerialBalloonWalk(GameStage_Room _room, List<Balloon> _balloons, List<double> _msecBalloonWaitDurs) : base(_room, true, _balloons, _msecBalloonWaitDurs) {
            isBackgroundEnd = true;
            setFade(false);
        }

        protected override void _updateBackground(double msecProgressTime, InputState iState) {
            return;
        }

        protected override void _drawBackground(SpriteBatch spriteBatch){
            return;
        }
    }
}
