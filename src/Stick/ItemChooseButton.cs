/*
 * One pickable item in the stage choice. It holds its ChooseItem and sprite, gives press feedback
 * and reports clicks. A click raises the item-chosen event with the button's ID, and the owning
 * popup uses it to dim the other buttons. The fail and success coroutines show result markers, and
 * ResetItem clears them and restores the highlight. ID, chooseItem and currentPopup are filled in
 * by the popup when it builds the button.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace QuariRen.Stick
{
    public class ItemChooseButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        [HideInInspector] public int ID;
        [HideInInspector] public ChooseItem chooseItem;
        [HideInInspector] public ChooseStagePopup currentPopup;
        
        [SerializeField][Space(10)] private Image currentImage;
        [SerializeField] private GameObject maskBlur;
        [SerializeField] private GameObject FailCollect;
        [SerializeField] private GameObject SuccessCollect;
        [SerializeField] private GameObject highLightObject;
        
        /// <summary>
        /// Scale captured in Start. Press and release tween relative to it, so repeated presses do
        /// not shrink the item step by step.
        /// </summary>
        private Vector3 originalScale;
        
        private bool isTweening = false;
        private void Start()
        {
            originalScale = transform.localScale;
        }

        /// <summary>
        /// Keeps the item and shows its sprite.
        /// </summary>
        public void OnSetUpItem(ChooseItem item)
        {
            chooseItem = item;
            currentImage.sprite = item.spriteItem;
        }

        private void OnItemChosen()
        {
            HandleItemChosen();
        }

        private void HandleItemChosen()
        {
            StartCoroutine(OnChooseSuccess());
        }

        public void OnItemUnSelected()
        {
            DeactivateItem();
        }

        /// <summary>
        /// Shows the fail marker for 0.3 s, then hides it. It only runs when started with
        /// StartCoroutine, as the popup does.
        /// </summary>
        public IEnumerator OnChooseFail()
        {
            FailCollect.SetActive(true);
            
            yield return new WaitForSeconds(0.3f);
            
            FailCollect.SetActive(false);
        }

        /// <summary>
        /// Turns the success marker on and leaves it on until ResetItem. The single yield ends the
        /// coroutine one frame later.
        /// </summary>
        public IEnumerator OnChooseSuccess()
        {
            SuccessCollect.SetActive(true);
            
            yield return null;
        }

        /// <summary>
        /// Pressed look: the blur mask over a slightly smaller item, until the pointer is up.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            maskBlur.SetActive(true);
            // Scales to 0.9 of the captured scale over 0.1 s. A scale of (1,1,1) becomes
            // (0.9,0.9,0.9).
            transform.DOScale(originalScale * 0.9f, 0.1f);
        }

        /// <summary>
        /// An unselected item loses its highlight; ResetItem gives it back.
        /// </summary>
        private void DeactivateItem()
        {
            highLightObject.SetActive(false);
        }

        /// <summary>
        /// Undoes every state the other methods set: markers off, highlight back on, object active.
        /// </summary>
        public void ResetItem()
        {
            FailCollect.SetActive(false);
            SuccessCollect.SetActive(false);
            highLightObject.SetActive(true);
            this.gameObject.SetActive(true);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            maskBlur.SetActive(false);
            // Returns to the captured scale over 0.1 s, ending the press look that OnPointerDown
            // started.
            transform.DOScale(originalScale, 0.1f);
        }

        /// <summary>
        /// Reports the pick by ID: the shown popup and the stage that offered the items hear it.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            GameEvent.Gameplay.TriggerItemChosen(ID);
        }

        #region DEBUG

        public void Test_ActiveItem()
        {
            
        }

        #endregion
    }
}
