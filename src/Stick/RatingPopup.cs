/*
 * Star rating popup. OnOpen resets the star buttons and slides the BgData panel in. OnRating
 * highlights the chosen stars and marks the rating as done. Five stars requests an in-app review
 * and, from its callback, moves on to the thank-you view; any other rating slides the panel out
 * and hides. OnCloseThankyou makes the main content active again before hiding.
 */
using System.Collections.Generic;
using DG.Tweening;
using Google.Play.Review;
using UnityEngine;
using UnityEngine.UI;

namespace QuariRen.Stick {
	public class RatingPopup : Popup {
		[SerializeField] private GameObject ContentGO;
		[SerializeField] private GameObject ContentGoThankyou;
		[SerializeField] private List<GameObject> ListButton;
		public override void OnOpen() {
			for (int i = 0; i < ListButton.Count; i++) {
				ListButton[i].transform.localScale = Vector3.one;
			}

			// A child named BgData must exist under ContentGO, as must imgStar_hilight under each
			// button.
			var tranBgData = ContentGO.transform.Find("BgData").transform;

			tranBgData.localPosition = new Vector3(600f, 0f, 0f);
			// The panel waits 0.25 seconds, then slides in from 600 units right over 0.2 seconds,
			// on fixed update and independent of the time scale.
			DOTween.Sequence()
				.AppendInterval(0.25f)
				.Append(tranBgData.DOLocalMoveX(0f, 0.2f))
				.SetUpdate(UpdateType.Fixed, true);

			foreach (var rating in ListButton) {
				rating.transform.Find("imgStar_hilight").gameObject.SetActive(false);
			}
		}

		public void OnOpenThankyou() {
			ContentGO.SetActive(false);
			ContentGoThankyou.SetActive(true);

			// Star 1 plays at 0 seconds, its inner star pops to 1.2x at 0.6 and returns to 1x at
			// 0.75; stars 2 and 3 start at 1.2 and 2 seconds with the same offsets.
			DOTween.Sequence()
				.InsertCallback(0f, () => ContentGoThankyou.transform.Find("icon_star/imgStarMain_001").GetComponent<Animation>().Play())
				.Insert(0.6f, ContentGoThankyou.transform.Find("icon_star/imgStarMain_001/imgStar_001").transform.DOScale(Vector3.one * 1.2f, 0.05f))
				.Insert(0.75f, ContentGoThankyou.transform.Find("icon_star/imgStarMain_001/imgStar_001").transform.DOScale(Vector3.one * 1f, 0.05f))

				.InsertCallback(1.2f, () => ContentGoThankyou.transform.Find("icon_star/imgStarMain_002").GetComponent<Animation>().Play())
				.Insert(1.8f, ContentGoThankyou.transform.Find("icon_star/imgStarMain_002/imgStar_002").transform.DOScale(Vector3.one * 1.2f, 0.05f))
				.Insert(1.95f, ContentGoThankyou.transform.Find("icon_star/imgStarMain_002/imgStar_002").transform.DOScale(Vector3.one * 1f, 0.05f))

				.InsertCallback(2f, () => ContentGoThankyou.transform.Find("icon_star/imgStarMain_003").GetComponent<Animation>().Play())
				.Insert(2.6f, ContentGoThankyou.transform.Find("icon_star/imgStarMain_003/imgStar_003").transform.DOScale(Vector3.one * 1.2f, 0.05f))
				.Insert(2.75f, ContentGoThankyou.transform.Find("icon_star/imgStarMain_003/imgStar_003").transform.DOScale(Vector3.one * 1f, 0.05f));
		}

		public void OnCloseThankyou() {
			ContentGO.SetActive(true);
			ContentGoThankyou.SetActive(false);

			Hide();
		}

		/// <summary>
		/// star must not exceed the button count; with star 3, buttons 0 to 2 light up and bounce
		/// from 1.2x back to 1x.
		/// </summary>
		public void OnRating(int star) {
			for (int i = 0; i < ListButton.Count; i++)
				ListButton[i].transform.Find("imgStar_hilight").gameObject.SetActive(false);

			for (int i = 0; i < star; i++) {
				var starObject = ListButton[i];
				starObject.transform.Find("imgStar_hilight").gameObject.SetActive(true);
				starObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
				starObject.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f).SetEase(Ease.OutBounce);
			}

			SectionSettings.HasRate = true;
			var isWin = star == 5;
			if (isWin) {
				// The thank-you transition runs only when the review request invokes this
				// callback.
				GameManager.instance.RequestInAppReview(() => {
					DOTween.Sequence()
						.Insert(0f, ContentGO.transform.Find("BgData").DOLocalMoveX(1200f, 0.2f))
						.Insert(0.3f, ContentGO.transform.Find("BgData").GetComponent<RectTransform>().DOSizeDelta(new Vector2(1300f, 1300f), 0.1f))
						.Insert(0.2f, ContentGO.GetComponent<Graphic>().DOFade(0f, 0.2f))
						.InsertCallback(0.3f, () => OnOpenThankyou());
				});
			}
			else if (isWin == false) {
				DOTween.Sequence()
					.Insert(0f, ContentGO.transform.Find("BgData").DOLocalMoveX(1200f, 0.2f))
					.Insert(0.2f, ContentGO.GetComponent<Graphic>().DOFade(0f, 0.2f))
					.InsertCallback(0.2f, () => {
						Hide();
					});
			}
		}
	}
}
