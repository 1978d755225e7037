/*
 * Settings popup with sound, music and vibration toggles. OnOpen slides the content in and gives
 * each toggle the on or off sprite that matches SectionSettings. Each click handler flips its
 * setting and repaints its button; the sound and music handlers also switch SoundController.
 * isShow is true between OnOpen and OnClose.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0649

namespace QuariRen.Stick {
	public class SettingPopup : Popup {
		[SerializeField] private GameObject soundEnableObj;
		[SerializeField] private GameObject musicEnableObj;
		[SerializeField] private GameObject vibrateEnableObj;
		[SerializeField] private GameObject content;
		[SerializeField] private Sprite sprOnButton, sprOffButton;
		public bool isShow;

		public override void OnOpen() {
			isShow = true;
			// Content starts 540 units right, waits 0.25 seconds, then moves to 0 over 0.2 seconds
			// on fixed update, independent of the time scale.
			content.transform.localPosition = new Vector3(540f, 0f, 0f);
			DOTween.Complete(content);
			DOTween.Sequence()
				.AppendInterval(0.25f)
				.Append(content.transform.DOLocalMoveX(0f, 0.2f))
				.SetUpdate(UpdateType.Fixed, true);

			if (SectionSettings.SoundEnable)
				soundEnableObj.GetComponent<Button>().image.sprite = sprOnButton;
			else
				soundEnableObj.GetComponent<Button>().image.sprite = sprOffButton;

			if (SectionSettings.MusicEnable)
				musicEnableObj.GetComponent<Button>().image.sprite = sprOnButton;
			else
				musicEnableObj.GetComponent<Button>().image.sprite = sprOffButton;

			if (SectionSettings.VibrateEnable)
				vibrateEnableObj.GetComponent<Button>().image.sprite = sprOnButton;
			else
				vibrateEnableObj.GetComponent<Button>().image.sprite = sprOffButton;
		}

		public override void OnClose() {
			isShow = false;
		}

		public void OnSoundButtonClick() {
			SectionSettings.SoundEnable = !SectionSettings.SoundEnable;

			if (SectionSettings.SoundEnable) {
				soundEnableObj.GetComponent<Button>().image.sprite = sprOnButton;
				SoundController.instance.TurnSound(true);
			}
			else {
				soundEnableObj.GetComponent<Button>().image.sprite = sprOffButton;
				SoundController.instance.TurnSound(false);
			}
		}

		public void OnMusicButtonClick() {
			SectionSettings.MusicEnable = !SectionSettings.MusicEnable;

			if (SectionSettings.MusicEnable) {
				musicEnableObj.GetComponent<Button>().image.sprite = sprOnButton;
				SoundController.instance.TurnMusicBackGround(true);
			}
			else {
				musicEnableObj.GetComponent<Button>().image.sprite = sprOffButton;
				SoundController.instance.TurnMusicBackGround(false);
			}
		}

		public void OnVibrateButtonClick() {
			SectionSettings.VibrateEnable = !SectionSettings.VibrateEnable;

			// Only the stored setting and the sprite change here; no SoundController call is made.
			if (SectionSettings.VibrateEnable)
				vibrateEnableObj.GetComponent<Button>().image.sprite = sprOnButton;
			else
				vibrateEnableObj.GetComponent<Button>().image.sprite = sprOffButton;
		}
	}
}
