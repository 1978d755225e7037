/*
 * Base for popups: Show activates the object and then calls OnOpen, and Hide calls OnClose before
 * deactivating; subclasses override the hooks they need.
 */
using UnityEngine;

namespace QuariRen.Stick {
	public class Popup : MonoBehaviour {
		public PopupID popupID;

		public virtual void OnOpen() { }

		public virtual void OnClose() { }

		public void Show() {
			gameObject.SetActive(true);
			OnOpen();
		}

		public void Hide() {
			OnClose();
			gameObject.SetActive(false);
		}

		public virtual void OnSelectLevelInLevelPopup() { }

		public virtual void UpdateDisplay(ItemLevel item) { }

		public virtual bool IsOpening() {
			return false;
		}
	}
}
