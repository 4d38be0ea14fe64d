/*
 * Runs an item menu for a room stage: parallel per-item lists (name, texture path, texture, screen
 * slot, wrapped explanation, held flag) share one index, and entry 0 is the diary item the
 * constructor adds. The owner calls begin to start a fade-in, then each frame setInput, Update and
 * Draw. setInput moves a cursor over a column grid and raises IsSelected on Enter, Update drives
 * the alpha A and a random blossom flicker, and Draw renders everything with A. end starts a
 * fade-out that ends with IsEnd true, and save/load write or read the items after entry 0 as
 * marker-delimited text lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace MayonakaMayoiga
{
    public class RoomMenu
    {
        /// <summary>
        /// Frame colour for the item under the cursor; Draw keeps its RGB and substitutes the
        /// current alpha.
        /// </summary>
        protected static Color selItemCol = new Color(161, 235, 54);
        /// <summary>
        /// Alpha for items marked not held; Draw scales it by A, so at full fade-in such items draw
        /// at 100 of 255.
        /// </summary>
        protected static byte notHaveItemA = 100;
        protected static Vector2 selectedItemPos = new Vector2(92, 170);
        /// <summary>
        /// Only X and Y (origin of the explanation text) and Width (the wrap width used by
        /// setExplanationNewline) are read; Height is not used here.
        /// </summary>
        protected static Rectangle selectedItemExpRect = new Rectangle(70, 460, 295, 50);
        public static string ITEM_SAVE = "はももるの日記帳";
        protected static Rectangle itemRect = new Rectangle(0, 0, 98, 98);
        /// <summary>
        /// Step between slots: each new item goes 127 px down, and a new column starts 130 px to
        /// the left at itemStartYPos.
        /// </summary>
        protected static Vector2 itemPosDiff = new Vector2(-130, 127);
        protected static float itemMaxYPos = 500;
        protected static float itemStartYPos = 88;
        protected static float itemStartXPos = 650;
        protected static Vector2 savePos = new Vector2(390, 472);
        /// <summary>
        /// Items per column, used by the cursor arithmetic in setInput: (500 - 88 + 98) / 127 = 510
        /// / 127, truncated to 4.
        /// </summary>
        protected static int itemRowNum = (int)((itemMaxYPos - itemStartYPos + itemRect.Height) / itemPosDiff.Y);
        protected static Color expCol = new Color(0, 0, 0, 255);
        protected static Color expColNotHave = new Color(100, 100, 100, 255);

        protected GameStage_Room room;

        protected Texture2D background;
        protected Texture2D itemBackground;
        protected Texture2D blossom;

        protected SpriteFont expFont;
        protected SpriteFont nameFont;

        /// <summary>
        /// Index into all the parallel lists; begin does not reset it, so the cursor stays where it
        /// was when the menu reopens.
        /// </summary>
        protected int selectedItem;
        protected bool isSelected;

        /// <summary>
        /// These six lists are indexed together by Draw, setInput and save, so every add, change
        /// and load must keep their counts equal.
        /// </summary>
        protected List<String> itemNames;
        protected List<String> itemTexturePaths;
        protected List<Texture2D> itemTextures;
        protected List<Vector2> itemPoss;
        protected List<String> itemExps;
        protected List<bool> isItemHave;

        public String SelectedItem { get { return itemNames[selectedItem]; } }
        public bool IsSelected { get { return isSelected; } }

        /// <summary>
        /// Current menu alpha, 0 to 255, set by Update; Draw also shows names and explanations only
        /// when it is exactly 255.
        /// </summary>
        protected byte A = 0;

        /// <summary>
        /// Null while no blossom flicker is running; otherwise the time the flicker started, with
        /// msecBlossomUpdateTime marking the last alpha change.
        /// </summary>
        protected double? msecBlossomBeginTime = null;
        protected double? msecBlossomUpdateTime = null;
        protected static double msecBlossomUpdateDur = 20;
        protected static double msecBlossomDur = 600;
        protected byte blossomA = 0;
        protected static int maxBlossomA = 30;
        protected Vector2 blossomPos = new Vector2(70, 150);
        protected Random blossomRand = new Random();

        protected bool isEnd = false;
        public bool IsEnd { get { return isEnd; } }

        /// <summary>
        /// Null until begin is first called, and setInput ignores all input while it is null.
        /// </summary>
        protected double? msecFadeinBeginTime = null;
        protected static double msecFadeinDur = 600;  // mSec
        protected double? msecFadeoutBeginTime = null;
        protected static double msecFadeoutDur = 600; // mSec
        public bool IsEnding { get { return msecFadeoutBeginTime.HasValue; } }

        protected RoomMenu() { }

        public RoomMenu(GameStage_Room _room)
        {
            room = _room;

            selectedItem = 0;
            isSelected = false;
            itemNames = new List<string>();
            itemTexturePaths = new List<string>();
            itemTextures = new List<Texture2D>();
            itemPoss = new List<Vector2>();
            itemExps = new List<string>();
            isItemHave = new List<bool>();

            // The fonts must be loaded before the first setExplanationNewline call below, because
            // wrapping measures text with expFont.
            expFont = room.Game.Content.Load<SpriteFont>(@"room/menu/expFont");
            nameFont = room.Game.Content.Load<SpriteFont>(@"room/menu/nameFont");

            // Entry 0 is always placed at savePos instead of the grid, and save skips it because
            // this constructor recreates it.
            itemNames.Add(ITEM_SAVE);
            itemTexturePaths.Add(@"room/menu/save");
            itemTextures.Add(room.Game.Content.Load<Texture2D>(@"room/menu/save"));
            itemPoss.Add(savePos);
            itemExps.Add(setExplanationNewline("はももるがとても大切にしている日記帳。日常の些細な出来事を書き込んでいる。毎食の献立まで記録しており、ときどき思い出しエアごはんをする。\n(セーブします)"));
            isItemHave.Add(true);

            background = room.Game.Content.Load<Texture2D>(@"room/menu/background");
            itemBackground = room.Game.Content.Load<Texture2D>(@"room/menu/itemBackground");
            blossom = room.Game.Content.Load<Texture2D>(@"room/menu/blossom");
        }

        /// <summary>
        /// Restarts the fade-in from this time, clears any fade-out and the selection flag, and
        /// sets A to 0, so the menu can be reopened after it has ended.
        /// </summary>
        public void begin(double msecProgressTime)
        {
            msecFadeinBeginTime = msecProgressTime;
            msecFadeoutBeginTime = null;
            isSelected = false;
            isEnd = false;
            A = 0;
        }

        /// <summary>
        /// Starting the fade-out makes IsEnding true, which blocks setInput at once; Update sets
        /// IsEnd once msecFadeoutDur has passed.
        /// </summary>
        public void end(double msecProgressTime) { msecFadeoutBeginTime = msecProgressTime; }

        /// <summary>
        /// Greedy wrap to the width of selectedItemExpRect, measured with expFont: characters join
        /// the current line while it still fits, and an explicit '\n' forces a break.
        /// </summary>
        protected String setExplanationNewline(String exp)
        {
            String s = "";
            String t = "";

            for (int i = 0; i < exp.Length; i++)
            {
                if (exp[i] == '\n')
                {
                    s += t + '\n';
                    t = "";
                }
                else if (expFont.MeasureString(t + exp[i]).X <= selectedItemExpRect.Width)
                {
                    t += exp[i];
                }
                else
                {
                    // A '。' or '、' that does not fit is still appended to the line, so a line
                    // never starts with one, even if it overruns the width slightly.
                    if (exp[i] == '。' || exp[i] == '、')
                    {
                        t += exp[i];
                    }
                    else
                    {
                        s += t + '\n';
                        t = "" + exp[i];
                    }
                }
            }
            // The result always ends with '\n', so empty input gives "\n"; save strips this last
            // character and load appends it back.
            s += t + '\n';

            return s;
        }

        /// <summary>
        /// Appends the item as held and picks its slot from the previous item's slot; the position
        /// rule assumes entry 0 already exists.
        /// </summary>
        public void addItem(String name, String texturePath, String exp)
        {
            itemNames.Add(name);
            itemTexturePaths.Add(texturePath);
            itemTextures.Add(room.Game.Content.Load<Texture2D>(texturePath));
            itemExps.Add(setExplanationNewline(exp));
            isItemHave.Add(true);

            // With only entry 0 present the first grid slot is (650, 88); later items follow the
            // last slot, so items restored by load continue the same grid.
            if (itemPoss.Count() > 1)
            {
                Vector2 p = itemPoss[itemPoss.Count() - 1];
                // Example: from y 469, 469 + 127 = 596 exceeds 500, so the item starts a new
                // column 130 px to the left at y 88; column slots are y 88, 215, 342 and 469.
                if (p.Y + itemPosDiff.Y > itemMaxYPos)
                {
                    itemPoss.Add(new Vector2(p.X + itemPosDiff.X, itemStartYPos));
                }
                else
                {
                    itemPoss.Add(new Vector2(p.X, p.Y + itemPosDiff.Y));
                }
            }
            else
            {
                itemPoss.Add(new Vector2(itemStartXPos, itemStartYPos));
            }
        }

        /// <summary>
        /// Marks the item not held instead of deleting it, so indices stay stable; it is then drawn
        /// faded and Enter cannot select it. Only the first item with that name is affected, and
        /// false means the name was not found.
        /// </summary>
        public bool removeItem(String name)
        {
            int i = itemNames.IndexOf(name);
            if (i != -1)
            {
                isItemHave[i] = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Wraps the new text with the same routine used when the item was added, so stored
        /// explanations are always pre-wrapped.
        /// </summary>
        public bool changeItemExp(String name, String newExp)
        {
            int i = itemNames.IndexOf(name);
            if (i != -1)
            {
                itemExps[i] = setExplanationNewline(newExp);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Later lookups by name, including SelectedItem, must use the new name.
        /// </summary>
        public bool changeItemName(String name, String newName)
        {
            int i = itemNames.IndexOf(name);
            if (i != -1)
            {
                itemNames[i] = newName;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Keeps the path and the loaded texture in step, because save writes the path and Draw
        /// uses the texture.
        /// </summary>
        public bool changeItemTexture(String name, String newTexPath)
        {
            int i = itemNames.IndexOf(name);
            if (i != -1)
            {
                itemTexturePaths[i] = newTexPath;
                itemTextures[i] = room.Game.Content.Load<Texture2D>(newTexPath);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Combines the separate change methods in one lookup; the new explanation is wrapped like
        /// the others.
        /// </summary>
        public bool changeItem(String name, String newName, String newTexPath, String newExp)
        {
            int i = itemNames.IndexOf(name);
            if (i != -1)
            {
                itemNames[i] = newName;
                itemTexturePaths[i] = newTexPath;
                itemTextures[i] = room.Game.Content.Load<Texture2D>(newTexPath);
                itemExps[i] = setExplanationNewline(newExp);
                return true;
            }
            return false;
        }

        public void setInput(InputState iState, double msecProgressTime)
        {
            // No input is handled until the fade-in has fully passed, nor while fading out or
            // after the end.
            if (msecFadeinBeginTime == null || !((msecProgressTime - msecFadeinBeginTime) > msecFadeinDur) || IsEnding || isEnd)
            {
                return;
            }

            // Enter sets the flag only for a held item; the caller reads IsSelected and clears it
            // with unlockSelect.
            if (iState.doEnter && room.CanEnter && isItemHave[selectedItem])
            {
                isSelected = true;
            }
            else if (iState.doDown && room.CanDown)
            {
                // Down moves within a column: with 4 per column, moving down from item 4 gives 5,
                // and 5 % 4 == 1 sends the cursor back to item 1 at the top of that column.
                // Reaching the count wraps to entry 0, and from 0 Down goes to 1, which the != 1
                // test leaves alone.
                selectedItem += 1;
                if (selectedItem == itemNames.Count())
                {
                    selectedItem = 0;
                }
                else if (selectedItem != 1 && selectedItem % itemRowNum == 1)
                {
                    selectedItem -= itemRowNum;
                }

                // With only entry 0 there is nowhere to move, so no sound is played.
                if (itemNames.Count() != 1)
                    room.playSE("move");
            }
            else if (iState.doUp && room.CanUp)
            {
                // Up from entry 0 wraps to the last item; from item 1 it yields 0, which 0 % 4 ==
                // 0 turns into 4, the bottom of the first column, clamped to the last item when
                // fewer exist.
                selectedItem -= 1;
                if (selectedItem < 0)
                {
                    selectedItem = itemNames.Count() - 1;
                }
                else if (selectedItem % itemRowNum == 0)
                {
                    selectedItem += itemRowNum;
                    if (selectedItem >= itemNames.Count())
                        selectedItem = itemNames.Count() - 1;
                }

                if (itemNames.Count() != 1)
                    room.playSE("move");
            }
            else if (iState.doLeft && room.CanLeft)
            {
                // Left moves one column left by adding 4; from entry 0 it goes to item 4 or the
                // last item.
                if (selectedItem == 0)
                {
                    selectedItem = itemRowNum;
                    if (selectedItem >= itemNames.Count())
                        selectedItem = itemNames.Count() - 1;
                }
                else
                {
                    selectedItem += itemRowNum;
                    if (selectedItem >= itemNames.Count())
                    {
                        // Example with 7 items (0 to 6): from 3, 3 + 4 = 7 is out of range and 7 %
                        // 4 equals 7 % 4, so the cursor goes to 6; from 4, 8 % 4 = 0 differs from
                        // 3, so it goes to entry 0.
                        if (selectedItem % itemRowNum == itemNames.Count() % itemRowNum)
                        {
                            selectedItem = itemNames.Count() - 1;
                        }
                        else
                        {
                            selectedItem = 0;
                        }
                    }
                }

                if (itemNames.Count() != 1)
                    room.playSE("move");
            }
            else if (iState.doRight && room.CanRight)
            {
                // Right from entry 0 jumps to the last item; otherwise it moves one column right
                // by subtracting 4, and anything in the first column lands on entry 0.
                if (selectedItem == 0)
                {
                    selectedItem = itemNames.Count() - 1;
                }
                else
                {
                    selectedItem -= itemRowNum;
                    if (selectedItem < 0)
                        selectedItem = 0;
                }

                if (itemNames.Count() != 1)
                    room.playSE("move");
            }
        }

        /// <summary>
        /// Clears the flag raised by Enter in setInput.
        /// </summary>
        public void unlockSelect() { isSelected = false; }

        /// <summary>
        /// During fade-in A ramps up with elapsed time, for example 300 ms of 600 gives 255 * 0.5 =
        /// 127.5, cast to 127. While fully shown, the blossom flicker runs, and after end A ramps
        /// down.
        /// </summary>
        public void Update(double msecProgressTime)
        {
            if (msecFadeinBeginTime != null && (msecProgressTime - msecFadeinBeginTime) < msecFadeinDur)
            {
                A = (byte)(255 * (msecProgressTime - msecFadeinBeginTime) / msecFadeinDur);
                if (A < 0) A = 0;
                if (A > 255) A = 255;
            }
            else if (msecFadeoutBeginTime == null)
            {
                A = 255;

                if (msecBlossomBeginTime == null)
                {
                    // A flicker starts with a 1 in 500 chance per Update call, so how often it
                    // appears depends on how often Update is called.
                    if (blossomRand.Next(500) == 0)
                    {
                        msecBlossomBeginTime = msecProgressTime;
                        msecBlossomUpdateTime = msecProgressTime;
                        blossomA = (byte)blossomRand.Next(maxBlossomA);
                    }
                }
                else if ((msecProgressTime - msecBlossomBeginTime) > msecBlossomDur)
                {
                    // After 600 ms the flicker stops and the blossom becomes invisible until the
                    // next random start.
                    msecBlossomBeginTime = null;
                    blossomA = 0;
                }
                else if ((msecProgressTime - msecBlossomUpdateTime) > msecBlossomUpdateDur)
                {
                    // Within a flicker, a new random alpha from 0 to 29 is picked once more than
                    // 20 ms have passed since the last one.
                    msecBlossomUpdateTime = msecProgressTime;
                    blossomA = (byte)blossomRand.Next(maxBlossomA);
                }
            }
            else
            {
                // Held at 0 once the fade-out has run its time, before the byte cast.
                A = (byte)Math.Max(0, 255 - (255 * (msecProgressTime - msecFadeoutBeginTime.Value) / msecFadeoutDur));
                if (A < 0) A = 0;
                if (A > 255) A = 255;
                // isEnd only turns true on an Update after the full fade-out time, so the owner
                // must keep calling Update until then.
                if ((msecProgressTime - msecFadeoutBeginTime) > msecFadeoutDur)
                {
                    isEnd = true;
                }
            }
        }

        /// <summary>
        /// Draws the background and blossom, then every item with a frame, its icon and its name
        /// below; the selected item also gets its icon at selectedItemPos and its explanation.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(background, Vector2.Zero, new Color((byte)255, (byte)255, (byte)255, A));

            spriteBatch.Draw(blossom, blossomPos, new Color((byte)255, (byte)255, (byte)255, blossomA));

            for (int i = 0; i < itemNames.Count(); i++)
            {
                var itemRectOnScreen = new Rectangle((int)itemPoss[i].X, (int)itemPoss[i].Y, itemRect.Width, itemRect.Height);
                // The frame is 6 px larger than the 98×98 icon on each side, 110×110 in all.
                var itemBWH_RectOnScreen = new Rectangle((int)itemPoss[i].X - 6, (int)itemPoss[i].Y - 6, itemRect.Width + 12, itemRect.Height + 12);
                var nameSize = nameFont.MeasureString(itemNames[i]);
                // The name is centred horizontally under the frame, 6 px below the icon.
                var namePoss = new Vector2((int)(itemPoss[i].X - 6 + (itemRect.Width + 12 - nameSize.X) / 2), (int)itemPoss[i].Y + 6 + itemRect.Height);

                if (isItemHave[i])
                {
                    if (selectedItem == i)
                    {
                        spriteBatch.Draw(itemBackground, itemBWH_RectOnScreen, new Color(selItemCol.R, selItemCol.G, selItemCol.B, A));
                        spriteBatch.Draw(itemTextures[i], itemRectOnScreen, new Color((byte)255, (byte)255, (byte)255, A));
                        // Text and the large icon appear only at full alpha, so they are hidden
                        // during both fades.
                        if (A == 255)
                        {
                            spriteBatch.Draw(itemTextures[i], selectedItemPos, Color.White);
                            spriteBatch.DrawString(expFont, itemExps[i], new Vector2(selectedItemExpRect.X, selectedItemExpRect.Y), expCol);
                            spriteBatch.DrawString(nameFont, itemNames[i], namePoss, expCol);
                        }
                    }
                    else
                    {
                        spriteBatch.Draw(itemBackground, itemBWH_RectOnScreen, new Color((byte)255, (byte)255, (byte)255, A));
                        spriteBatch.Draw(itemTextures[i], itemRectOnScreen, new Color((byte)255, (byte)255, (byte)255, A));
                        if (A == 255)
                        {
                            spriteBatch.DrawString(nameFont, itemNames[i], namePoss, expCol);
                        }
                    }
                }
                else
                {
                    // Not-held items are scaled by notHaveItemA: at A = 255, 255 * 100 / 255 =
                    // 100.
                    byte A2 = (byte)(A * notHaveItemA / 255);
                    if (selectedItem == i)
                    {
                        spriteBatch.Draw(itemBackground, itemBWH_RectOnScreen, new Color(selItemCol.R, selItemCol.G, selItemCol.B, A2));
                        spriteBatch.Draw(itemTextures[i], itemRectOnScreen, new Color((byte)255, (byte)255, (byte)255, A2));
                        if (A == 255)
                        {
                            // The large icon keeps the fixed faded alpha, and the grey text colour
                            // marks the item as not held.
                            spriteBatch.Draw(itemTextures[i], selectedItemPos, new Color((byte)255, (byte)255, (byte)255, notHaveItemA));
                            spriteBatch.DrawString(expFont, itemExps[i], new Vector2(selectedItemExpRect.X, selectedItemExpRect.Y), expColNotHave);
                            spriteBatch.DrawString(nameFont, itemNames[i], namePoss, expColNotHave);
                        }
                    }
                    else
                    {
                        spriteBatch.Draw(itemBackground, itemBWH_RectOnScreen, new Color((byte)255, (byte)255, (byte)255, A2));
                        spriteBatch.Draw(itemTextures[i], itemRectOnScreen, new Color((byte)255, (byte)255, (byte)255, A2));
                        if (A == 255)
                        {
                            spriteBatch.DrawString(nameFont, itemNames[i], namePoss, expColNotHave);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes each item after entry 0 as: name, texture path, X, Y, an explanation start
        /// marker, the explanation, an end marker and the held flag, all inside start and end
        /// marker lines.
        /// </summary>
        public void save(List<String> data)
        {
            data.Add("Menu START ----------");
            // Starts at 1 because the constructor recreates entry 0.
            for (int i = 1; i < itemNames.Count(); i++)
            {
                data.Add(itemNames[i]);
                data.Add(itemTexturePaths[i]);
                data.Add(itemPoss[i].X.ToString());
                data.Add(itemPoss[i].Y.ToString());
                data.Add("  Menu exp START ----------");
                // The explanation is stored already wrapped and may contain '\n', less the '\n' that
                // ends it. Load rejoins its lines with '\n' and does not wrap the text again.
                data.Add(itemExps[i].Remove(itemExps[i].Length - 1));
                data.Add("  Menu exp END ----------");
                data.Add(isItemHave[i].ToString());
            }
            data.Add("Menu END ----------");
        }

        /// <summary>
        /// Appends the saved items to the lists, so it should run on a menu holding only the
        /// constructor's entry 0 to rebuild the same indices. It returns how many lines it consumed
        /// from the start of data.
        /// </summary>
        public int load(List<String> data)
        {
            int i = 0;

            // If the first line is not the start marker nothing is read, yet the index still
            // advances by one below, so 1 is returned.
            if (data[i].Equals("Menu START ----------"))
            {
                i++;
                while (!data[i].Equals("Menu END ----------"))
                {
                    itemNames.Add(data[i++]);
                    itemTexturePaths.Add(data[i]);
                    itemTextures.Add(room.Game.Content.Load<Texture2D>(data[i++]));
                    // The slot is restored from the saved X and Y instead of being recomputed, so
                    // later addItem calls continue from the last loaded slot.
                    itemPoss.Add(new Vector2(float.Parse(data[i]), float.Parse(data[i + 1])));
                    i += 2;
                    // Skips the explanation start marker, which is not checked.
                    i++;
                    String exp = "";
                    while (!data[i].Equals("  Menu exp END ----------"))
                    {
                        exp += data[i];
                        exp += '\n';
                        i++;
                    }
                    // Every explanation line gets a '\n' appended, which restores the final '\n'
                    // that save removed.
                    itemExps.Add(exp);
                    i++;
                    isItemHave.Add(bool.Parse(data[i]));
                    i++;
                }
            }
            // Steps past the end marker, so the return value is the index just after the menu
            // block.
            i++;

            return i;
        }
    }
}
