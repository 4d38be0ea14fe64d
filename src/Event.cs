/*
 * Defines the abstract base for scripted events in a room: setters queue room, item, walk-area and
 * figure changes, and the lifecycle methods apply them. begin() records the start time, applies
 * visibility changes meant for the start, and places and initialises the figure. Update() runs the
 * subclass's _Update, then applies a delayed visibility change once its offset has passed.
 * finalize() applies visibility changes meant for the end, along with item, tool and walk-area
 * changes, and does this at most once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MayonakaMayoiga
{
    /// <summary>
    /// Subclasses supply _Update and Draw, and set isEnd when their work is complete.
    /// </summary>
    public abstract class Event
    {
        protected GameStage_Room room;
        protected Figure3D figure = null;

        /// <summary>
        /// A background-walk event reports no figure even when one has been assigned.
        /// </summary>
        public bool HasFigure { get { return figure != null && !isBackgroundWalk; } }
        public bool IsBackgroundWalk { get { return isBackgroundWalk; } }
        public bool IsEnd { get { return isEnd; } }
        public bool IsFadein { get { return isFadein; } }
        public bool IsFadeout { get { return isFadeout; } }


        // 0. コンストラクタ
        // ====================================
        protected Event()
        {
        }

        /// <summary>
        /// The parameterless constructor leaves room null, so any queued room change would then
        /// fail when applied.
        /// </summary>
        public Event(GameStage_Room _room, bool _isBackgroundWalk)
        {
            room = _room;
            isBackgroundWalk = _isBackgroundWalk;
        }


        // 1. setter
        // ====================================

        // イベント開始時にフェードを行うか
        public void setFade(bool _isFade)
        {
            // Sets both flags together; the fields already default to true.
            isFadein = _isFade;
            isFadeout = _isFade;
        }

        // イベント開始時にフェードイン(フェードイベント用)
        public void setFadein(bool _isFadein)
        {
            isFadein = _isFadein;
        }

        // イベント終了時にフェードアウト(フェードイベント用)
        public void setFadeout(bool _isFadeout)
        {
            isFadeout = _isFadeout;
        }

        // ルーム内のオブジェクトの表示を変更
        // [toFalse]非表示にするオブジェクトのリスト
        // [toTrue]表示にするオブジェクトのリスト
        public void setRoomObjectVisible(List<string> toFalse, List<string> toTrue)
        {
            toFalseRoomObjects = toFalse;
            toTrueRoomObjects = toTrue;
            // This overload always applies the change at the start, unless a delay set through
            // setRoomObjectVisibleTime takes over.
            setRoomObjectInBegin = true;
        }

        // ルーム内のオブジェクトの表示を変更(設定する時間を指定)
        // [toFalse]非表示にするオブジェクトのリスト
        // [toTrue]表示にするオブジェクトのリスト
        // [inBegin]trueなら開始時、falseなら終了時に変更
        public void setRoomObjectVisible(List<string> toFalse, List<string> toTrue, bool inBegin)
        {
            toFalseRoomObjects = toFalse;
            toTrueRoomObjects = toTrue;
            setRoomObjectInBegin = inBegin;
        }

        // ルーム内オブジェクトをイベント中に表示に変える時間を指定
        // [_msecSetRoomObjectVisibleTime]変える時間
        public void setRoomObjectVisibleTime(double _msecSetRoomObjectVisibleTime)
        {
            // Once a delay is set, neither begin nor finalize applies visibility; only Update
            // does, relative to the begin time.
            msecSetRoomObject = _msecSetRoomObjectVisibleTime;
        }

        // ルーム内アイテムを追加
        public void setAddItems(List<string> _addItems, List<string> _addItemTexturePaths, List<string> _addItemExps)
        {
            // These are parallel lists, and finalize reads the texture and description lists at
            // each index of addItems, so they must be at least as long as addItems.
            addItems = _addItems;
            addItemTexturePaths = _addItemTexturePaths;
            addItemExps = _addItemExps;
        }

        // ルーム内アイテムを削除
        public void setRemoveItems(List<string> _removeItems)
        {
            removeItems = _removeItems;
        }

        // ルーム内アイテムの名前を変更
        public void setChangeItemName(List<string> name, List<string> newName)
        {
            // finalize applies renames after the texture and description changes, so those two
            // setters must use names as they stand before the rename.
            changeItemName_name = name;
            changeItemNewName = newName;
        }

        // ルームアイテムのテクスチャを変更
        public void setChangeItemTexture(List<string> name, List<string> newTexPath)
        {
            changeItemName_texture = name;
            changeItemNewTexturePath = newTexPath;
        }

        // ルームアイテムの説明を変更
        public void setChangeItemExp(List<string> name, List<string> newExp)
        {
            changeItemName_exp = name;
            changeItemNewExp = newExp;
        }

        // ルームの歩行エリアを変更
        public void setWalkRects(List<Rectangle> _newRect, List<int> _newHeight)
        {
            newWalkRects = _newRect;
            newWalkHeights = _newHeight;
        }

        // キャラクター設定
        public void setFigure(Figure3D _figure) { figure = _figure; }

        // キャラクター位置を設定(初期設定用)
        public void setFigureInitPos(Vector3 initPos)
        {
            // Rotation keeps its current value, which is 0 unless set earlier, because begin
            // always reads figureInitRot.Value.
            figureInitPos = initPos;
        }

        // キャラクター位置と角度を設定(初期設定用)
        public void setFigureInitPos(Vector3 initPos, float initRot)
        {
            figureInitPos = initPos;
            figureInitRot = initRot;
        }

        // キャラクターの行動を設定(初期設定用)
        public void setFigureInitAction(String initAction)
        {
            figureInitAction = initAction;
        }

        // キャラクターの表情を設定(初期設定用)
        public void setFigureInitFace(String initFace)
        {
            figureInitFace = initFace;
        }

        // キャラクターのツールを設定(初期設定用)
        public void setFigureInitTools(List<String> initTools)
        {
            figureInitTools = initTools;
        }

        // キャラクターの位置を設定
        public void setFigurePosition(Vector3 pos, float rot)
        {
            // Unlike the init setters, this and the methods below act on the figure at once and
            // silently do nothing when no figure is set.
            if (figure != null)
            {
                figure.setPosition(pos, rot);
            }
        }

        // キャラクターの行動を設定
        public void setFigureAction(String action)
        {
            if (figure != null)
            {
                figure.setAction(action);
            }
        }

        // キャラクターの表情を設定
        public void setFigureFace(String face)
        {
            if (figure != null)
            {
                figure.setFace(face);
            }
        }

        // キャラクターにツールを追加
        public void addTool(String name)
        {
            if (figure != null)
            {
                figure.addTool(name);
            }
        }

        // キャラクターのツールを削除
        public void removeTool(String name)
        {
            if (figure != null)
            {
                figure.removeTool(name);
            }
        }


        // 2. 動作関数, 終了処理
        // ===================================
        public void begin(double _msecBeginTime)
        {
            msecBeginTime = _msecBeginTime;

            // This applies only when no delay is set; otherwise Update makes the change later.
            if (setRoomObjectInBegin && !msecSetRoomObject.HasValue)
            {
                if (toFalseRoomObjects != null)
                {
                    toFalseRoomObjects.ForEach(name => room.setVisible(name, false));
                }
                if (toTrueRoomObjects != null)
                {
                    toTrueRoomObjects.ForEach(name => room.setVisible(name, true));
                }
            }


            if (figure != null)
            {
                if (figureInitPos.HasValue)
                {
                    // This is safe only because figureInitRot starts at 0, not null, and no setter
                    // clears it.
                    figure.setPosition(figureInitPos.Value, figureInitRot.Value);
                }
                else
                {
                    // With no explicit start position, the figure's current position, converted to
                    // float, and its rotation are saved as the initial values.
                    figureInitPos = new Vector3((float)figure.Position3D.x, (float)figure.Position3D.y, (float)figure.Position3D.z);
                    figureInitRot = figure.Rotation;
                }
                // These run on every begin, so an event without setFigureInitAction or
                // setFigureInitFace resets the figure to "default" and "neutral".
                figure.setAction(figureInitAction);
                figure.setFace(figureInitFace);
                if (figureInitTools != null)
                {
                    figureInitTools.ForEach(name => figure.addTool(name));
                }
                // Called after action, face and tools are applied and before figure.begin, which
                // gets the start time just stored.
                figure.Initialize();

                figure.begin(msecBeginTime.Value);
            }
        }

        /// <summary>
        /// This hook is empty; Update calls it on every frame while isEnd is true.
        /// </summary>
        protected void end()
        {
        }

        public void finalize()
        {
            // The guard makes repeated calls harmless; only the first call applies the queued
            // changes.
            if (!isFinalized)
            {
                isFinalized = true;

                // This is the "at end" counterpart of the check in begin; a delayed change is left
                // to Update.
                if (!setRoomObjectInBegin && !msecSetRoomObject.HasValue)
                {
                    if (toFalseRoomObjects != null)
                    {
                        toFalseRoomObjects.ForEach(name => room.setVisible(name, false));
                    }
                    if (toTrueRoomObjects != null)
                    {
                        toTrueRoomObjects.ForEach(name => room.setVisible(name, true));
                    }
                }

                if (addItems != null && addItemTexturePaths != null && addItemExps != null)
                {
                    // Items are added before removals run, so an item named in both lists is added
                    // and then removed.
                    for (int i = 0; i < addItems.Count(); ++i)
                    {
                        room.addItem(addItems[i], addItemTexturePaths[i], addItemExps[i]);
                    }
                }
                if (removeItems != null)
                {
                    removeItems.ForEach(name => room.removeItem(name));
                }

                if (changeItemName_texture != null && changeItemNewTexturePath != null)
                {
                    for (int i = 0; i < changeItemName_texture.Count(); ++i)
                    {
                        room.changeItemTexture(changeItemName_texture[i], changeItemNewTexturePath[i]);
                    }
                }
                if (changeItemName_exp != null && changeItemNewExp != null)
                {
                    for (int i = 0; i < changeItemName_exp.Count(); ++i)
                    {
                        room.changeItemExp(changeItemName_exp[i], changeItemNewExp[i]);
                    }
                }

                // Renames run last, as noted at setChangeItemName, so earlier lookups still find
                // the old names.
                if (changeItemName_name != null && changeItemNewName != null)
                {
                    for (int i = 0; i < changeItemName_name.Count(); ++i)
                    {
                        room.changeItemName(changeItemName_name[i], changeItemNewName[i]);
                    }
                }

                if (isRemoveToolsInEnd)
                {
                    if (figure != null)
                    {
                        // isRemoveToolsInEnd starts true, so tools given by setFigureInitTools or
                        // addTool are stripped when the event finalizes.
                        figure.removeAllTools();
                    }
                }

                if (newWalkRects != null && newWalkHeights != null)
                {
                    // The rectangle and height lists are passed to the room as a pair and replace
                    // its walk area.
                    room.setWalkRects(newWalkRects, newWalkHeights);
                }
            }
        }


        // ===================================
        protected Nullable<Vector3> figureInitPos = null;
        /// <summary>
        /// This is initialised to 0 rather than null so that begin can call .Value even when only a
        /// position was given.
        /// </summary>
        protected Nullable<float> figureInitRot = 0;
        protected String figureInitAction = "default";
        protected String figureInitFace = "neutral";
        protected List<String> figureInitTools = null;
        /// <summary>
        /// Set by begin; until then Update's elapsed-time test is null and never passes.
        /// </summary>
        protected Nullable<double> msecBeginTime = null;

        protected bool isFinalized = false;

        protected bool isBackgroundWalk;
        protected bool isEnd = false;
        protected bool isFadein = true;
        protected bool isFadeout = true;


        List<string> toFalseRoomObjects = null;
        List<string> toTrueRoomObjects = null;
        bool setRoomObjectInBegin = true;
        /// <summary>
        /// This is a millisecond offset from msecBeginTime after which Update applies the
        /// visibility lists.
        /// </summary>
        protected Nullable<double> msecSetRoomObject = null;
        /// <summary>
        /// Ensures the delayed visibility change is applied only once.
        /// </summary>
        protected bool isSetRoomObject = false;

        List<string> addItems = null;
        List<string> addItemTexturePaths = null;
        List<string> addItemExps = null;

        List<string> removeItems = null;

        List<string> changeItemName_name = null;
        List<string> changeItemNewName = null;

        List<string> changeItemName_texture = null;
        List<string> changeItemNewTexturePath = null;

        List<string> changeItemName_exp = null;
        List<string> changeItemNewExp = null;

        private List<Rectangle> newWalkRects = null;
        private List<int> newWalkHeights = null;

        /// <summary>
        /// Nothing in this class sets this to false.
        /// </summary>
        bool isRemoveToolsInEnd = true;


        /// <summary>
        /// Subclasses advance their own state here and set isEnd when they finish.
        /// </summary>
        protected abstract void _Update(double msecProgressTime, InputState iState);

        public void Update(double msecProgressTime, InputState iState)
        {
            // The subclass update runs first, so the delayed change and end() see the state from
            // this frame.
            _Update(msecProgressTime, iState);

            if (!isSetRoomObject)
            {
                // The test is strictly greater than the delay. Example: begin at 1000 with a delay
                // of 500, so at time 1400 the elapsed 400 fails, and at 1600 the elapsed 600
                // passes and the change is applied. Before begin, msecBeginTime is null, so the
                // comparison is false.
                if (msecSetRoomObject.HasValue && (msecProgressTime - msecBeginTime) > msecSetRoomObject)
                {
                    if (toFalseRoomObjects != null)
                    {
                        toFalseRoomObjects.ForEach(name => room.setVisible(name, false));
                    }
                    if (toTrueRoomObjects != null)
                    {
                        toTrueRoomObjects.ForEach(name => room.setVisible(name, true));
                    }
                    isSetRoomObject = true;
                }
            }

            if (isEnd)
            {
                // finalize is not called here; whoever owns the event must call it to apply the
                // end-of-event changes.
                end();
            }
        }


        public abstract void Draw(SpriteBatch spriteBatch);
    }
}
