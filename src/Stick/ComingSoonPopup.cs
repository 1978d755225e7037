using UnityEngine;

namespace QuariRen.Stick
{
    public class ComingSoonPopup : Popup
    {
        [SerializeField] private GameObject ContentGO;
        /// <summary>
        /// The content shows only while the current level is the config's last level.
        /// </summary>
        public override void OnOpen()
        {
            ContentGO.SetActive(GameConfigManager.Instance.GameConfig.levelCount - 1 == GameManager.instance.GetCurrentLevelId());
        }
        public override void OnClose()
        {
        }
    }
}
