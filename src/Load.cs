/*
 * Specializes the shared slot menu for loading. Slots whose description is the no-data title
 * cannot be picked, and picking one plays a door cue and sometimes a laugh. The menu ends only
 * after both cues have stopped.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SkinnedModel;

namespace MayonakaMayoiga
{
    public class Load : SaveAndLoad
    {
        Cue doorCue;
        Cue laughCue;

        protected Load(Game game) : base(game) { gameProgressName = "Load"; }
        public Load(Game game, string[] fileDesStr, TimeSpan[] fileDesTime) : base(game, fileDesStr, fileDesTime) { gameProgressName = "Load"; }

        public override void Initialize()
        {
            base.Initialize();
            doorCue = soundSE.GetCue("door");
            laughCue = soundSE.GetCue("laugh");
        }

        protected override void LoadContent()
        {
            slotTexture = Game.Content.Load<Texture2D>("saveAndLoad/slot_load");

            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            base.UnloadContent();
        }

        protected override bool canSelect()
        {
            // A slot marked with the no-data title is refused, so the base plays its 'boo' cue
            // instead of the selection sound.
            if (fileDesStr[selectedFileNumber].Equals(GameState.SaveTitleStrNodata))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        protected override bool confirmSelect()
        {
            return true;
        }

        protected override void setNewDes()
        {
        }

        protected override void soundSel()
        {
            doorCue.Play();

            Random random = new Random();
            // Next(10) yields 0 to 9, so the laugh joins the door on about one pick in ten.
            int r = random.Next(10);
            if (r == 0)
            {
                laughCue.Play();
            }


        }

        protected override bool checkSEEnd()
        {
            // The base holds the end of the menu until this is true, even after the fade-out time
            // has passed.
            return !doorCue.IsPlaying && !laughCue.IsPlaying;
        }


    }


}
