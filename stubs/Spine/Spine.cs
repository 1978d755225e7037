// Stand-in for the Spine runtime: skeleton data built by the host (animation names and durations, skins)
// and the animation-state bookkeeping over time (tracks, queued entries, Complete); no bones, no rendering.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Spine
{
    public class Animation(string name, float duration)
    {
        public string Name { get; } = name;
        public float Duration { get; } = duration;
    }

    public class Skin(string name)
    {
        public string Name { get; } = name;
    }

    public class SkeletonData(params (string name, float duration)[] animations)
    {
        public List<Animation> Animations { get; } = animations.Select(a => new Animation(a.name, a.duration)).ToList();
        public List<Skin> Skins { get; } = new List<Skin>();

        public Animation FindAnimation(string animationName) => Animations.Find(a => a.Name == animationName);
        public Skin FindSkin(string skinName) => Skins.Find(s => s.Name == skinName);
    }

    public class Skeleton(SkeletonData data)
    {
        public SkeletonData Data { get; } = data;
        public Skin Skin { get; private set; }
        public float A { get; set; } = 1;

        public void SetSkin(string skinName) => Skin = Data.FindSkin(skinName) ?? throw new ArgumentException("Skin not found: " + skinName);
        public void SetSkin(Skin newSkin) => Skin = newSkin;
        public void SetToSetupPose()
        {
        }
    }

    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class TrackEntry(Animation animation, bool loop)
    {
        internal TrackEntry next;
        internal float start;
        int completed;

        public Animation Animation { get; } = animation ?? throw new ArgumentNullException(nameof(animation));
        public bool Loop { get; } = loop;
        public float TrackTime { get; internal set; }
        public float TrackEnd => Loop ? float.MaxValue : Animation.Duration;
        public float MixDuration { get; set; }
        public event TrackEntryDelegate Complete;

        // Raises Complete once for each time the animation has reached its end (within float error) and not yet reported it.
        internal bool RaiseComplete()
        {
            float d = Animation.Duration, t = TrackTime + 0.0001f;
            int ends = t < d ? 0 : Loop && d > 0 ? (int)(t / d) : 1;
            if (completed >= ends) return false;
            completed++;
            Complete?.Invoke(this);
            return true;
        }
    }

    public class AnimationState(SkeletonData data)
    {
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;
        public void ClearTracks() => tracks.Clear();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) => SetAnimation(trackIndex, Find(animationName), loop);

        public TrackEntry SetAnimation(int trackIndex, Animation animation, bool loop)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            return tracks[trackIndex] = new TrackEntry(animation, loop);
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) => AddAnimation(trackIndex, Find(animationName), loop, delay);

        // Queued after the track's last entry: it starts when that entry has played `delay` seconds, or if
        // delay <= 0 when it ends (a looping one: at the end of its current loop). On an empty track it starts after `delay`.
        public TrackEntry AddAnimation(int trackIndex, Animation animation, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex), entry;
            if (last == null)
            {
                entry = SetAnimation(trackIndex, animation, loop);
                entry.TrackTime = -Math.Max(delay, 0);
                return entry;
            }
            while (last.next != null) last = last.next;
            float d = last.Animation.Duration;
            entry = new TrackEntry(animation, loop);
            entry.start = delay > 0 ? delay : last.Loop && d > 0 ? ((int)(Math.Max(last.TrackTime, 0) / d) + 1) * d : d;
            return last.next = entry;
        }

        // Moves every track on by delta seconds: Complete at each end, then the queued entry once its start is reached.
        internal void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null) continue;
                entry.TrackTime += delta;
                while (i < tracks.Count && tracks[i] == entry)
                {
                    if (entry.RaiseComplete()) continue;
                    if (entry.next == null || entry.TrackTime + 0.0001f < entry.next.start) break;
                    entry.next.TrackTime = entry.TrackTime - entry.next.start;
                    tracks[i] = entry = entry.next;
                }
            }
        }

        Animation Find(string animationName) => data.FindAnimation(animationName) ?? throw new ArgumentException("Animation not found: " + animationName);
    }
}
