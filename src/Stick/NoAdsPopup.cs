using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0649

namespace QuariRen.Stick {
	/// <summary>
	/// Shows a text object for a set time and then hides it, calling an optional callback.
	/// </summary>
	public class NoAdsPopup : MonoBehaviour {
		/// <summary>
		/// The image background.
		/// </summary>
		[SerializeField]
		private Image imageBg;

		/// <summary>
		/// The text content.
		/// </summary>
		[SerializeField]
		private GameObject textContent;

		/// <summary>
		/// The time showed.
		/// </summary>
		[SerializeField]
		private float timeShowed;

		/// <summary>
		/// The size of the minimum scale.
		/// </summary>
		private Vector3 minScale;

		/// <summary>
		/// Show() popup.
		/// </summary>
		/// <param name="callback">Callback Showing() action.</param>
		public void Show(Action callback) {
			StartCoroutine(Showing(callback));
		}

		/// <summary>
		/// Showing() popup.
		/// </summary>
		/// <returns>Waiting for Showing() popup.</returns>
		/// <param name="callback">Callback Showing() action.</param>
		private IEnumerator Showing(Action callback) {
			// Reset the scale before each showing so every showing starts from the same size.
			textContent.transform.localScale = minScale;
			textContent.SetActive(true);

			// timeShowed is in seconds of scaled time, so a zero time scale delays the hide and
			// the callback.
			yield return new WaitForSeconds(timeShowed);

			textContent.SetActive(false);

			if (callback != null)
				callback();
		}
	}
}
