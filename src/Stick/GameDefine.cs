/*
 * Enums for progress bar item states, notice flying direction and popup identifiers, each starting
 * at zero.
 */
namespace QuariRen.Stick
{
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;

    public enum ProgressBarItemType
    {
        Normal, Pass, Fail
    }

    public enum NoticeFlyingDirection
    {
        Up, Down
    }

    public enum PopupID
    {
        None, LEVELS_POPUP
    }
}
