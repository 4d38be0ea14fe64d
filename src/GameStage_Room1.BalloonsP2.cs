/*
 * Builds, for each step of a room's scripted checks and item uses, the list of balloons to show;
 * each method covers one step and returns a fresh List<Balloon> with its balloons in the order
 * they were added. No method keeps state between calls. Anchors come from one of three sources:
 * the figure's current DisplayPositionTop, the screen top computed by currentFigure3D at a stored
 * position field plus a getPosDiff correction, or a fixed screen coordinate. Methods that touch
 * currentFigure3D need it to be non-null when called; one method also reads eventP2_stickNum.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace MayonakaMayoiga
{
    public partial class GameStage_Room1 : GameStage_Room
    {

        /// <summary>
        /// Anchors to the figure's present top, so the balloon follows wherever the figure stood
        /// when this step ran. Each call allocates a new list, so a caller may change the result
        /// without affecting later calls.
        /// </summary>
        protected List<Balloon> getBalloonInHimawariWallCheck_postUseP2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Adding (0, -10) lifts the anchor 10 pixels, since screen y grows downward: a top at
            // (400, 150) becomes (400, 140).
            Vector2 pos = currentFigure3D.DisplayPositionTop + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 13f, 3f, "ひまわりって、太陽の方を向くのは若いうちだけらしいですね", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInMomijiWallCheck_preUseP2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Uses the stored momiji-wall point instead of the figure's current position, so the
            // balloon lands in the same place however the figure reached the wall. getPosDiff
            // receives the plain screen position of that same field and its result is added to the
            // top point; both calls take the same field, so the correction matches the point being
            // drawn.
            Vector2 pos = currentFigure3D.getScreenPositionTop(checkEventInWalk_P2_momijiWallCheck_Pos) + getPosDiff(currentFigure3D.getScreenPosition(checkEventInWalk_P2_momijiWallCheck_Pos)) + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 9f, 2f, "何かがはまりそうな形ですね", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInMomijiWallCheck_postUseP2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Unlike the pre-use step above, this follows the figure's current top rather than the
            // stored wall point.
            Vector2 pos = currentFigure3D.DisplayPositionTop + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 9f, 2f, "・・・おまんじゅう食べたいなぁ", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInMatsuWallCheck_preUseP2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Same stored-point pattern as the momiji wall, using the matsu-wall field for both
            // the top point and the getPosDiff input.
            Vector2 pos = currentFigure3D.getScreenPositionTop(checkEventInWalk_P2_matsuWallCheck_Pos) + getPosDiff(currentFigure3D.getScreenPosition(checkEventInWalk_P2_matsuWallCheck_Pos)) + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 11f, 3f, "なんかこう・・・\n何かを差し込みたくなるような・・・", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInMatsuWallCheck_postUseP2()
        {
            List<Balloon> ballList = new List<Balloon>();
            Vector2 pos = currentFigure3D.DisplayPositionTop + new Vector2(0, -10f);

            // Each "\n" starts a new line of text, so this message spans three lines.
            ballList.Add(new BalloonCloud(pos, 10f, 3f, "松竹梅と言いますが、\n松は食べれないので\nつまらないです。", Game));

            return ballList;
        }

        //--------茶器
        protected List<Balloon> getBalloonInTeaCheck_preGet1P2()
        {
            // Both balloons below share this one anchor, so they sit at the same spot.
            List<Balloon> ballList = new List<Balloon>();
            Vector2 pos = currentFigure3D.DisplayPositionTop + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 12f, 1f, "何か気になりますね・・・", Game));
            // List order is insertion order: this balloon is index 1, after the one added just
            // before it.
            ballList.Add(new BalloonCloud(pos, 12f, 1f, "何かはいっているのかな？", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInTeaCheck_preGet2P2_1()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Anchored at the stored preGet2 point, so it does not depend on where the figure is
            // displayed now.
            Vector2 pos = currentFigure3D.getScreenPositionTop(checkEventInWalk_P2_teaCheck_preGet2_Pos) + getPosDiff(currentFigure3D.getScreenPosition(checkEventInWalk_P2_teaCheck_preGet2_Pos)) + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 9f, 2f, "こっそりあけちゃいましょう", Game));
            ballList.Add(new BalloonCloud(pos, 3f, 1f, "えいっ", Game));
            // BalloonBlank takes only Game, with no position or text; it is added last, after the
            // two cloud balloons.
            ballList.Add(new BalloonBlank(Game));

            return ballList;
        }

        /// <summary>
        /// Paired with the method above by its _1/_2 suffix; this one uses a fixed point instead of
        /// the figure.
        /// </summary>
        protected List<Balloon> getBalloonInTeaCheck_preGet2P2_2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // A fixed screen coordinate, independent of currentFigure3D, so this method reads no
            // figure state at all.
            Vector2 pos = new Vector2(530f, 550f);

            ballList.Add(new BalloonCloud(pos, 10f, 1f, "あ、抹茶がはいってる", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInTeaCheck_keyGetP2_1()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Three anchors are computed from three different stored fields, one per balloon, so
            // each balloon in the sequence can sit at its own spot.
            Vector2 pos = currentFigure3D.getScreenPositionTop(checkEventInWalk_P2_teaCheck_keyGet_Pos1) + getPosDiff(currentFigure3D.getScreenPosition(checkEventInWalk_P2_teaCheck_keyGet_Pos1)) + new Vector2(0, -10f);
            Vector2 pos_1y = currentFigure3D.getScreenPositionTop(checkEventInWalk_P2_teaCheck_keyGet_Pos2) + getPosDiff(currentFigure3D.getScreenPosition(checkEventInWalk_P2_teaCheck_keyGet_Pos2)) + new Vector2(0, -10f);
            // Each anchor pairs getScreenPositionTop and getScreenPosition on the same field;
            // mixing fields between the two calls would offset the balloon by another point's
            // correction.
            Vector2 pos_2y = currentFigure3D.getScreenPositionTop(checkEventInWalk_P2_teaCheck_keyGet_Pos3) + getPosDiff(currentFigure3D.getScreenPosition(checkEventInWalk_P2_teaCheck_keyGet_Pos3)) + new Vector2(0,-10f);

            ballList.Add(new BalloonCloud(pos, 10f, 2f, "こういうの、茶器っていうんですよね", Game));
            ballList.Add(new BalloonCloud(pos_1y, 8f, 2f, "ふふふ、もちろん知ってましたよ", Game));
            // The third balloon is a BalloonTalk, not a BalloonCloud, and uses the third anchor.
            ballList.Add(new BalloonTalk(pos_2y, 6f, 1f, "・・・あっ！", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInTeaCheck_keyGetP2_2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Fixed point (600, 100); all three balloons below share it.
            Vector2 pos = new Vector2(600f, 100f);

            ballList.Add(new BalloonCloud(pos, 8f, 2f, "あわわわわわわ。\nこぼしちゃった！", Game));
            ballList.Add(new BalloonCloud(pos, 7f, 1f, "ん・・・あれ？", Game));
            ballList.Add(new BalloonCloud(pos, 6f, 1f, "これは、鍵？", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInTeaCheck_keyGetP2_3()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Reuses keyGet_Pos1, the same anchor as the first balloon of the key-get _1 step.
            Vector2 pos = currentFigure3D.getScreenPositionTop(checkEventInWalk_P2_teaCheck_keyGet_Pos1) + getPosDiff(currentFigure3D.getScreenPosition(checkEventInWalk_P2_teaCheck_keyGet_Pos1)) + new Vector2(0, -10f);

            // A BalloonExp, a different Balloon type from the cloud and talk balloons used
            // elsewhere.
            ballList.Add(new BalloonExp(pos, 6f, 1f, "鍵を入手した", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInTeaCheck_postGetP2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Current-top anchor, the same pattern as the other post-step methods.
            Vector2 pos = currentFigure3D.DisplayPositionTop + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 10f, 1f, "もうこぼしませんよー", Game));

            return ballList;
        }

        //--------外の紙？
        protected List<Balloon> getBalloonInOutsideCheck_preGetP2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Both balloons share the current-top anchor computed here.
            Vector2 pos = currentFigure3D.DisplayPositionTop + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 9f, 2f, "・・・外に何か落ちてる、ような・・・", Game));
            ballList.Add(new BalloonCloud(pos, 9f, 1f, "でも手が届きません", Game));
            
            return ballList;
        }

        protected List<Balloon> getBalloonInOutsideCheck_postGetP2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Uses the figure's current top rather than a stored point.
            Vector2 pos = currentFigure3D.DisplayPositionTop + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 7f, 2f, "ここからは\n出られませんね", Game));

            return ballList;
        }

        //--------つぼ
        protected List<Balloon> getBalloonInTsuboCheck_preUseP2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Current-top anchor shared by both balloons.
            Vector2 pos = currentFigure3D.DisplayPositionTop + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 7f, 2f, "水がたっぷり\n入っていますね", Game));
            // Added second, so it follows the first balloon in the list.
            ballList.Add(new BalloonCloud(pos, 8f, 1f, "重くて持てません", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInTsuboMoveP2_1()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Computed from the figure's present top.
            Vector2 pos = currentFigure3D.DisplayPositionTop + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 11f, 1f, "これならなんとか・・・", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInTsuboMoveP2_2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Fixed point (500, 200), the same coordinate used by the second husuma-open step.
            Vector2 pos = new Vector2(500f, 200f);

            ballList.Add(new BalloonTalk(pos, 5f, 1f, "うんしょっ", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInTsuboCheck_postMoveP2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Current-top anchor, the same pattern as the other post-step methods.
            Vector2 pos = currentFigure3D.DisplayPositionTop + new Vector2(0,-10f);

            ballList.Add(new BalloonCloud(pos, 12f, 1f, "しかし、大きい壺ですねぇ", Game));

            return ballList;
        }

        //----箱
        protected List<Balloon> getBalloonInHakoCheck_preUseP2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Anchored at the stored hako point rather than at the figure's current position.
            Vector2 pos = currentFigure3D.getScreenPositionTop(checkEventInWalk_P2_hako_Pos) + getPosDiff(currentFigure3D.getScreenPosition(checkEventInWalk_P2_hako_Pos)) + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 7f, 2f, "この箱、鍵が\nかかってますね", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInHako_getHimawariP2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Anchored at the stored himawari-get point; all three balloons below derive from it.
            Vector2 pos = currentFigure3D.getScreenPositionTop(checkEventInWalk_P2_hako_himawariGet_Pos) + getPosDiff(currentFigure3D.getScreenPosition(checkEventInWalk_P2_hako_himawariGet_Pos)) + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 8f, 2f, "ひまわりの形をしていますね", Game));
            ballList.Add(new BalloonCloud(pos, 13f, 1f, "もしかして、あそこに・・・", Game));
            // The BalloonExp is shifted 20 pixels right of the shared anchor: from (300, 120) it
            // moves to (320, 120).
            ballList.Add(new BalloonExp(pos + new Vector2(20f, 0f), 9f, 1f, "ひまわりを入手した", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInHakoCheck_postGetP2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Both balloons use the figure's current top.
            Vector2 pos = currentFigure3D.DisplayPositionTop + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 14f, 2f, "箱から全てが出てきた後には、希望が入ってたり", Game));
            ballList.Add(new BalloonCloud(pos, 8f, 1f, "・・・しませんね", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInHusumaCheckP2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Stored husuma point; the talk balloon and the cloud balloon both use it.
            Vector2 pos = currentFigure3D.getScreenPositionTop(checkEventInWalk_P2_husumaCheck_Pos) + getPosDiff(currentFigure3D.getScreenPosition(checkEventInWalk_P2_husumaCheck_Pos)) + new Vector2(0, -10f);

            // Added first, so it is index 0, ahead of the cloud balloon.
            ballList.Add(new BalloonTalk(pos, 2f, 1f, "えい", Game));
            ballList.Add(new BalloonCloud(pos, 9f, 3f, "やっぱり、棒が邪魔\nしているせいで\nあきませんね", Game));

            return ballList;
        }

        //----------つっかえ棒
        protected List<Balloon> getBalloonInStickCheck_preGetP2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Anchored at the stored stick-check point, separate from the stick-get point used by
            // the next two methods.
            Vector2 pos = currentFigure3D.getScreenPositionTop(checkEventInWalk_P2_stickCheck_Pos) + getPosDiff(currentFigure3D.getScreenPosition(checkEventInWalk_P2_stickCheck_Pos)) + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 11f, 1f, "やっぱり外れないですね", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInStickGetP2_1()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Computes the same base point as the next method but without the sideways shift.
            Vector2 pos = currentFigure3D.getScreenPositionTop(checkEventInWalk_P2_stickGet_Pos) + getPosDiff(currentFigure3D.getScreenPosition(checkEventInWalk_P2_stickGet_Pos)) + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 9f, 2f, "まったく、忌々しい棒ですね・・・", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInStickGetP2_2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // The 20-pixel right shift is folded into the final vector, giving (20, -10): with a
            // top at (300, 150) and zero correction, the anchor is (320, 140), which matches pos +
            // (20, 0) in the other methods.
            Vector2 pos = currentFigure3D.getScreenPositionTop(checkEventInWalk_P2_stickGet_Pos) + getPosDiff(currentFigure3D.getScreenPosition(checkEventInWalk_P2_stickGet_Pos)) + new Vector2(20, -10f);

            ballList.Add(new BalloonExp(pos, 10f, 1f, "つっかえ棒を入手した", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInStickCheck_postGetP2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Current-top anchor for the counter message built below.
            Vector2 pos = currentFigure3D.DisplayPositionTop + new Vector2(0, -10f);
            // eventP2_stickNum is converted to text and joined into the string when this method
            // runs, so the balloon keeps the value read at that moment; if the counter changes
            // later, the built balloon still shows the old number. Call this only after the count
            // has been updated for the current step.
            string talk = "あと" + eventP2_stickNum + "本外れたら、\n扉が開きそうですね！";

            ballList.Add(new BalloonCloud(pos, 10f, 2f, talk, Game));

            return ballList;
        }

        //-----とこのま
        protected List<Balloon> getBalloonInTokonomaHutaOpenP2_1()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Fixed point (550, 500), shared with the next method.
            Vector2 pos = new Vector2(550f, 500f);

            ballList.Add(new BalloonTalk(pos, 3f, 1f, "えいっ", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInTokonomaHutaOpenP2_2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Same fixed coordinate as the previous step.
            Vector2 pos = new Vector2(550f, 500f);

            ballList.Add(new BalloonCloud(pos, 11f, 1f, "おや、縦穴がありますね", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInTokonomaHutaOpenP2_3()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Stored tokonomaHuta point; the momiji-get step below uses the same field, so both
            // steps share an anchor.
            Vector2 pos = currentFigure3D.getScreenPositionTop(checkEventInWalk_P2_tokonomaHuta_Pos) + getPosDiff(currentFigure3D.getScreenPosition(checkEventInWalk_P2_tokonomaHuta_Pos)) + new Vector2(0,-10f);

            ballList.Add(new BalloonCloud(pos, 11f, 1f, "底になにかあるのかな？", Game));
            ballList.Add(new BalloonCloud(pos, 10f, 1f, "・・・見えない・・・", Game));
            // The blank is appended after the two cloud balloons, ending the list.
            ballList.Add(new BalloonBlank(Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInTokonomaHutaCheck_preGetP2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Current-top anchor; only the cloud balloon below uses it, since BalloonBlank takes
            // no position.
            Vector2 pos = currentFigure3D.DisplayPositionTop + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 10f, 1f, "・・・見えない・・・", Game));
            // A BalloonBlank follows the cloud balloon, as it does in the previous method.
            ballList.Add(new BalloonBlank(Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInTokonomaHutaGetMomijiP2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Same stored point as tokonomaHuta _3, computed again here.
            Vector2 pos = currentFigure3D.getScreenPositionTop(checkEventInWalk_P2_tokonomaHuta_Pos) + getPosDiff(currentFigure3D.getScreenPosition(checkEventInWalk_P2_tokonomaHuta_Pos)) + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 9f, 1f, "何か浮いていますね", Game));
            // The BalloonExp sits 20 pixels right of the cloud balloon's anchor.
            ballList.Add(new BalloonExp(pos + new Vector2(20f, 0f), 7f, 1f, "紅葉を入手した", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInTokonomaHutaCheck_postGetP2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // The figure's current top, lifted 10 pixels.
            Vector2 pos = currentFigure3D.DisplayPositionTop + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 10f, 3f, "こんなところに水を\n注いだことは、秘密にしておきましょう", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInHusumaOpenP2_1()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Uses the stored openHusuma point; the _3 step computes the same anchor.
            Vector2 pos = currentFigure3D.getScreenPositionTop(checkEventInWalk_P2_openHusuma_Pos) + getPosDiff(currentFigure3D.getScreenPosition(checkEventInWalk_P2_openHusuma_Pos)) + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 10f, 1f, "とうとうこれで・・・", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInHusumaOpenP2_2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Fixed point (500, 200); both balloons below share it.
            Vector2 pos = new Vector2(500f, 200f);

            ballList.Add(new BalloonTalk(pos, 7f, 2f, "やった！\n開きました！！", Game));
            ballList.Add(new BalloonCloud(pos, 6f, 1f, "・・・・・・", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInHusumaOpenP2_3()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Same openHusuma field as _1, so the anchor is the same if the figure's screen
            // projection has not changed in between.
            Vector2 pos = currentFigure3D.getScreenPositionTop(checkEventInWalk_P2_openHusuma_Pos) + getPosDiff(currentFigure3D.getScreenPosition(checkEventInWalk_P2_openHusuma_Pos)) + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 6f, 1f, "・・・・・・", Game));
            ballList.Add(new BalloonCloud(pos, 10f, 2f, "また邪魔な棒が・・・\nもうやだ・・・", Game));
            ballList.Add(new BalloonTalk(pos, 8f, 1f, "ふ、ふふふ・・・", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInHusumaOpenP2_4()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Fixed point (300, 200), further left than the other fixed husuma point.
            Vector2 pos = new Vector2(300f, 200f);

            ballList.Add(new BalloonTalk(pos, 11f, 1f, "やってられるかぁー！！", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInHusumaOpenP2_5()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Uses its own field, break_Pos, separate from openHusuma_Pos.
            Vector2 pos = currentFigure3D.getScreenPositionTop(checkEventInWalk_P2_openHusuma_break_Pos) + getPosDiff(currentFigure3D.getScreenPosition(checkEventInWalk_P2_openHusuma_break_Pos)) + new Vector2(0, -10f);

            ballList.Add(new BalloonTalk(pos, 6f, 1f, "・・・おろ？", Game));
            ballList.Add(new BalloonCloud(pos, 10f, 2f, "・・・うん。\n結果オーライですね！", Game));
            ballList.Add(new BalloonCloud(pos, 8f, 2f, "さぁ、この部屋をでましょう！", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInSakuraWallUseP2_1()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Item-use anchors come from checkEventInItem fields rather than the checkEventInWalk
            // fields used by the check steps.
            Vector2 pos = currentFigure3D.getScreenPositionTop(checkEventInItem_P2_sakuraWallUse_Pos) + getPosDiff(currentFigure3D.getScreenPosition(checkEventInItem_P2_sakuraWallUse_Pos)) + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 9f, 2f, "これ、ここに丁度\nはまりそうですね？", Game));
            // The blank closes the list after the cloud balloon.
            ballList.Add(new BalloonBlank(Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInSakuraWallUseP2_3()
        {
            List<Balloon> ballList = new List<Balloon>();
            // The sakura, himawari, momiji and matsu _3 methods all build the same single
            // BalloonExp at (500, 550) with the same text; each is a separate copy, so editing one
            // leaves the others unchanged.
            Vector2 pos = new Vector2(500f, 550f);

            ballList.Add(new BalloonExp(pos, 7f, 1f, "鉄格子が外れた",Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInHimawariWallUseP2_1()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Stored himawari-use point from the item-use fields.
            Vector2 pos = currentFigure3D.getScreenPositionTop(checkEventInItem_P2_himawariWallUse_Pos) + getPosDiff(currentFigure3D.getScreenPosition(checkEventInItem_P2_himawariWallUse_Pos)) + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 10f, 2f, "ぽちっとな、ならぬ、かぱっとな！", Game));
            ballList.Add(new BalloonBlank(Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInHimawariWallUseP2_3()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Fixed point identical to the sakura _3 step.
            Vector2 pos = new Vector2(500f, 550f);

            ballList.Add(new BalloonExp(pos, 7f, 1f, "鉄格子が外れた", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInMomijiWallUseP2_1()
        {
            List<Balloon> ballList = new List<Balloon>();
            // The _1 and _2 momiji steps compute this same anchor from the same field.
            Vector2 pos = currentFigure3D.getScreenPositionTop(checkEventInItem_P2_momijiWallUse_Pos) + getPosDiff(currentFigure3D.getScreenPosition(checkEventInItem_P2_momijiWallUse_Pos)) + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 12f, 1f, "穴と同じ形をしていますね", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInMomijiWallUseP2_2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Same anchor as _1; only the balloons differ.
            Vector2 pos = currentFigure3D.getScreenPositionTop(checkEventInItem_P2_momijiWallUse_Pos) + getPosDiff(currentFigure3D.getScreenPosition(checkEventInItem_P2_momijiWallUse_Pos)) + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 8f, 1f, "はめてみましょう", Game));
            // A blank follows the cloud balloon, as in the other wall-use _1 steps.
            ballList.Add(new BalloonBlank(Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInMomijiWallUseP2_3()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Fixed point shared by all the wall-use _3 steps.
            Vector2 pos = new Vector2(500f, 550f);

            ballList.Add(new BalloonExp(pos, 7f, 1f, "鉄格子が外れた", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInMatsuWallUseP2_1()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Stored matsu-use point from the item-use fields.
            Vector2 pos = currentFigure3D.getScreenPositionTop(checkEventInItem_P2_matsuWallUse_Pos) + getPosDiff(currentFigure3D.getScreenPosition(checkEventInItem_P2_matsuWallUse_Pos)) + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 11f, 1f, "きっとこれをこうすれば",Game));
            ballList.Add(new BalloonBlank(Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInMatsuWallUseP2_2()
        {
            // Built with a collection initializer holding only a BalloonBlank; no anchor is
            // computed, so this method does not read currentFigure3D.
            return new List<Balloon>() {
                new BalloonBlank(Game)
            };
        }

        protected List<Balloon> getBalloonInMatsuWallUseP2_3()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Same fixed point and text as the other wall-use _3 steps.
            Vector2 pos = new Vector2(500f, 550f);

            ballList.Add(new BalloonExp(pos, 7f, 1f, "鉄格子が外れた", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInTsubo_useMizusashiP2_1()
        {
            List<Balloon> ballList = new List<Balloon>();
            // The text matches the tsubo pre-use check, but this balloon is anchored at the stored
            // mizusashi point instead of the figure's current top.
            Vector2 pos = currentFigure3D.getScreenPositionTop(checkEventInItem_P2_tsubo_useMizusashi_Pos) + getPosDiff(currentFigure3D.getScreenPosition(checkEventInItem_P2_tsubo_useMizusashi_Pos)) + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 7f, 2f, "水がたっぷり\n入っていますね", Game));

            return ballList;
        }

        protected List<Balloon> getBalloonInTsubo_useMizusashiP2_2()
        {
            List<Balloon> ballList = new List<Balloon>();
            // Same anchor as the _1 step, computed again here.
            Vector2 pos = currentFigure3D.getScreenPositionTop(checkEventInItem_P2_tsubo_useMizusashi_Pos) + getPosDiff(currentFigure3D.getScreenPosition(checkEventInItem_P2_tsubo_useMizusashi_Pos)) + new Vector2(0, -10f);

            ballList.Add(new BalloonCloud(pos, 8f, 2f, "ちょっと水差しに\n補給しましょう", Game));
            // Shifted 20 pixels right of the cloud balloon, as with the other item-get BalloonExp
            // entries.
            ballList.Add(new BalloonExp(pos + new Vector2(20f, 0f), 6f, 1f, "水を入手した", Game));

            return ballList;
        }
    }
}
