namespace QuariRen.Stick 
{
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;
    
    /// <summary>
    /// Unity stores serialized enum fields by value, so add new clip kinds only at the end.
    /// </summary>
    public enum ClipType
    {
        StageIntro,
        Pass,
        Fail,
        ResetStage,
        ResetStory,
        StoryAction,
        LastIntro
    }
}
