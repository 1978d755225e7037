using QuariRen.Utility;
using UnityEngine;

namespace QuariRen.Stick
{
    /// <summary>
    /// Debug hook for screen capture. The level manager is serialized, so it is assigned in the
    /// Inspector rather than found at runtime.
    /// </summary>
    public class TestCaptureScreen : MonoBehaviour
    {
        [SerializeField]
        private LevelManager levelManager;
        private string fileName;
        private string fileSuffix;

        void Awake()
        {
        }

        private void Start()
        {
        }

        public void OnCaptureClick()
        {
        }
    }
}
