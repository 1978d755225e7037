namespace QuariRen.Stick
{
    using UnityEngine;
    using DG.Tweening;
    using System;
    /// <summary>
    /// Being serializable lets the clip controller and sprite be set in the Unity inspector when
    /// this is a field of a component.
    /// </summary>
    [Serializable]
    public class ChooseItem
    {
        public ClipController clipControl;
        public Sprite spriteItem;
        // A rewarded item is unlocked by watching a rewarded ad.
        public bool isRewarded;
    }
}
