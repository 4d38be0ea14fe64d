// Stand-in for the skinned-model sample library (SkinnedModel) that Figure3DXMotion uses:
// the clips by name, read from a model's Tag, and a player that advances a clip's time, wraps it
// when it loops, and poses the bones from the clip's keyframes.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace SkinnedModel
{
    public class Keyframe
    {
        public int Bone;
        public TimeSpan Time;
        public Matrix Transform;
    }

    public class AnimationClip
    {
        public TimeSpan Duration;
        /// <summary>
        /// Sorted by time.
        /// </summary>
        public List<Keyframe> Keyframes = new List<Keyframe>();
    }

    public class SkinningData
    {
        public Dictionary<string, AnimationClip> AnimationClips = new Dictionary<string, AnimationClip>();
        public List<Matrix> BindPose = new List<Matrix>();
        public List<Matrix> InverseBindPose = new List<Matrix>();
        /// <summary>
        /// The parent of each bone; bone 0 is the root.
        /// </summary>
        public List<int> SkeletonHierarchy = new List<int>();
    }

    public class AnimationPlayer
    {
        private readonly SkinningData skinningData;
        private AnimationClip clip;
        private TimeSpan currentTime;
        private readonly Matrix[] boneTransforms;
        private readonly Matrix[] worldTransforms;
        private readonly Matrix[] skinTransforms;

        public AnimationPlayer(SkinningData _skinningData)
        {
            skinningData = _skinningData;
            boneTransforms = new Matrix[skinningData.BindPose.Count];
            worldTransforms = new Matrix[skinningData.BindPose.Count];
            skinTransforms = new Matrix[skinningData.BindPose.Count];
        }

        public TimeSpan CurrentTime
        {
            get { return currentTime; }
        }

        public void StartClip(AnimationClip _clip)
        {
            clip = _clip;
            currentTime = TimeSpan.Zero;
        }

        /// <summary>
        /// Advances the clip by time; past its end the time wraps to the start when loop is set
        /// and stays at the end otherwise. Then poses the bones under rootTransform.
        /// </summary>
        public void Update(TimeSpan time, bool loop, Matrix rootTransform)
        {
            currentTime += time;
            if (currentTime >= clip.Duration)
            {
                if (loop && clip.Duration > TimeSpan.Zero)
                    currentTime = TimeSpan.FromTicks(currentTime.Ticks % clip.Duration.Ticks);
                else
                    currentTime = clip.Duration;
            }

            skinningData.BindPose.CopyTo(boneTransforms, 0);
            foreach (Keyframe keyframe in clip.Keyframes)
            {
                if (keyframe.Time > currentTime)
                    break;
                boneTransforms[keyframe.Bone] = keyframe.Transform;
            }

            for (int bone = 0; bone < boneTransforms.Length; bone++)
            {
                Matrix parent = bone == 0 ? rootTransform : worldTransforms[skinningData.SkeletonHierarchy[bone]];
                worldTransforms[bone] = boneTransforms[bone] * parent;
                skinTransforms[bone] = skinningData.InverseBindPose[bone] * worldTransforms[bone];
            }
        }

        public Matrix[] GetSkinTransforms()
        {
            return skinTransforms;
        }
    }

    /// <summary>
    /// Reads a SkinningData: the clips (name, duration in ticks, keyframes of bone, ticks and
    /// matrix), then each bone's bind pose, inverse bind pose and parent.
    /// </summary>
    public class SkinningDataReader : ContentTypeReader<SkinningData>
    {
        protected override SkinningData Read(ContentReader input, SkinningData existingInstance)
        {
            SkinningData data = new SkinningData();
            int clipCount = input.ReadInt32();
            for (int i = 0; i < clipCount; i++)
            {
                string name = input.ReadString();
                AnimationClip clip = new AnimationClip();
                clip.Duration = TimeSpan.FromTicks(input.ReadInt64());
                int keyframeCount = input.ReadInt32();
                for (int j = 0; j < keyframeCount; j++)
                {
                    Keyframe keyframe = new Keyframe();
                    keyframe.Bone = input.ReadInt32();
                    keyframe.Time = TimeSpan.FromTicks(input.ReadInt64());
                    keyframe.Transform = input.ReadMatrix();
                    clip.Keyframes.Add(keyframe);
                }
                data.AnimationClips.Add(name, clip);
            }
            int boneCount = input.ReadInt32();
            for (int i = 0; i < boneCount; i++)
            {
                data.BindPose.Add(input.ReadMatrix());
                data.InverseBindPose.Add(input.ReadMatrix());
                data.SkeletonHierarchy.Add(input.ReadInt32());
            }
            return data;
        }
    }
}
