using System.Collections.Generic;
using System.Linq;
using QuariRen.Example;
using QuariRen.Stick;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace QuariRen.Tests
{
    public class ActionTests : GameTest
    {
        // An action as a clip holds it.
        static ActionController Action(ActionType type, float time, params GameObject[] targets)
        {
            var action = new GameObject(type.ToString()).AddComponent<ActionController>();
            (action.actionType, action.timeAction, action.goTarget, action.valueVectorTo3) = (type, time, targets.ToList(), Vector3.one);
            (action.CallBackEvent, action.LstSprite) = (new UnityEvent(), new List<SpriteRenderer>());
            return action;
        }

        static SkeletonAnimation Skeleton()
        {
            var data = new SkeletonData(("run", 0.5f), ("wave", 2));
            data.Skins.Add(new Skin("red"));
            var anim = new GameObject("Hero").AddComponent<SkeletonAnimation>();
            anim.skeletonDataAsset = SkeletonDataAsset.Create(data);
            return anim;
        }

        static (Vector3, Vector3, Vector3) Pose(GameObject go) => (go.transform.localPosition, go.transform.localEulerAngles, go.transform.localScale);

        [Fact]
        public void MovesRotationsJumpsAndScalesReachTheirTargetsAfterTheDelay()
        {
            GameObject a = new GameObject("A"), b = new GameObject("B");
            b.transform.localPosition = new Vector3(5, 0);
            ActionController move = Action(ActionType.Move, 1, a, b);
            (move.valueVectorTo, move.timeDelay) = (new Vector3(2, 3), 0.5f);
            move.OnAction();
            Host.Run(0.5f);
            Assert.Equal(Vector3.zero, a.transform.localPosition);
            Host.Run(1.1f);
            Assert.Equal(a.transform.localPosition, b.transform.localPosition);

            var jump = Action(ActionType.Jump, 1, a);
            (jump.valueVectorTo, jump.jumpPower, jump.numJump) = (new Vector3(4, 3), 2, 1);
            jump.OnAction();
            Host.Run(0.55f);
            Assert.True(a.transform.localPosition.y > 4.5f);
            foreach (var (type, to) in new[] { (ActionType.MoveBy, new Vector3(1, 1)), (ActionType.Rotation, new Vector3(0, 0, 90)), (ActionType.Scale, Vector3.one * 2) })
            {
                var action = Action(type, 0.5f, b);
                action.valueVectorTo = to;
                action.OnAction();
            }
            Host.Run(0.6f);
            Assert.Equal(new Vector3(4, 3), a.transform.localPosition);
            Assert.Equal((new Vector3(3, 4), new Vector3(0, 0, 90), Vector3.one * 2), Pose(b));

            var combo = Action(ActionType.MoveCombo, 0.5f, a);
            combo.valueVectorTo2 = new Vector3(0, 0, 45);
            combo.OnAction();
            Action(ActionType.Init, 0, b).OnAction();
            Host.Run(0.6f);
            Assert.Equal((Vector3.zero, new Vector3(0, 0, 45), Vector3.one), Pose(a));
            Assert.Equal((Vector3.zero, Vector3.zero, Vector3.one), Pose(b));
        }

        [Fact]
        public void FadesChangeSpritesAndSkeletonsAndTheSceneFadeStartsTheLevel()
        {
            var sprite = new GameObject("Cover").AddComponent<SpriteRenderer>();
            sprite.color = Color.clear;
            var scene = Action(ActionType.FadeScene, 0.5f);
            (scene.timeDuration, scene.LstSprite) = (1, new List<SpriteRenderer> { sprite });
            int fades = 0;
            GameEvent.ActionFadeScene += () => fades++;
            scene.OnAction();
            Host.Run(0.6f);
            Assert.Equal((1, 1f), (fades, sprite.color.a));
            Host.Run(1.6f);
            Assert.Equal(0f, sprite.color.a);

            var fade = Action(ActionType.Fade, 0.5f);
            (fade.LstSprite, fade.valueFloatTo) = (scene.LstSprite, 0.5f);
            var spine = Action(ActionType.FadeSpine, 0.5f);
            (spine.animationGO, spine.valueFloatTo) = (Skeleton(), 0.25f);
            fade.OnAction();
            spine.OnAction();
            Host.Run(0.6f);
            Assert.Equal((0.5f, 0.25f), (sprite.color.a, spine.animationGO.skeleton.A));
        }

        [Fact]
        public void SpineActionsPlayAnimationsSwapSkinsAndSetTheSpeed()
        {
            SkeletonAnimation hero = Skeleton();
            hero.timeScale = 0.5f;
            var anim = Action(ActionType.Anim, 0);
            (anim.animationGO, anim.nameAnim, anim.isSetMixForAnim, anim.valueAnimMix) = (hero, "run", true, 0.3f);
            (anim.HaveAnimTrack1, anim.nameAnimTrack1) = (true, "wave");
            var skin = Action(ActionType.ChangeSkinAnim, 0);
            (skin.animationGO, skin.nameSkin) = (hero, "red");
            anim.OnAction();
            skin.OnAction();
            Host.Run(0.1f);
            TrackEntry run = hero.state.GetCurrent(0);
            Assert.Equal(("run", true, 0.3f, "wave"), (run.Animation.Name, run.Loop, run.MixDuration, hero.state.GetCurrent(1).Animation.Name));
            Assert.Equal(("red", 1f), (hero.skeleton.Skin.Name, hero.timeScale));
            var speed = Action(ActionType.TimeScaleAnim, 0);
            (speed.animationGO, speed.timeScaleAnim) = (hero, 0.5f);
            speed.OnAction();
            Host.Run(0.1f);
            Assert.Equal(0.5f, hero.timeScale);
        }

        [Fact]
        public void TheCameraZoomsAndShakesBackToItsPlace()
        {
            Scene.Build();
            var zoom = Action(ActionType.ZoomCamera, 0.5f);
            zoom.valueFloatTo = 3;
            var shake = Action(ActionType.Shake, 0.5f);
            (shake.valueFloatTo, shake.vibrato, shake.randomness) = (0.5f, 10, 90);
            zoom.OnAction();
            shake.OnAction();
            Host.Run(0.3f);
            Assert.NotEqual(Vector3.zero, Camera.main.transform.localPosition);
            Host.Run(0.4f);
            Assert.Equal((3f, Vector3.zero), (Camera.main.orthographicSize, Camera.main.transform.localPosition));
        }

        [Fact]
        public void SoundActionsPlayLoopStopAndSwapTheMusic()
        {
            Scene.Build();
            (SectionSettings.SoundEnable, SectionSettings.MusicEnable) = (true, true);
            var step = Action(ActionType.SoundRepeat, 0);
            (step.audioClip, step.countLoop) = (AudioClip.Create("step", 0.2f), -1);
            var theme = Action(ActionType.PlaySoundBg, 0);
            theme.audioClip = AudioClip.Create("chase", 30);
            step.OnAction();
            theme.OnAction();
            Host.Run(1);
            bool Playing(string clip) => SoundController.instance.GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip.name == clip);
            Assert.True(Playing("step") && Playing("chase"));

            step.StopAction();
            Action(ActionType.ReturnSoundBg, 0).OnAction();
            var ding = Action(ActionType.SoundIfExist, 0);
            ding.audioClip = AudioClip.Create("ding", 1);
            ding.OnAction();
            Host.Run(0.1f);
            Assert.Equal((false, true, true), (Playing("step"), Playing("ding"), Playing("bg_episode_1")));
        }

        [Fact]
        public void ActiveOrderKillStopResetAndSkipControlTheirTargets()
        {
            GameObject a = new GameObject("A"), b = new GameObject("B");
            b.AddComponent<SpriteRenderer>();
            var order = Action(ActionType.ChangeOrderLayer, 0, b);
            order.valueIntTo = 7;
            ActionController move = Action(ActionType.Move, 1, b);
            (move.valueVectorTo, move.easeType) = (new Vector3(10, 0), DG.Tweening.Ease.Linear);
            move.transform.SetParent(a.transform);
            int called = 0;
            move.CallBackEvent.AddListener(() => called++);
            order.OnAction();
            move.OnAction();
            Action(ActionType.Active, 0, a).OnAction();
            Host.Run(1.1f);
            Assert.Equal((false, 7, 1), (a.activeSelf, b.GetComponent<SpriteRenderer>().sortingOrder, called));

            b.transform.localPosition = Vector3.zero;
            move.OnAction();
            Host.Run(0.5f);
            Action(ActionType.KillAll, 0, a).OnAction();
            Host.Run(1);
            float stoppedAt = b.transform.localPosition.x;
            move.OnAction();
            Host.Run(1.1f);
            Assert.InRange(stoppedAt, 1, 9);
            Assert.Equal((stoppedAt, 1), (b.transform.localPosition.x, called));

            var restart = Action(ActionType.ResetAction, 0);
            restart.targetAction = move;
            restart.OnAction();
            Host.Run(0.5f);
            move.OnSkipAction();
            Assert.Equal(10f, b.transform.localPosition.x);
            var stop = Action(ActionType.StopAction, 0);
            stop.targetAction = move;
            stop.OnAction();
            Host.Run(0.1f);
            move.OnAction();
            Host.Run(1.1f);
            Assert.Equal(1, called);
        }

        [Fact]
        public void ABackgroundLoopScrollsItsTilesAndWrapsThem()
        {
            var bg = new GameObject("Bg");
            for (int i = 0; i < 3; i++)
            {
                var tile = new GameObject("Tile" + i);
                tile.transform.SetParent(bg.transform);
                tile.transform.localPosition = new Vector3(i * 10, 1);
            }
            var loop = Action(ActionType.BgLoop, 0, bg);
            (loop.valueFloatTo, loop.valueVectorTo) = (-10, new Vector3(10, 0));
            loop.OnAction();
            Host.Run(1.5f);
            float[] xs = bg.transform.Cast<Transform>().Select(t => (float)System.Math.Round(t.localPosition.x)).ToArray();
            Assert.Equal(new[] { 15f, -5f, 5f }, xs);
        }

        [Fact]
        public void CharactersAndLoopCallbacksPauseOnTheStopAnimationEvent()
        {
            var joy = new GameObject("Couple").AddComponent<JoyCharacterController>();
            joy.lstAnimation.Add(Skeleton());
            var loop = new GameObject("Loop").AddComponent<ActionLoopController>();
            (loop.PlayOnAwake, loop.CallBackEvent) = (true, new UnityEvent());
            int called = 0;
            loop.CallBackEvent.AddListener(() => called++);
            loop.gameObject.SetActive(false);
            loop.gameObject.SetActive(true);
            EventDispatcher.GetEvent<StopAnimationEvent>()();
            Host.Run(2);
            Assert.Equal((0f, 0), (joy.lstAnimation[0].timeScale, called));
            EventDispatcher.GetEvent<StartAnimationEvent>()();
            Host.Run(1.6f);
            Assert.Equal((1f, 1), (joy.lstAnimation[0].timeScale, called));
        }
    }
}
