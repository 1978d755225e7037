using UnityEngine;

namespace QuariRen.Stick
{
    public class ComingSoonPopup : Popup
    {
        [SerializeField] private GameObject ContentGO;
        /// <summary>
        /// The content shows only while the current level equals the configured attraction level.
        /// </summary>
        public override void OnOpen()
        {
            ContentGO.SetActive(ConfigsManager.Instance.GetStickBallConfig().AttractionLevel == cur_level);
        }
        public override void OnClose()
        {
        }
    }
}
