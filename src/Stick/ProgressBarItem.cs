/*
 * Shows one step of a progress bar by swapping its image's sprite to match a ProgressBarItemType;
 * text and id are public for other code to fill in.
 */
using UnityEngine;
using UnityEngine.UI;

namespace QuariRen.Stick
{
    public class ProgressBarItem : MonoBehaviour
    {
        [SerializeField]
        private Sprite imageNormal;
        [SerializeField]
        private Sprite imagePass;
        [SerializeField]
        private Sprite imageFail;
        [SerializeField]
        private Image image;
        public Text text;

        public int id;

        /// <summary>
        /// Types other than Normal, Pass and Fail fall through the switch and leave the current
        /// sprite unchanged.
        /// </summary>
        public void OnChangeValue(ProgressBarItemType type) {
            switch (type)
            {
                case ProgressBarItemType.Normal:
                    image.sprite = imageNormal;
                    break;
                case ProgressBarItemType.Pass:
                    image.sprite = imagePass;
                    break;
                case ProgressBarItemType.Fail:
                    image.sprite = imageFail;
                    break;
            }
        }
    }
}
