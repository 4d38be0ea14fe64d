/*
 * Drives a skinned 3D character: it loads the model and its SkinningData, plays named animation
 * clips through an AnimationPlayer, and swaps face textures on the head mesh to show blinking,
 * chewing and other expressions. Each Update advances the clip and counts each wrap of the looping
 * clip in animationNum. That count decides when an action has ended and moves transition clips on
 * to their follow-on actions, and while walking or running it restarts the footstep cues. Update
 * then pushes bone, view and projection matrices into every mesh effect and runs the face state
 * machine for the head mesh. setAction and setFace reset the counters and timers these steps
 * share, and screen positions come from projecting world points, scaled down by ratio, through the
 * same view and projection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using SkinnedModel;

namespace MayonakaMayoiga
{
    /// <summary>
    /// Extends Figure3D with a skinned model; fields such as currentAction, currentFace,
    /// currentTools, isActionEnd, world, view, projection, ratio and position3D are inherited and
    /// read or written here.
    /// </summary>
    public class Figure3DXMotion : Figure3D
    {
        /// <summary>
        /// Face textures that go into the head mesh effect's Texture parameter; face_sleep and
        /// face_semiSleep are not loaded on their own but reuse the mabataki2 and mabataki1 frames.
        /// </summary>
        protected Texture2D face_neutral;
        protected Texture2D face_mabataki1;
        protected Texture2D face_mabataki2;
        protected Texture2D face_smile;
        protected Texture2D face_eat1_1;
        protected Texture2D face_eat1_2;
        protected Texture2D face_eat1_3;
        protected Texture2D face_eat2;
        protected Texture2D face_eat3;
        protected Texture2D face_smile_eat1;
        protected Texture2D face_smile_eat2;
        protected Texture2D face_smile_eat3;
        protected Texture2D face_surprize;
        protected Texture2D face_surprize_close;
        protected Texture2D face_sleep;
        protected Texture2D face_semiSleep;
        /// <summary>
        /// Waits between blinks, one entry per blink, taken in order by currentMabatakiIndex and
        /// compared against differences of msecProgressTime, so they share its time unit; the blink
        /// shown during eat reads the same table.
        /// </summary>
        protected static int[] mabatakiDur = new int[7]{4000,7000,500,100,3000,8000,5000};
        /// <summary>
        /// The half-closed frame shows for this long on the way down and again on the way up, with
        /// the closed frame between, so one blink lasts just over 50 + 300 + 50 = 400.
        /// </summary>
        protected static int mabataki1Dur = 50;
        protected static int mabataki2Dur = 300;
        /// <summary>
        /// Idle gaps before each chew in eat and smileEat, taken in order by currentEatIndex;
        /// eat2Dur and eat3Dur time the chew frames, so one chew lasts just over 50 + 200 + 50 =
        /// 300.
        /// </summary>
        protected static int[] eatDur = new int[3]{1000,2000,800};
        protected static int eat2Dur = 50;
        protected static int eat3Dur = 200;

        /// <summary>
        /// Half-asleep wait before each eye closing, and the time the eyes then stay closed; only
        /// the entry at currentSemiSleepMabatakiIndex is read.
        /// </summary>
        protected static int[] semiSleepMabatakiDur = new int[7]{4000,7000,500,100,3000,8000,5000};
        protected static int semiSleepMabatakiDur1 = 50;

        /// <summary>
        /// Set by initFigure; Update and _drawFigure use the model, player and clip, so initFigure
        /// has to have run before them.
        /// </summary>
        private Model model;
        private SkinningData skinningData;
        private AnimationPlayer animationPlayer;
        /// <summary>
        /// Clip now started in animationPlayer; for the doubled names mapped in setAction it is the
        /// clip of the single form.
        /// </summary>
        private AnimationClip clip;
        /// <summary>
        /// Times the clip has wrapped back to its start since the last setAction; checkAnimationEnd
        /// and setDurationAction compare it to decide when an action is done.
        /// </summary>
        protected int animationNum = 0;

        /// <summary>
        /// msecProgressTime at the last face frame change; null after setFace until updateFace next
        /// runs and restarts the timer.
        /// </summary>
        protected double? msecFaceUpdateTime = null;

        /// <summary>
        /// False after setFace so the next updateFace puts up the new face's base texture once;
        /// true once that texture is set.
        /// </summary>
        protected bool isSetFace = false;

        /// <summary>
        /// Blink position shared by the neutral face and the blink inside eat: state 0 eyes open, 1
        /// and 3 half closed, 2 closed; the index picks the wait from mabatakiDur.
        /// </summary>
        protected int currentMabatakiIndex = 0;
        protected int currentMabatakiState = 0;

        /// <summary>
        /// Chew position shared by eat and smileEat: state 0 idle, states 1 to 3 the chew frames.
        /// </summary>
        protected int currentEatIndex = 0;
        protected int currentEatState = 0;

        /// <summary>
        /// Own timer for blinking during eat, so blinks and chews are timed apart even though both
        /// read msecProgressTime.
        /// </summary>
        protected double? msecEatMabatakiUpdateTime = null;

        /// <summary>
        /// Semi-sleep blink position: state 0 half closed, state 1 closed.
        /// </summary>
        protected int currentSemiSleepMabatakiIndex = 0;
        protected int currentSemiSleepMabatakiState = 0;

        /// <summary>
        /// For subclasses; unlike the public constructors it does not call _setScreenPosition.
        /// </summary>
        protected Figure3DXMotion() { }

        public Figure3DXMotion(Game _game,GameStage_Room _room, Vector3 initPosition, float initRotation, List<Rectangle> _walkRects, List<int> _walkHeight, ObjectPosition3D[] _exits, ObjectPosition3D[] _entrances,
                    Vector3 cameraPos, Vector3 cameraTarget, double filmSize, double f)
            : base(_game,_room, initPosition, initRotation, _walkRects, _walkHeight, _exits, _entrances, cameraPos, cameraTarget,  filmSize, f)
        {
            // The base constructor has run by now, so the fields it sets are available when
            // screenPosition and screenPositionTop are first computed from the starting position.
            _setScreenPosition();
        }

        public Figure3DXMotion(Game _game, GameStage_Room _room, Vector3 initPosition, float initRotation, List<Rectangle> _walkRects, List<int> _walkHeight, ObjectPosition3D[] _exits, ObjectPosition3D[] _entrances,
                    Vector3 cameraPos, Vector3 cameraTarget, double filmSize, double f, int width, int height)
            : base(_game, _room, initPosition, initRotation, _walkRects, _walkHeight, _exits, _entrances, cameraPos, cameraTarget,  filmSize, f, width, height)
        {
            _setScreenPosition();
        }

        /// <summary>
        /// Loads the model and faces and starts the first clip. The model's Tag must hold
        /// SkinningData, otherwise the InvalidOperationException stops loading. The first clip is
        /// looked up by currentAction as given, without the name mapping that setAction applies,
        /// and the head mesh then gets the texture for currentFace.
        /// </summary>
        protected void initFigure()
        {
            model = game.Content.Load<Model>("room/hamoXNA");

            // Look up our custom skinning information.
            skinningData = model.Tag as SkinningData;

            if (skinningData == null)
            {
                throw new InvalidOperationException("This model does not contain a SkinningData tag.");
            }

            animationPlayer = new AnimationPlayer(skinningData);
            clip = skinningData.AnimationClips[currentAction];
            animationPlayer.StartClip(clip);

            face_neutral = room.Game.Content.Load<Texture2D>("room/figureFace/face");
            face_mabataki1 = room.Game.Content.Load<Texture2D>("room/figureFace/face_mabataki1");
            face_mabataki2 = room.Game.Content.Load<Texture2D>("room/figureFace/face_mabataki2");
            face_smile = room.Game.Content.Load<Texture2D>("room/figureFace/face_smile");
            face_eat1_1 = room.Game.Content.Load<Texture2D>("room/figureFace/face_eat1_1");
            face_eat1_2 = room.Game.Content.Load<Texture2D>("room/figureFace/face_eat1_2");
            face_eat1_3 = room.Game.Content.Load<Texture2D>("room/figureFace/face_eat1_3");
            face_eat2 = room.Game.Content.Load<Texture2D>("room/figureFace/face_eat2");
            face_eat3 = room.Game.Content.Load<Texture2D>("room/figureFace/face_eat3");
            face_smile_eat1 = room.Game.Content.Load<Texture2D>("room/figureFace/face_smile_eat1");
            face_smile_eat2 = room.Game.Content.Load<Texture2D>("room/figureFace/face_smile_eat2");
            face_smile_eat3 = room.Game.Content.Load<Texture2D>("room/figureFace/face_smile_eat3");
            face_surprize = room.Game.Content.Load<Texture2D>("room/figureFace/face_surprize");
            face_surprize_close = room.Game.Content.Load<Texture2D>("room/figureFace/face_surprize_close");
            // The sleeping faces reuse blink frames: face_sleep is the closed frame,
            // face_semiSleep the half-closed one.
            face_sleep = face_mabataki2;
            face_semiSleep = face_mabataki1;


            // Only effects on the head_PM2 mesh carry the face texture, and each of them gets the
            // starting face.
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    if (mesh.Name.Equals("head_PM2"))
                    {
                        initFace(effect);
                    }
                }
            }
        }

        /// <summary>
        /// The model and all textures are loaded here, through initFigure.
        /// </summary>
        protected override void _Initialize()
        {
            initFigure();
        }

        /// <summary>
        /// Projects the figure's centre and top into screen pixels. World values are divided by
        /// ratio before projection, and the world matrix is identity because the point is already
        /// placed. Example: with y = 0 and sizeY = 100, the centre is projected at height 50 /
        /// ratio and the top at 100 / ratio.
        /// </summary>
        protected override void _setScreenPosition()
        {
            // A viewport covering the whole screen, so the projected X and Y come out as screen
            // pixels.
            Viewport vp = new Viewport();
            vp.X = 0;
            vp.Y = 0;
            vp.Width = screenWidth;
            vp.Height = screenHeight;
            
            Vector3 nearSource = new Vector3((float)position3D.x / ratio, (float)(position3D.y + position3D.sizeY / 2) / ratio, (float)position3D.z / ratio);
            Vector3 nearPoint = vp.Project(nearSource, projection, view, Matrix.Identity);
            screenPosition.X = nearPoint.X;
            screenPosition.Y = nearPoint.Y;

            // Same X and Z as the centre, only the height moves up to the top of the figure.
            nearPoint = vp.Project(new Vector3(nearSource.X, (float)(position3D.y + position3D.sizeY) / ratio, nearSource.Z), projection, view, Matrix.Identity);
            screenPositionTop.X = nearPoint.X;
            screenPositionTop.Y = nearPoint.Y;
        }

        /// <summary>
        /// Centre projection for any point; the height offset uses this figure's sizeY, so the
        /// result is where this figure's centre would appear if it stood at pos3D.
        /// </summary>
        public override Vector2 getScreenPosition(Vector3 pos3D)
        {
            Viewport vp = new Viewport();
            vp.X = 0;
            vp.Y = 0;
            vp.Width = screenWidth;
            vp.Height = screenHeight;

            Vector3 nearSource = new Vector3(pos3D.X / ratio, (float)(pos3D.Y + position3D.sizeY / 2) / ratio, pos3D.Z / ratio);
            Vector3 nearPoint = vp.Project(nearSource, projection, view, Matrix.Identity);
            return new Vector2(nearPoint.X, nearPoint.Y);
        }

        /// <summary>
        /// Top projection for any point, offset by this figure's full sizeY.
        /// </summary>
        public override Vector2 getScreenPositionTop(Vector3 pos3D)
        {
            Viewport vp = new Viewport();
            vp.X = 0;
            vp.Y = 0;
            vp.Width = screenWidth;
            vp.Height = screenHeight;

            Vector3 nearSource = new Vector3(pos3D.X / ratio, (float)(pos3D.Y + position3D.sizeY) / ratio, pos3D.Z / ratio);
            Vector3 nearPoint = vp.Project(nearSource, projection, view, Matrix.Identity);
            return new Vector2(nearPoint.X, nearPoint.Y);
        }

        /// <summary>
        /// Advances the animation, reacts when the clip wraps, and then loads the pose and camera
        /// into every effect. The skeleton moves by the room's elapsed game time, while the face
        /// timers run on msecProgressTime.
        /// </summary>
        public override void Update(double msecProgressTime)
        {
            base.Update(msecProgressTime);
            //Update the animation
            TimeSpan oldTime = animationPlayer.CurrentTime;

            // Elapsed time is added to the current clip position, and the root transform shrinks
            // the model by 0.00055 before the figure's world matrix places it.
            animationPlayer.Update(room.CurrentGameTime.ElapsedGameTime, true, Matrix.CreateScale(0.00055f) * world);

            TimeSpan currentTime = animationPlayer.CurrentTime;
            // The player loops the clip, so its time going backwards means it passed the end and
            // restarted; everything inside runs once per loop, not once per frame.
            if (oldTime > currentTime)
            {
                // With setAction setting the count to 0, the first wrap makes it 1, the second 2,
                // and so on.
                animationNum++;
                // Once set, isActionEnd stays true until setAction clears it.
                if (!isActionEnd)
                    checkAnimationEnd();

                // setAction, reached through setDurationAction, clears isActionEnd. When the chain
                // lands in a resting action (true return), the flag from the clip that just ended
                // is put back, so callers still see the action as ended; on a false return the
                // flag stays as setDurationAction left it.
                bool isEnd = isActionEnd;
                if (setDurationAction())
                {
                    isActionEnd = isEnd;
                }
                else if (currentAction.Equals("walk") || currentAction.Equals("run"))
                {
                    // Reached only when setDurationAction returned false, which it does for walk
                    // and run. Footsteps restart on every third loop of the clip, at animationNum
                    // 3, 6, 9 and so on; the non-zero test keeps count 0 out.
                    if ((animationNum != 0 && animationNum % 3 == 0))
                    {
                        if (currentAction.Equals("walk"))
                        {
                            // A cue can be played only once, so a cue still playing is stopped and
                            // a new one fetched, and the footstep starts over.
                            if (footStep_walk.IsPlaying)
                            {
                                footStep_walk.Stop(AudioStopOptions.AsAuthored);
                                footStep_walk = room.getSECue("footstep_walk_in");
                                footStep_walk.Play();
                            }
                            else
                            {
                                // A cue that has played to its end is stopped as well.
                                if (footStep_walk.IsStopped)
                                    footStep_walk = room.getSECue("footstep_walk_in");
                                // A cue that has neither started nor stopped is played as it is.
                                footStep_walk.Play();
                            }
                        }
                        else
                        {
                            // Same restart logic for running, with the run cue.
                            if (footStep_run.IsPlaying)
                            {
                                footStep_run.Stop(AudioStopOptions.AsAuthored);
                                footStep_run = room.getSECue("footstep_run_in");
                                footStep_run.Play();
                            }
                            else
                            {
                                if (footStep_run.IsStopped)
                                    footStep_run = room.getSECue("footstep_run_in");
                                footStep_run.Play();
                            }
                        }
                    }
                }
            }

            // Read after any chained setAction and its extra player update, so the pose belongs to
            // the clip now running.
            Matrix[] boneTransforms = animationPlayer.GetSkinTransforms();

            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    // Every effect of every mesh gets the pose and camera each frame; the head
                    // mesh's effects also get the face.
                    effect.Parameters["Bones"].SetValue(boneTransforms);
                    effect.Parameters["View"].SetValue(view);
                    effect.Parameters["Projection"].SetValue(projection);
                    
                    if (mesh.Name.Equals("head_PM2"))
                    {
                        updateFace(effect, msecProgressTime);
                    }
                }
            }
        }

        /// <summary>
        /// Called once per wrap, after animationNum is incremented, so the count is at least 1
        /// here. Transitions out of default never end here, the looping resting poses end on their
        /// first wrap, the doubled actions need two wraps, and every other action ends after one.
        /// </summary>
        protected void checkAnimationEnd()
        {
            switch (currentAction)
            {
                // These lead-in transitions stay open, because setDurationAction moves each of
                // them on to its target on this same wrap.
                case "defaultToPush":
                case "defaultToHit":
                case "defaultToNotOpen":
                case "defaultToCrouch":
                case "defaultToHave_default":
                    return;

                case "default":
                case "crouch":
                case "have_default":
                case "sleep":
                case "sleepSit":
                    isActionEnd = true;
                    return;

                // Doubled actions play their clip twice: at animationNum 1 nothing happens, at 2
                // the action ends.
                case "cock2":
                case "push2":
                case "lookAround2":
                    if (animationNum >= 2)
                        isActionEnd = true;
                    break;

                default:
                    if (animationNum >= 1)
                        isActionEnd = true;
                    break;
            }
        }

        /// <summary>
        /// Moves a finished gesture or transition clip on to its follow-on action. Returns true
        /// when the new action is a resting state whose end flag Update should restore, and false
        /// when the chain goes on or nothing changed. Each branch runs one extra player update
        /// after setAction, so the new clip's pose is computed before Update reads the skin
        /// transforms.
        /// </summary>
        protected bool setDurationAction()
        {
            switch (currentAction)
            {
                // Gestures and the ...ToDefault transitions all go back to default.
                case "wonder":
                case "cock":
                case "surprize":
                case "lookAround":
                case "get_up":
                case "get_bottom":
                case "lave":
                case "pushToDefault":
                case "hitToDefault":
                case "notOpenToDefault":
                case "crouchToDefault":
                case "have_defaultToDefault":
                    setAction("default");
                    animationPlayer.Update(room.CurrentGameTime.ElapsedGameTime, true, Matrix.CreateScale(0.00055f) * world);
                    return true;

                // The push runs defaultToPush, push, pushToDefault, default; the middle steps
                // return false, so the end flag cleared by setAction stays cleared until
                // pushToDefault lands in default.
                case "defaultToPush":
                    setAction("push");
                    animationPlayer.Update(room.CurrentGameTime.ElapsedGameTime, true, Matrix.CreateScale(0.00055f) * world);
                    return false;

                // The doubled push follows the same path through push2, which waits for its second
                // pass.
                case "defaultToPush2":
                    setAction("push2");
                    animationPlayer.Update(room.CurrentGameTime.ElapsedGameTime, true, Matrix.CreateScale(0.00055f) * world);
                    return false;

                case "push":
                    setAction("pushToDefault");
                    animationPlayer.Update(room.CurrentGameTime.ElapsedGameTime, true, Matrix.CreateScale(0.00055f) * world);
                    return false;

                case "push2":
                    // push2 plays the push clip twice. animationNum is 1 after the first wrap and
                    // 2 after the second, so the chain only moves on once both passes are done,
                    // and like push it goes on into pushToDefault.
                    if (animationNum == 2)
                    {
                        setAction("pushToDefault");
                        animationPlayer.Update(room.CurrentGameTime.ElapsedGameTime, true, Matrix.CreateScale(0.00055f) * world);
                        return false;
                    }
                    return false;

                // On the first wrap the false return leaves the clip looping; on the second, the
                // action returns to default with the end flag already set by checkAnimationEnd.
                case "cock2":
                    if (animationNum == 2)
                    {
                        setAction("default");
                        animationPlayer.Update(room.CurrentGameTime.ElapsedGameTime, true, Matrix.CreateScale(0.00055f) * world);
                        return true;
                    }
                    return false;

                case "lookAround2":
                    if (animationNum == 2)
                    {
                        setAction("default");
                        animationPlayer.Update(room.CurrentGameTime.ElapsedGameTime, true, Matrix.CreateScale(0.00055f) * world);
                        return true;
                    }
                    return false;

                // While holding something, the figure returns to have_default instead of default.
                case "defaultToHave_default":
                case "have_cock":
                    setAction("have_default");
                    animationPlayer.Update(room.CurrentGameTime.ElapsedGameTime, true, Matrix.CreateScale(0.00055f) * world);
                    return true;

                case "defaultToNotOpen":
                    setAction("notOpen");
                    animationPlayer.Update(room.CurrentGameTime.ElapsedGameTime, true, Matrix.CreateScale(0.00055f) * world);
                    return true;

                case "defaultToHit":
                    setAction("hit");
                    animationPlayer.Update(room.CurrentGameTime.ElapsedGameTime, true, Matrix.CreateScale(0.00055f) * world);
                    return true;

                case "defaultToCrouch":
                    setAction("crouch");
                    animationPlayer.Update(room.CurrentGameTime.ElapsedGameTime, true, Matrix.CreateScale(0.00055f) * world);
                    return true;

                // eat_sit_cock returns to eat_sit.
                case "eat_sit_cock":
                    setAction("eat_sit");
                    animationPlayer.Update(room.CurrentGameTime.ElapsedGameTime, true, Matrix.CreateScale(0.00055f) * world);
                    return true;

                // wakeUp settles into sleepSit.
                case "wakeUp":
                    setAction("sleepSit");
                    animationPlayer.Update(room.CurrentGameTime.ElapsedGameTime, true, Matrix.CreateScale(0.00055f) * world);
                    return true;
            }
            // Any other action, walk and run among them, keeps looping its clip.
            return false;
        }

        /// <summary>
        /// Puts the base texture for currentFace on one head effect; a face name not listed leaves
        /// the texture as it was but still marks the face as set.
        /// </summary>
        protected void initFace(Effect effect)
        {
            switch (currentFace)
            {
                case "neutral":
                    effect.Parameters["Texture"].SetValue(face_neutral);
                    break;

                case "smile":
                    effect.Parameters["Texture"].SetValue(face_smile);
                    break;

                case "eat":
                    effect.Parameters["Texture"].SetValue(face_eat1_1);
                    break;

                case "smileEat":
                    effect.Parameters["Texture"].SetValue(face_smile_eat1);
                    break;

                case "surprize":
                    effect.Parameters["Texture"].SetValue(face_surprize);
                    break;

                case "surprizeClose":
                    effect.Parameters["Texture"].SetValue(face_surprize_close);
                    break;

                case "sleep":
                    effect.Parameters["Texture"].SetValue(face_sleep);
                    break;

                case "semiSleep":
                    effect.Parameters["Texture"].SetValue(face_semiSleep);
                    break;
            }
            isSetFace = true;
        }

        /// <summary>
        /// Face state machine for one head effect, run each frame. A face that animates keeps a
        /// state counter and swaps its texture when the time since msecFaceUpdateTime exceeds the
        /// duration of its state, then restarts the timer. The comparison is strict, so each frame
        /// lasts at least its duration, rounded up to the next update; the still faces only set
        /// their texture once.
        /// </summary>
        protected void updateFace(Effect effect,double msecProgressTime)
        {
            // First call after setFace starts the timer at the current time, so the first wait
            // counts from here.
            if (msecFaceUpdateTime == null)
                msecFaceUpdateTime = msecProgressTime;

            switch (currentFace)
            {
                case "neutral":
                    if (!isSetFace)
                    {
                        effect.Parameters["Texture"].SetValue(face_neutral);
                        isSetFace = true;
                    }
                    // Example: at index 0 the eyes stay open for more than 4000, half closed more
                    // than 50, closed more than 300, half closed more than 50, then open again
                    // with the next wait of 7000; after the seventh wait the index returns to 0.
                    switch (currentMabatakiState)
                    {
                        //between
                        case 0:
                            if (msecProgressTime - msecFaceUpdateTime > mabatakiDur[currentMabatakiIndex])
                            {
                                effect.Parameters["Texture"].SetValue(face_mabataki1);
                                currentMabatakiState++;
                                msecFaceUpdateTime = msecProgressTime;
                            }
                            break;

                        //wide
                        case 1:
                            if (msecProgressTime - msecFaceUpdateTime > mabataki1Dur)
                            {
                                effect.Parameters["Texture"].SetValue(face_mabataki2);
                                currentMabatakiState++;
                                msecFaceUpdateTime = msecProgressTime;
                            }
                            break;

                        //dot
                        case 2:
                            if (msecProgressTime - msecFaceUpdateTime > mabataki2Dur)
                            {
                                effect.Parameters["Texture"].SetValue(face_mabataki1);
                                currentMabatakiState++;
                                msecFaceUpdateTime = msecProgressTime;
                            }
                            break;

                        //wide
                        case 3:
                            if (msecProgressTime - msecFaceUpdateTime > mabataki1Dur)
                            {
                                effect.Parameters["Texture"].SetValue(face_neutral);
                                currentMabatakiState = 0;
                                currentMabatakiIndex++;
                                if (currentMabatakiIndex == mabatakiDur.Length)
                                    currentMabatakiIndex = 0;
                                msecFaceUpdateTime = msecProgressTime;
                            }
                            break;
                    }
                    break;

                case "smile":
                    if (!isSetFace)
                    {
                        effect.Parameters["Texture"].SetValue(face_smile);
                        isSetFace = true;
                    }
                    break;

                case "eat":
                    if (!isSetFace)
                    {
                        effect.Parameters["Texture"].SetValue(face_eat1_1);
                        isSetFace = true;
                    }
                    // Chew cycle: idle on face_eat1_1 for eatDur at the current index (1000, then
                    // 2000, then 800), then eat2, eat3 and eat2 for 50, 200 and 50, then back to
                    // eat1_1 with the next index.
                    switch (currentEatState)
                    {
                        case 0:
                            if (msecProgressTime - msecFaceUpdateTime > eatDur[currentEatIndex])
                            {
                                effect.Parameters["Texture"].SetValue(face_eat2);
                                currentEatState++;
                                msecFaceUpdateTime = msecProgressTime;
                            }
                            else
                            {
                                // Blinking runs only while idle between chews. Its own timer keeps
                                // counting through a chew, so a blink step that came due meanwhile
                                // fires on the first idle frame after the chew.
                                setEatMabatakiFace(effect, msecProgressTime);
                            }
                            break;

                        case 1:
                            if (msecProgressTime - msecFaceUpdateTime > eat2Dur)
                            {
                                effect.Parameters["Texture"].SetValue(face_eat3);
                                currentEatState++;
                                msecFaceUpdateTime = msecProgressTime;
                            }
                            break;

                        case 2:
                            if (msecProgressTime - msecFaceUpdateTime > eat3Dur)
                            {
                                effect.Parameters["Texture"].SetValue(face_eat2);
                                currentEatState++;
                                msecFaceUpdateTime = msecProgressTime;
                            }
                            break;

                        case 3:
                            if (msecProgressTime - msecFaceUpdateTime > eat2Dur)
                            {
                                effect.Parameters["Texture"].SetValue(face_eat1_1);
                                currentEatState = 0;
                                currentEatIndex++;
                                if (currentEatIndex == eatDur.Length)
                                    currentEatIndex = 0;
                                msecFaceUpdateTime = msecProgressTime;
                            }
                            break;
                    }
                    break;

                case "smileEat":
                    if (!isSetFace)
                    {
                        effect.Parameters["Texture"].SetValue(face_smile_eat1);
                        isSetFace = true;
                    }
                    // Same chew timing with the smile frames but without blinking; the eat
                    // counters are shared with eat, and setFace resets them for either face.
                    switch (currentEatState)
                    {
                        case 0:
                            if (msecProgressTime - msecFaceUpdateTime > eatDur[currentEatIndex])
                            {
                                effect.Parameters["Texture"].SetValue(face_smile_eat2);
                                currentEatState++;
                                msecFaceUpdateTime = msecProgressTime;
                            }
                            break;

                        case 1:
                            if (msecProgressTime - msecFaceUpdateTime > eat2Dur)
                            {
                                effect.Parameters["Texture"].SetValue(face_smile_eat3);
                                currentEatState++;
                                msecFaceUpdateTime = msecProgressTime;
                            }
                            break;

                        case 2:
                            if (msecProgressTime - msecFaceUpdateTime > eat3Dur)
                            {
                                effect.Parameters["Texture"].SetValue(face_smile_eat2);
                                currentEatState++;
                                msecFaceUpdateTime = msecProgressTime;
                            }
                            break;

                        case 3:
                            if (msecProgressTime - msecFaceUpdateTime > eat2Dur)
                            {
                                effect.Parameters["Texture"].SetValue(face_smile_eat1);
                                currentEatState = 0;
                                currentEatIndex++;
                                if (currentEatIndex == eatDur.Length)
                                    currentEatIndex = 0;
                                msecFaceUpdateTime = msecProgressTime;
                            }
                            break;
                    }
                    break;

                case "surprize":
                    if (!isSetFace)
                    {
                        effect.Parameters["Texture"].SetValue(face_surprize);
                        isSetFace = true;
                    }
                    break;

                case "surprizeClose":
                    if (!isSetFace)
                    {
                        effect.Parameters["Texture"].SetValue(face_surprize_close);
                        isSetFace = true;
                    }
                    break;

                case "sleep":
                    if (!isSetFace)
                    {
                        effect.Parameters["Texture"].SetValue(face_sleep);
                        isSetFace = true;
                    }
                    break;

                case "semiSleep":
                    if (!isSetFace)
                    {
                        effect.Parameters["Texture"].SetValue(face_semiSleep);
                        isSetFace = true;
                    }
                    // The eyes rest half closed for semiSleepMabatakiDur at the current index
                    // (4000 after setFace sets it to 0), then close for just over 50; the index is
                    // not moved here, so every wait reads the same entry.
                    switch (currentSemiSleepMabatakiState)
                    {
                        //between
                        case 0:
                            if (msecProgressTime - msecFaceUpdateTime > semiSleepMabatakiDur[currentSemiSleepMabatakiIndex])
                            {
                                effect.Parameters["Texture"].SetValue(face_sleep);
                                currentSemiSleepMabatakiState++;
                                msecFaceUpdateTime = msecProgressTime;
                            }
                            break;

                        //wide
                        case 1:
                            if (msecProgressTime - msecFaceUpdateTime > semiSleepMabatakiDur1)
                            {
                                effect.Parameters["Texture"].SetValue(face_semiSleep);
                                currentSemiSleepMabatakiState = 0;
                                msecFaceUpdateTime = msecProgressTime;
                            }
                            break;

                    }
                    break;
            }
        }

        /// <summary>
        /// Blink shown during eat, using the eat1 frames in place of the neutral ones. It shares
        /// currentMabatakiState and currentMabatakiIndex with the neutral blink, but times itself
        /// with msecEatMabatakiUpdateTime.
        /// </summary>
        protected void setEatMabatakiFace(Effect effect, double msecProgressTime)
        {
            // The first call after setFace("eat") starts the blink timer and shows the open-eyed
            // eat frame.
            if (msecEatMabatakiUpdateTime == null)
            {
                msecEatMabatakiUpdateTime = msecProgressTime;
                effect.Parameters["Texture"].SetValue(face_eat1_1);
            }

            switch (currentMabatakiState)
            {
                //between
                case 0:
                    if (msecProgressTime - msecEatMabatakiUpdateTime > mabatakiDur[currentMabatakiIndex])
                    {
                        effect.Parameters["Texture"].SetValue(face_eat1_2);
                        currentMabatakiState++;
                        msecEatMabatakiUpdateTime = msecProgressTime;
                    }
                    break;

                //wide
                case 1:
                    if (msecProgressTime - msecEatMabatakiUpdateTime > mabataki1Dur)
                    {
                        effect.Parameters["Texture"].SetValue(face_eat1_3);
                        currentMabatakiState++;
                        msecEatMabatakiUpdateTime = msecProgressTime;
                    }
                    break;

                //dot
                case 2:
                    if (msecProgressTime - msecEatMabatakiUpdateTime > mabataki2Dur)
                    {
                        effect.Parameters["Texture"].SetValue(face_eat1_2);
                        currentMabatakiState++;
                        msecEatMabatakiUpdateTime = msecProgressTime;
                    }
                    break;

                //wide
                case 3:
                    if (msecProgressTime - msecEatMabatakiUpdateTime > mabataki1Dur)
                    {
                        effect.Parameters["Texture"].SetValue(face_eat1_1);
                        currentMabatakiState = 0;
                        currentMabatakiIndex++;
                        if (currentMabatakiIndex == mabatakiDur.Length)
                            currentMabatakiIndex = 0;
                        msecEatMabatakiUpdateTime = msecProgressTime;
                    }
                    break;

            }
        }

        /// <summary>
        /// Draws each model mesh with the effects that Update already filled, skipping tool meshes
        /// for tools the figure is not holding.
        /// </summary>
        protected override void _drawFigure(SpriteBatch spriteBatch,Vector2 posDiff)
        {
            foreach (ModelMesh mesh in model.Meshes)
            {
                if (!isMeshNotDraw(mesh))
                {
                    foreach (Effect effect in mesh.Effects)
                    {
                        mesh.Draw();
                    }
                }
            }
        }

        /// <summary>
        /// True only for a tool mesh whose tool name is missing from currentTools; both halves of
        /// the tea mesh follow the single tea tool, and any mesh not listed is always drawn.
        /// </summary>
        protected bool isMeshNotDraw(ModelMesh mesh)
        {
            switch (mesh.Name)
            {
                case "manzyu_PM2":
                    if (!currentTools.Contains("manzyu"))
                        return true;
                    break;

                case "mizusashi_PM2":
                    if (!currentTools.Contains("mizusashi"))
                        return true;
                    break;

                case "stick_PM2":
                    if (!currentTools.Contains("stick"))
                        return true;
                    break;

                case "tea_up_PM2":
                    if (!currentTools.Contains("tea"))
                        return true;
                    break;

                case "tea_bottom_PM2":
                    if (!currentTools.Contains("tea"))
                        return true;
                    break;
            }
            return false;
        }

        /// <summary>
        /// When initialized, starts the clip for name from its first frame and clears the wrap
        /// count and the end flag; the base setAction runs in every case, also before
        /// initialization. Any name other than the four doubled ones must be a clip key in the
        /// model's skinning data.
        /// </summary>
        public override void setAction(string name)
        {
            if (isInitialized)
            {
                // Doubled names reuse the clip of their single form; they differ only in how many
                // wraps checkAnimationEnd and setDurationAction wait for.
                if (name.Equals("cock2"))
                {
                    clip = skinningData.AnimationClips["cock"];
                }
                else if (name.Equals("defaultToPush2"))
                {
                    clip = skinningData.AnimationClips["defaultToPush"];
                }
                else if (name.Equals("push2"))
                {
                    clip = skinningData.AnimationClips["push"];
                }
                else if (name.Equals("lookAround2"))
                {
                    clip = skinningData.AnimationClips["lookAround"];
                }
                else
                {
                    clip = skinningData.AnimationClips[name];
                }

                animationPlayer.StartClip(clip);
                animationNum = 0;
                isActionEnd = false;
            }
            base.setAction(name);
        }

        /// <summary>
        /// Clears the face timer and isSetFace, so the next updateFace shows the new face's base
        /// texture and times from that call. Counters of the faces that animate are reset: smileEat
        /// resets only the chew counters, while eat also resets the blink counters and blink timer
        /// it shares with neutral.
        /// </summary>
        public override void setFace(string name)
        {
            msecFaceUpdateTime = null;

            isSetFace = false;

            switch (name)
            {
                case "neutral":
                    currentMabatakiIndex = 0;
                    currentMabatakiState = 0;
                    break;

                case "smile":
                    break;

                case "eat":
                    currentEatIndex = 0;
                    currentEatState = 0;
                    currentMabatakiIndex = 0;
                    currentMabatakiState = 0;
                    msecEatMabatakiUpdateTime = null;
                    break;

                case "smileEat":
                    currentEatIndex = 0;
                    currentEatState = 0;
                    break;

                case "surprize":
                    break;

                case "surprizeClose":
                    break;

                case "sleep":
                    break;

                case "semiSleep":
                    currentSemiSleepMabatakiIndex = 0;
                    currentSemiSleepMabatakiState = 0;
                    break;
            }
            base.setFace(name);
        }
    }
}
