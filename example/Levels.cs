// The placeholder level prefabs, as the game's level prefabs would hold them: a story intro, two
// stages of three items each (stage 1: one pass, two fails; stage 2: a pass, a fail and a rewarded
// pass) and blank skeletons whose animations carry the names the code plays. The story clip plays
// as the story starts (it shows nothing). Each stage's second clip is its pass, named with the pass
// item's index and a B first: the mark from which the auto-run tool (TestAutoRun) reads the answer.
using System.Collections.Generic;
using QuariRen.Stick;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;

namespace QuariRen.Example
{
    public static class Levels
    {
        public const float ClipTime = 1f;

        // Registers "LevelNormal/Level1" ... and returns the prefabs in level order.
        public static GameObject[] Register(int count)
        {
            var prefabs = new GameObject[count];
            for (int n = 1; n <= count; n++)
                prefabs[n - 1] = Host.RegisterPrefab(ObjTag.LevelPath + n, Build);
            return prefabs;
        }

        static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static void Build(GameObject level)
        {
            LevelController controller = level.AddComponent<LevelController>();
            controller.countStageShowInLevel = 2;
            var characters = Child(level, "Characters").AddComponent<JoyCharacterController>();
            SkeletonAnimation him = Skeleton(characters.gameObject, "Him"), her = Skeleton(characters.gameObject, "Her");
            characters.lstAnimation.AddRange(new[] { him, her });

            var story = Child(level, "StoryStage").AddComponent<StoryStageController>();
            GameObject intro = Child(story.gameObject, "Intro");
            Action(intro, "IntroWalk", him, "walk", 1.5f);
            story.Set("lstGoParentAction", new List<GameObject> { intro });
            ClipController storyClip = Clip(story, "StoryClip", ClipType.StoryAction, her, "idle", null);
            storyClip.GetComponentInChildren<ActionController>().actionType = ActionType.None;
            controller.Set("storyActionClip", storyClip);
            story.storyStartEvent = new UnityEvent();
            story.storyStartEvent.AddListener(controller.StartStoryAction);

            StageController stage1 = Stage(level, 0), stage2 = Stage(level, 1);
            stage1.lstChooseItem = new List<ChooseItem>
            {
                Item(Clip(stage1, "0B_Stage1Pass", ClipType.Pass, him, "happy", stage2), "item_rope"),
                Item(Clip(stage1, "Stage1FailA", ClipType.Fail, her, "cry", null), "item_balloon"),
                Item(Clip(stage1, "Stage1FailB", ClipType.Fail, him, "cry", null), "item_umbrella")
            };
            ClipController pass = Clip(stage2, "0B_Stage2Pass", ClipType.Pass, her, "happy", null);
            ClipController rewarded = Clip(stage2, "Stage2Rewarded", ClipType.Pass, her, "happy", null);
            rewarded.gameObject.AddComponent<ClipRewardedController>();
            stage2.lstChooseItem = new List<ChooseItem>
            {
                Item(pass, "item_ladder"),
                Item(Clip(stage2, "Stage2Fail", ClipType.Fail, him, "cry", null), "item_candle"),
                Item(rewarded, "item_jetpack", true)
            };
        }

        static SkeletonAnimation Skeleton(GameObject parent, string name)
        {
            var data = new SkeletonData(("idle", 1), ("walk", 1.5f), ("scared", ClipTime), ("happy", ClipTime), ("cry", ClipTime),
                (AnimationKeys.CELEBRATE_JUMPING_1, 1), (AnimationKeys.CELEBRATE_JUMPING_2, 1), (AnimationKeys.SIT_CELEBRATE, 1),
                (AnimationKeys.END_HELLO, 1), (AnimationKeys.HELLO_BLINK, 1), (AnimationKeys.EMOTION_HAPPY_BLINK, 1),
                (AnimationKeys.EMOTION_LOVE_BLINK, 1), (AnimationKeys.EMOTION_WINK_BLINK, 1));
            SkeletonAnimation skeleton = Child(parent, name).AddComponent<SkeletonAnimation>();
            skeleton.skeletonDataAsset = SkeletonDataAsset.Create(data);
            skeleton.AnimationName = "idle";
            return skeleton;
        }

        static StageController Stage(GameObject level, int id)
        {
            StageController stage = Child(level, "Stage" + (id + 1)).AddComponent<StageController>();
            stage.id = id;
            stage.timeDelay = 0.2f;
            stage.Set("stageIntroClip", Clip(stage, "Stage" + (id + 1) + "Intro", ClipType.StageIntro, null, "scared", null));
            return stage;
        }

        // A clip whose one action plays an animation; the action's callback ends the clip.
        static ClipController Clip(Component stage, string name, ClipType type, SkeletonAnimation actor, string anim, StageController next)
        {
            ClipController clip = Child(stage.gameObject, name).AddComponent<ClipController>();
            clip.clipType = type;
            clip.Set("nextStage", next).Set("isSaveHer", type == ClipType.Fail);
            ActionController action = Action(clip.gameObject, name + "Action", actor ?? stage.transform.parent.Find("Characters/Her").GetComponent<SkeletonAnimation>(), anim, ClipTime);
            action.CallBackEvent = new UnityEvent();
            action.CallBackEvent.AddListener(clip.OnEndClip);
            return clip;
        }

        static ActionController Action(GameObject parent, string name, SkeletonAnimation actor, string anim, float time)
        {
            ActionController action = Child(parent, name).AddComponent<ActionController>();
            action.actionType = ActionType.Anim;
            action.animType = AnimType.End;
            action.animationGO = actor;
            action.nameAnim = anim;
            action.timeAction = time;
            return action;
        }

        static ChooseItem Item(ClipController clip, string sprite, bool isRewarded = false) =>
            new ChooseItem { clipControl = clip, spriteItem = UnityEngine.Sprite.Create(sprite), isRewarded = isRewarded };
    }
}
