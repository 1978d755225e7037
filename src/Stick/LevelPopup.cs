/*
 * Level selection popup that builds one group of up to ten level items per episode inside a scroll
 * snap and shows the selected episode's name, description and cover. OnOpen builds the items once
 * through InitData and on later opens only redraws them, then sets the unlock boundary and starts
 * the scroll snap at PopupEpIndex. Episode changes from the scroll snap go to changeEpisode, which
 * sets the description button, the covers and the texts.
 */
using System.Collections.Generic;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace QuariRen.Stick {
	/// <summary>
	/// This class used Scroll Snap implement.
	/// </summary>
	public class LevelPopup : Popup {
		[SerializeField] private ScrollSnap scrollSnap;
		[SerializeField] private GameObject ContentGO;
		[SerializeField] private Transform tranContentGrouplevel;
		[SerializeField] private GameObject goGroupLevel;
		/// <summary>
		/// Holds the created level item clones, not the episode groups; once it is non-null, OnOpen
		/// treats the items as already built.
		/// </summary>
		private List<GameObject> itemGroupLevels;
		private List<GameObject> lstItemLevel;
		[SerializeField] private GameObject goItemLevel;
		[SerializeField] [Header("context of Popup Des Episode")] private GameObject DesEpisodeGO;
		[SerializeField] private Text txtDesCriptionEpisode;
		[SerializeField] [Space] private Text TextEpisode;
		[SerializeField] private Image ImgEpisodeCurrent;
		[SerializeField] private Image ImgEpisodeNew;
		[SerializeField] private Sprite CoverEpisodeLock;
		[SerializeField] [Space] private List<string> ListNameEpisode;
		[SerializeField] private List<string> ListDesEpisode;
		[SerializeField] private List<Sprite> ListCoverEpisode;
		[SerializeField] private List<Sprite> ListCoverLevel;
		private const string DescriptionFormat = "ep_{0}";
		private const string TitleEpisodeFormat = "Episode_{0}";
		private const float WinBannerSlideSpeed = 0.5f;
		private int totalLevelNum;
		private int indexEpisode;
		private int startIndexEpisode;
		/// <summary>
		/// Cover slide tween, killed before a new slide starts and on open and close so an old
		/// slide does not run alongside a new one.
		/// </summary>
		private Sequence sequence;
		private Sequence sequenceTextDes;
		public static int PopupEpIndex;
		public static int PopupLvIndex;

		// Opens the popup, active or not, at the given episode.
		public static void ShowByEp(int ep) {
			PopupEpIndex = ep;
			FindObjectOfType<LevelPopup>(true).Show();
		}

		public override void OnOpen() {
			if (sequenceTextDes != null)
				sequenceTextDes.Kill();

			if (sequence != null)
				sequence.Kill();

			scrollSnap.onEpisodeChanged = changeEpisode;
			// The first open builds the items from LevelManager's levels; later opens reuse them
			// and redraw each ItemLevel, inactive ones included, from its stored level data.
			if (itemGroupLevels == null)
				InitData(LevelManager.Instance.Levels);
			else
				foreach (ItemLevel item in tranContentGrouplevel.GetComponentsInChildren<ItemLevel>(true))
					item.UpdateDisplay(item.levelData);

			int level = GameManager.instance.GetCurrentLevelId();
			// Episodes hold ten levels each, so levels 0 to 9 are in episode 0 and level 23 is in
			// episode 2. The popup opens at the episode given to ShowByEp.
			startIndexEpisode = (int)(level / 10);
			// startIndexEpisode is updated just above because changeEpisode and the cover logic
			// compare episodes against it.
			scrollSnap.Init(PopupEpIndex);
		}

		public override void OnClose() {
			if (sequenceTextDes != null)
				sequenceTextDes.Kill();

			if (sequence != null)
				sequence.Kill();
		}

		public override void OnSelectLevelInLevelPopup() {
			SoundController.instance.PlayBgCustomEpisode(GameManager.instance.GetCurrentLevelId());
		}

		private void changeEpisode(int idepisode) {
			if (CheckIndexEpisodeUnlock(idepisode))
				DesEpisodeGO.GetComponent<Button>().enabled = true;
			else
				DesEpisodeGO.GetComponent<Button>().enabled = false;

			ImageCover(idepisode);
			NameEpisode(idepisode);
		}

		private void NameEpisode(int idepisode) {
			// A null translation for Episode_N or ep_N falls back to the serialized list at the
			// same index, so those lists need an entry for each episode whose keys are missing.
			if (LocalizationManager.GetTranslation(string.Format(TitleEpisodeFormat, idepisode)) != null)
				TextEpisode.text = LocalizationManager.GetTranslation(string.Format(TitleEpisodeFormat, idepisode));
			else
				TextEpisode.text = ListNameEpisode[idepisode];

			if (LocalizationManager.GetTranslation(string.Format(DescriptionFormat, idepisode)) != null)
				txtDesCriptionEpisode.text = LocalizationManager.GetTranslation(string.Format(DescriptionFormat, idepisode));
			else
				txtDesCriptionEpisode.text = ListDesEpisode[idepisode];
		}

		private void ImageCover(int idepisode) {
			if (!CheckIndexEpisodeUnlock(idepisode))
				SetCoverEpisode(idepisode, ImgEpisodeCurrent);

			ChangeImageCover(idepisode);
		}

		private void ChangeImageCover(int idepisode) {
			// Picks the incoming cover from the previous episode held in indexEpisode. With
			// startIndexEpisode 2: coming from episode 0 or 1 gives cover 0; going back from 2 to
			// 1 gives cover 2; going forward from 3 to 4 gives episode 3's cover, which is the
			// lock sprite because 3 is past 2.
			if (indexEpisode == 0 || indexEpisode < startIndexEpisode)
				ImgEpisodeNew.sprite = ListCoverEpisode[0];
			else if (indexEpisode > idepisode)
				ImgEpisodeNew.sprite = ListCoverEpisode[startIndexEpisode];
			else
				SetCoverEpisode(idepisode - 1, ImgEpisodeNew);

			indexEpisode = idepisode;
			// Both images are reset each time so the slide starts from the same spots: the current
			// cover leaves 2400 units to the right while the new one enters from 2400 units to the
			// left, both over 0.5 seconds with mirrored cubic eases.
			ImgEpisodeCurrent.transform.localPosition = Vector3.zero;
			ImgEpisodeNew.transform.localPosition = new Vector3(-2400f, 0, 0);

			if (sequence != null) sequence.Kill();

			float win_banner_slide_speed = WinBannerSlideSpeed;
			sequence = DOTween.Sequence()
				.Insert(0f, ImgEpisodeCurrent.rectTransform.DOLocalMoveX(2400f, win_banner_slide_speed).SetEase(Ease.InCubic))
				.Insert(0f, ImgEpisodeNew.rectTransform.DOLocalMoveX(0f, win_banner_slide_speed).SetEase(Ease.OutCubic));
		}

		private void SetCoverEpisode(int idepisode, Image image) {
			if (CheckIndexEpisodeUnlock(idepisode))
				image.sprite = ListCoverEpisode[idepisode];
			else
				image.sprite = CoverEpisodeLock;
		}

		/// <summary>
		/// An episode is unlocked when it is not past the current level's episode; at level 23,
		/// episodes 0 to 2 are unlocked and 3 is not. Negative indexes also count as unlocked.
		/// </summary>
		public bool CheckIndexEpisodeUnlock(int idepisode) {
			return idepisode <= startIndexEpisode;
		}

		public void InitData(List<Level> levels) {
			totalLevelNum = levels.Count;

			float fTotalNum = totalLevelNum;
			// A partial last episode counts too: 25 levels build 3 episodes, the last with 5 items.
			int numEpisode = Mathf.CeilToInt(fTotalNum / 10f);

			if (itemGroupLevels == null)
				itemGroupLevels = new List<GameObject>();

			if (lstItemLevel == null)
				lstItemLevel = new List<GameObject>();

			// Makes the last unlocked entry in the list the current level; FindLastIndex gives -1
			// when no level is unlocked.
			LevelManager.Instance.UpdateCurrentLevel(levels.FindLastIndex(l => l.unlocked));
			goGroupLevel.SetActive(true);
			int snapLevel = GameManager.instance.GetCurrentLevelId();
			int curEpisode = (int)snapLevel / 10;

			for (int i = 0; i < ListCoverEpisode.Count; i++)
				if (i == curEpisode) ImgEpisodeCurrent.sprite = ListCoverEpisode[i];

			int levelIndex = 0;
			for (int episode = 0; episode < numEpisode; episode++) {
				// One group is cloned per episode under the content transform. Scale is set after
				// SetParent, which by default keeps the world transform.
				GameObject parentLevel = Instantiate(goGroupLevel, new Vector3(0, 0, 0), Quaternion.identity);
				parentLevel.transform.SetParent(tranContentGrouplevel);
				parentLevel.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
				parentLevel.SetActive(true);

				// Stops at ten items or when the levels run out, so only the last group can be
				// short.
				for (int i = 0; i < 10 && levelIndex < totalLevelNum; i++) {
					// levelIndex counts from 1, so item i of episode e shows level e*10+i+1.
					levelIndex++;

					GameObject tmpItemLevel = Instantiate(goItemLevel, new Vector3(0, 0, 0), Quaternion.identity);
					tmpItemLevel.name = "EpisodeLevel" + levelIndex;
					var scripLevelCTL = tmpItemLevel.GetComponent<ItemLevel>();
					scripLevelCTL.popup = this;
					scripLevelCTL.UpdateDisplay(levels[levelIndex - 1]);
					tmpItemLevel.transform.SetParent(parentLevel.transform);
					tmpItemLevel.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
					tmpItemLevel.SetActive(true);
					itemGroupLevels.Add(tmpItemLevel);
				}
			}
		}
		public void OnShowPopupDesEpisodeButtonClick() {
			if (sequenceTextDes != null) sequenceTextDes.Kill();

			DesEpisodeGO.SetActive(true);
			DesEpisodeGO.transform.localPosition = new Vector3(0, -1920f, 0);

			sequenceTextDes = DOTween.Sequence()
				.Insert(0f, DesEpisodeGO.transform.DOLocalMoveY(0f, 0.5f));
		}

		public void OnClosePopupDesEpisodeButtonClick() {
			if (sequenceTextDes != null)
				sequenceTextDes.Kill();

			// The panel is deactivated at 0.35 seconds, before its 0.5 second slide down ends.
			sequenceTextDes = DOTween.Sequence()
				.Insert(0f, DesEpisodeGO.transform.DOLocalMoveY(-1920f, 0.5f))
				.InsertCallback(0.35f, () => DesEpisodeGO.SetActive(false));
		}
	}
}
