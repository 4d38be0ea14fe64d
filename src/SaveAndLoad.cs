/*
 * Shared slot menu for saving and loading. It shows one slot per description string, moves a
 * highlight with up and down, and ends with a message naming the chosen slot or a cancel. Subclass
 * hooks decide whether a slot may be picked, whether the pick is confirmed, what follows it, which
 * sound plays and when that sound has finished. A confirmed pick is shown for one second before
 * the fade-out. End waits for both the fade-out and the sound check.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SkinnedModel;

namespace MayonakaMayoiga
{
    public abstract class SaveAndLoad : GameProgress
    {
        /// <summary>
        /// Taken from the description array length; it bounds the cursor wrap and the text loop.
        /// </summary>
        int fileNumber;
        /// <summary>
        /// Index-aligned with fileDesTime: entry i describes slot i.
        /// </summary>
        protected string[] fileDesStr;
        protected TimeSpan[] fileDesTime;
        protected int selectedFileNumber;
        /// <summary>
        /// True only after a confirmed pick; it chooses the end message, and cancel clears it.
        /// </summary>
        bool isSelected;

        protected Texture2D backgroundTexture;
        protected List<Flower> flowers;

        protected Texture2D slotTexture;
        protected Texture2D selectedSlotTexture;

        protected Vector2[] slotPos;

        /// <summary>
        /// Once set, menu input stops; msecSelDispDur ms later the fade-out begins.
        /// </summary>
        double? msecSelDispBeginTime;
        double msecSelDispDur = 1000;

        /// <summary>
        /// After any menu action, input is ignored for this many ms from msecMenuWeightBegin, so a
        /// held direction repeats at most every 200 ms.
        /// </summary>
        static int msecMenuWeightDur = 200;
        protected double? msecMenuWeightBegin = null;

        protected SpriteFont font;

        protected static Color slotStrCol=new Color(100,100,100,255);
        protected static Color slotStrColSel = new Color(0, 0, 0, 255);

        protected abstract bool canSelect();
        protected abstract bool confirmSelect();
        protected abstract void setNewDes();

        protected abstract void soundSel();
        protected abstract bool checkSEEnd();

        protected SaveAndLoad(Game game) : base(game)
        {
            gameProgressName = "SaveAndLoad";
        }

        /// <summary>
        /// _Draw reads fileDesTime by the same index for every slot that is not empty, so it needs
        /// at least as many entries as fileDesStr.
        /// </summary>
        public SaveAndLoad(Game game, string[] _fileDesStr, TimeSpan[] _fileDesTime)
            : base(game)
        {
            gameProgressName = "SaveAndLoad";

            fileDesStr = _fileDesStr;
            fileDesTime = _fileDesTime;

            fileNumber = fileDesStr.Length;
            selectedFileNumber = 0;
            isSelected = false;
            flowers = new List<Flower>();
            slotPos = new Vector2[fileNumber];
            msecSelDispBeginTime = null;
        }



        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            backgroundTexture = Game.Content.Load<Texture2D>("saveAndLoad/background");
            Texture2D blossomTexture = Game.Content.Load<Texture2D>("saveAndLoad/blossom");
            // Eight blossom sprites share one texture; they are advanced in _Update and drawn over
            // the background.
            flowers.Add(new Flower(-30, 0, 3000, 23000, 18000, blossomTexture));
            flowers.Add(new Flower(55, 30, 2000, 26000, 3000, blossomTexture));
            flowers.Add(new Flower(100, 0, 500, 24000, 2000, blossomTexture));
            flowers.Add(new Flower(135, 90, 1000, 27000, 10000, blossomTexture));
            flowers.Add(new Flower(505, 60, 2000, 28000, 1000, blossomTexture));
            flowers.Add(new Flower(530, 45, 500, 23000, 0, blossomTexture));
            flowers.Add(new Flower(590, 60, 1500, 24000, 8000, blossomTexture));
            flowers.Add(new Flower(753, 0, 500, 21000, 1200, blossomTexture));
            

            selectedSlotTexture = Game.Content.Load<Texture2D>("saveAndLoad/slot_sel");
            slotPos[0] = new Vector2(90, 77);
            slotPos[1] = new Vector2(90, 247);
            slotPos[2] = new Vector2(90, 418);

            font = Game.Content.Load<SpriteFont>("saveAndLoad/saveAndLoadFont");


            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            base.UnloadContent();
        }

        protected override void _Update()
        {

            InputState input = new InputState(GamePad.GetState(PlayerIndex.One), Keyboard.GetState(PlayerIndex.One));

            flowers.ForEach(delegate(Flower E)
            {
                E.Update(msecProgressTime);
            });


            // Input is read only after the fade-in and before a pick or cancel has started the
            // display timer.
            if ((msecProgressTime >= msecFadeinDur) && (msecSelDispBeginTime == null))
            {
                if (!((msecMenuWeightBegin != null) && ((msecProgressTime - msecMenuWeightBegin) < msecMenuWeightDur)))
                {
                    bool doWeight = false;

                    if (input.doDown)
                    {
                        soundSE.PlayCue("move");
                        doWeight = true;
                        selectedFileNumber++;
                        // Example with three slots: down from index 2 gives 3, which wraps to 0.
                        if (selectedFileNumber >= fileNumber)
                        {
                            selectedFileNumber = 0;
                        }
                    }

                    if (input.doUp)
                    {
                        soundSE.PlayCue("move");
                        doWeight = true;
                        selectedFileNumber--;
                        // Up from index 0 gives -1, which wraps to the last slot.
                        if (selectedFileNumber < 0)
                        {
                            selectedFileNumber = fileNumber - 1;
                        }
                    }


                    if (input.doEnter)
                    {
                        // Enter is edge-triggered: canEnter is cleared after handling and set
                        // again only on a frame without Enter, so holding it acts once.
                        if (canEnter)
                        {
                            doWeight = true;
                            // A refused slot plays 'boo'. An accepted one plays the subclass
                            // sound, and the display timer and setNewDes follow only if
                            // confirmSelect also agrees.
                            if (canSelect())
                            {
                                soundSel();
                                if (confirmSelect())
                                {
                                    isSelected = true;
                                    msecSelDispBeginTime = msecProgressTime;
                                    setNewDes();
                                }
                            }
                            else
                            {
                                soundSE.PlayCue("boo");
                            }
                            canEnter = false;
                        }
                    }
                    else
                    {
                        canEnter = true;
                    }

                    if (input.doCancel)
                    {
                        // Cancel stamps both timers at once, which skips the one-second display
                        // and fades immediately with the cancel message.
                        if (canCancel)
                        {
                            doWeight = true;
                            isSelected = false;
                            msecSelDispBeginTime = msecProgressTime;
                            msecFadeoutBeginTime = msecProgressTime;
                        }
                        canCancel = false;
                    }



                    if (!input.doEnter) { canEnter = true; }
                    if (!input.doCancel) { canCancel = true; }


                    // Example: a Down press at 2000 ms blocks further input until 2200 ms.
                    if (doWeight)
                    {
                        msecMenuWeightBegin = msecProgressTime;
                    }

                }
            }


            if ((msecSelDispBeginTime != null) && (msecFadeoutBeginTime == null) && (msecProgressTime - msecSelDispBeginTime) >= msecSelDispDur)
            {
                msecFadeoutBeginTime = msecProgressTime;
            }

            // checkSEEnd lets a long cue hold the menu on screen past the fade-out.
            if ((msecFadeoutBeginTime != null) && ((msecProgressTime - msecFadeoutBeginTime) >= msecFadeoutDur) &&  checkSEEnd())
            {
                if (isSelected)
                {
                    End(gameProgressName + " Ended Selected " + selectedFileNumber.ToString());
                }
                else
                {
                    End(gameProgressName + " Ended Canseld");
                }
            }

        }




        protected override void _Draw()
        {
            spriteBatch.Draw(backgroundTexture,
                new Vector2(0, 0),
                Color.White
            );
            flowers.ForEach(delegate(Flower E)
            {
                E.Draw(spriteBatch);
            });

            // The slot frame covers the screen from the origin; the highlight is then drawn at the
            // selected slot.
            spriteBatch.Draw(slotTexture,
                new Vector2(0, 0),
                Color.White
            );

            spriteBatch.Draw(selectedSlotTexture,
                slotPos[selectedFileNumber],
                Color.White
            );

            Vector2 fileDesDispPos = new Vector2(0, 0);
            Color fileDesStrColDisp;
            for (int i = 0; i < fileNumber; i++)
            {
                if (i == selectedFileNumber)
                {
                    fileDesStrColDisp = slotStrColSel;
                }
                else
                {
                    fileDesStrColDisp = slotStrCol;
                }

                // Description text sits 150 px right and 35 px down from the slot position, and
                // the time sits 40 px below it.
                fileDesDispPos = slotPos[i] + new Vector2(150, 35);
                spriteBatch.DrawString(font,
                    fileDesStr[i],
                    fileDesDispPos,
                    fileDesStrColDisp
                );
                fileDesDispPos += new Vector2(0, 40);
                if (!fileDesStr[i].Equals(GameState.SaveTitleStrNodata))
                {

                    string fileDesTimeStr = "";
                    // Hours are totalled across days. Example: 1 day 3 h 5 min 9 s gives 27 and
                    // prints 27:05:09; 4 days 10 h 2 min gives 106 and prints 106:02:00.
                    if (fileDesTime[i].Days * 24 + fileDesTime[i].Hours < 100)
                    {
                        fileDesTimeStr = string.Format("{0:00}:{1:00}:{2:00}", fileDesTime[i].Days * 24 + fileDesTime[i].Hours, fileDesTime[i].Minutes, fileDesTime[i].Seconds);
                    }
                    else
                    {
                        fileDesTimeStr = string.Format("{0:000}:{1:00}:{2:00}", fileDesTime[i].Days * 24 + fileDesTime[i].Hours, fileDesTime[i].Minutes, fileDesTime[i].Seconds);

                    }

                    spriteBatch.DrawString(font,
                        fileDesTimeStr,
                        fileDesDispPos,
                        fileDesStrColDisp
                    );
                }
            }

        }
    }
}
