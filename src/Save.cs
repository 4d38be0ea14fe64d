/*
 * Sets up the shared save/load screen for saving: it loads the save slot image, lets any slot be
 * chosen and confirmed at once, and plays the select cue.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace MayonakaMayoiga
{
    public class Save : SaveAndLoad {
        protected Save(Game game) : base(game) {
            gameProgressName = "Save";
        }
        //インスタンスか後の初期化
        public Save(Game game, string[] fileDesStr, TimeSpan[] fileDesTime) : base(game, fileDesStr, fileDesTime) {
            gameProgressName = "Save";
        }
        public override void Initialize() {
            base.Initialize();
        }
        protected override void LoadContent() {
            // The slot texture is assigned before base.LoadContent runs.
            slotTexture = Game.Content.Load<Texture2D>("saveAndLoad/slot_save");
            base.LoadContent();
        }
        protected override void UnloadContent() {
            base.UnloadContent();
        }

        //セーブスロットを選択できるかどうか
        protected override bool canSelect() {
            return true;
        }
        //Enterでスロットを選択できるかの判定
        protected override bool confirmSelect() {
            return true;
        }
        //GameState の FileDes を新しくしている
        protected override void setNewDes() {
            fileDesStr[selectedFileNumber] = gameState.CurrentStageName;
            // Days are folded into hours, so the slot stores TotalTime cut to whole seconds. For
            // example, 1 day 3:05:42.8 becomes 27:05:42, the same span minus 0.8 s.
            fileDesTime[selectedFileNumber] = new TimeSpan(gameState.TotalTime.Days * 24 + gameState.TotalTime.Hours, gameState.TotalTime.Minutes, gameState.TotalTime.Seconds);
        }
        //SE再生
        protected override void soundSel() {
            soundSE.PlayCue("sel");
        }

        //セーブSE再生終了判定
        protected override bool checkSEEnd() {
            // Returning true means saving does not wait for the select cue to finish.
            return true; //すぐにセーブが行われる
        }
    }
}
