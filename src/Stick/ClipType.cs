namespace QuariRen.Stick 
{
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;
    
    /// <summary>
    /// Unity stores serialized enum fields by value, so add new clip kinds only at the end.
    /// The upper-case names are the auto-run tool's (TestAutoRun) names for the kinds they equal;
    /// STORY_INTRO equals StoryAction, so LastIntro keeps the value after it.
    /// </summary>
    public enum ClipType
    {
        StageIntro,
        CLIP_INTRO = StageIntro,
        Pass,
        RESULT_WIN = Pass,
        Fail,
        TOOL = Fail,
        ResetStage,
        ResetStory,
        StoryAction,
        CLIP = LastIntro,
        STORY_INTRO = StoryAction,
        LastIntro
    }
}
