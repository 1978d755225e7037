/*
 * Enums, generic callback delegates and event delegate types for the stick game's actions and
 * events. ActionType names each kind of scripted action, and AnimType and LoopDirection qualify
 * animation and looping actions. The event delegates have no return value, and a few carry clip,
 * stage or index arguments.
 */
namespace QuariRen.Stick
{
    using UnityEngine;
    using UnityEngine.Events;
    using DG.Tweening;

    public enum AnimType
    {
        Loop,
        End
    }

    public enum LoopDirection
    {
        Horizontal,
        Vertical
    }

    /// <summary>
    /// Members take implicit values from 0 in order, so Anim is 0, None is 26 and Virbrate is 27.
    /// Values stored as numbers change if members are inserted or reordered.
    /// </summary>
    public enum ActionType
    {
        Anim,
        Move,
        Scale,
        Active,
        Fade,
        Rotation,
        FadeScene,
        ZoomCamera,
        Jump,
        Shake,
        ChangeOrderLayer,
        FadeSpine,
        KillAll,
        Init,
        MoveBy,
        MoveCombo,
        BgLoop,
        StopAction,
        BgLoopY,
        SoundIfExist,
        SoundRepeat,
        PlaySoundBg,
        ReturnSoundBg,
        ChangeSkinAnim,
        ResetAction,
        TimeScaleAnim,
        None,
        Virbrate
    }

    /// <summary>
    /// Three Callback overloads, distinguished by arity, take zero, one or two arguments.
    /// </summary>
    public delegate void Callback();

    public delegate void Callback<T>(T arg1);

    public delegate void Callback<T, U>(T arg1, U arg2);

    // Events carried by EventDispatcher, keyed by their delegate type.
    public delegate void FullscreenAdsShownEvent();
    public delegate void FullscreenAdsHiddenEvent();
    public delegate void BannerLoadedEvent();
    public delegate void IntersShowCompletedEvent();
    public delegate void MAXInitializedEvent();
    public delegate void FinishLoadingEvent();
    public delegate void ShowNoAdsPopupEvent();
    public delegate void ResetAllChooseItemButtonEvent();
    public delegate void StartAnimationEvent();
    public delegate void StopAnimationEvent();
    /// <summary>
    /// These pass the clip's index and its ClipType, so handlers can tell which clip is starting or
    /// ending.
    /// </summary>
    public delegate void TestClipStartEvent(int clipIndex, ClipType clipType);
    public delegate void TestClipEndEvent(int clipIndex, ClipType clipType);
    public delegate void TestStageStartEvent(StageController stage);
    public delegate void TestLevelWinEvent();
    public delegate void TestLevelLoseEvent();
    public delegate void StartNextStageEvent(int stageIndex);
}
