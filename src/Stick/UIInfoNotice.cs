/*
 * Shows a floating text notice that appears at a given local position, drifts up or down by a
 * tenth of the screen height, fades out over its last half second and then destroys its own
 * GameObject. ShowNotice resets color, text and position through ResetNotice before building the
 * DOTween sequence, so each instance plays only once; Init only hides it beforehand.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace QuariRen.Stick
{
	public class UIInfoNotice : MonoBehaviour
	{
        private const float END_Y_MULTIPLIER = 0.1f;
        private const float FADE_DURATION_TIME = 0.5f;
        public const float LONG_MOVE_DURATION_TIME = 3;
        public const float SHORT_DURATION_TIME = 1;

        [SerializeField] private Text notice;

        private Sequence sequence;

        public void Init()
        {
            gameObject.SetActive(false);
        }

        public void ShowNotice(float startX, float startY, string noticeText, NoticeFlyingDirection direction, float movingTime)
        {
            ResetNotice(startX, startY, noticeText);
            var incrementX = 0.0f;
            var incrementY = 0.0f;
            // Only Up and Down change the target, and incrementX stays 0, so a notice never moves
            // sideways and any other direction leaves it in place while it fades.
            switch(direction) {
                case NoticeFlyingDirection.Up:
                    incrementY = END_Y_MULTIPLIER * Screen.height;
                    break;
                case NoticeFlyingDirection.Down:
                    incrementY = -END_Y_MULTIPLIER * Screen.height;
                    break;
            }

            var endColor = new Color(notice.color.r, notice.color.g, notice.color.b, 0.0f);
            // With movingTime 3, the fade runs from 2.5 to 3 seconds, and the appended callback
            // then destroys the object.
            sequence = DOTween.Sequence()
                .Insert(0, GetComponent<RectTransform>().DOLocalMoveX(startX + incrementX, movingTime))
                .Insert(0, GetComponent<RectTransform>().DOLocalMoveY(startY + incrementY, movingTime))
                .Insert(movingTime - FADE_DURATION_TIME, notice.DOColor(endColor, FADE_DURATION_TIME))
                .AppendCallback(() => Destroy(gameObject));
            sequence.Play();
        }

        public void ShowNotice(string noticeText) {
            // On a 1080×1920 screen this starts at (-270, -192) and rises to y 0 over 3 seconds.
            ShowNotice(-0.25f * Screen.width, -0.1f * Screen.height, noticeText, NoticeFlyingDirection.Up, LONG_MOVE_DURATION_TIME);
        }

        private void ResetNotice(float startX, float startY, string noticeText)
        {
            // Alpha is forced back to 1 because the sequence fades it to 0.
            var startColor = new Color(notice.color.r, notice.color.g, notice.color.b, 1.0f);

            GetComponent<RectTransform>().localPosition = new Vector3(startX, startY, 0);
            notice.color = startColor;
            notice.text = noticeText;
            notice.SetAllDirty();
            gameObject.SetActive(true);
        }

        private void OnDestroy()
        {
        }
	}
}
