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
            fileName = "Level";
            fileSuffix = ".png";
        }

        private void Start()
        {
        }

        // The file is named after the current level (Level1.png for the first), so a new capture of the
        // same level replaces the last.
        public void OnCaptureClick()
        {
            Debug.Log("Screen captured: " + ScreenCaptureHelper.Capture(fileName + (levelManager.CurrentLevel.id + 1) + fileSuffix));
        }
    }
}
