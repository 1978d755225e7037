using System;
using UnityEngine;
using UnityEngine.UI;

namespace QuariRen.Stick {
	/// <summary>
	/// Pages the scroll view one child of its content (one episode) at a time; only the page snapped
	/// to is shown, and each snap is reported to onEpisodeChanged.
	/// </summary>
	public class ScrollSnap : MonoBehaviour {
		[SerializeField] private ScrollRect scrollRect;
		public Action<int> onEpisodeChanged;
		private int page;

		public void Init(int startIndex) {
			SnapTo(startIndex);
		}

		public void NextPage() {
			if (page + 1 < scrollRect.content.childCount)
				SnapTo(page + 1);
		}

		public void PreviousPage() {
			if (page > 0)
				SnapTo(page - 1);
		}

		private void SnapTo(int index) {
			page = index;
			int pages = scrollRect.content.childCount;
			scrollRect.horizontalNormalizedPosition = pages > 1 ? (float)page / (pages - 1) : 0f;
			for (int i = 0; i < pages; i++)
				scrollRect.content.GetChild(i).gameObject.SetActive(i == page);

			if (onEpisodeChanged != null)
				onEpisodeChanged(page);
		}
	}
}
