// Stand-in for the Spine runtime: its Unity side (SkeletonDataAsset, SkeletonAnimation moved on each
// Update by Time.deltaTime * timeScale) and the inspector attributes; no rendering.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        SkeletonData skeletonData;

        public static SkeletonDataAsset Create(SkeletonData data)
        {
            var asset = CreateInstance<SkeletonDataAsset>();
            asset.skeletonData = data;
            return asset;
        }

        public SkeletonData GetSkeletonData(bool quiet) => skeletonData;
    }

    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public bool loop = true;
        public float timeScale = 1;
        [SerializeField] string animationName;
        AnimationState animationState;
        Skeleton skel;

        public AnimationState AnimationState => state;
        public AnimationState state
        {
            get
            {
                Initialize();
                return animationState;
            }
        }
        public Skeleton Skeleton => skeleton;
        public Skeleton skeleton
        {
            get
            {
                Initialize();
                return skel;
            }
        }

        public string AnimationName
        {
            get => state.GetCurrent(0)?.Animation.Name;
            set => state.SetAnimation(0, animationName = value, loop);
        }

        // Built on first use from the asset; the serialized animationName plays on track 0.
        void Initialize()
        {
            if (animationState != null) return;
            SkeletonData data = skeletonDataAsset?.GetSkeletonData(true) ?? new SkeletonData();
            skel = new Skeleton(data);
            animationState = new AnimationState(data);
            if (!string.IsNullOrEmpty(animationName)) animationState.SetAnimation(0, animationName, loop);
        }

        // A copy made by Instantiate builds its own state from the copied fields.
        void Awake() => animationState = null;

        void Update() => state.Update(Time.deltaTime * timeScale);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SpineAnimation : Attribute
    {
        public string dataField;
        public bool includeNone;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SpineSkin : Attribute
    {
    }
}
