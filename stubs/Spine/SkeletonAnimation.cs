// Stand-in for spine-unity's SkeletonAnimation: a skeleton whose AnimationState runs on the component's Update, scaled by timeScale.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : SkeletonRenderer
    {
        public float timeScale = 1f;

        AnimationState _state;

        public AnimationState state
        {
            get
            {
                if (_state == null) _state = NewState();
                return _state;
            }
        }

        void Awake()
        {
            if (_state == null) _state = NewState();
        }

        void Update()
        {
            state.Update(Time.deltaTime * timeScale);
        }

        // As in Spine, Reset makes a new AnimationState: handlers added to the old one are dropped.
        public override void Reset()
        {
            base.Reset();
            _state = NewState();
        }

        // A skeleton prefab names the animation it starts with; the stand-in cannot know it, so a new state
        // starts one unnamed, non-looping cycle on track 0 (it reports Complete and End unless replaced first).
        static AnimationState NewState()
        {
            AnimationState s = new AnimationState();
            s.SetAnimation(0, "", false);
            return s;
        }
    }
}
