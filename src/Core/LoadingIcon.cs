/*
 * Holds separate Android and iOS loading icon objects assigned in the Inspector.
 */
using UnityEngine;

namespace QuariRen.Core
{
    public class LoadingIcon : MonoBehaviour
    {
        // Fields
        [SerializeField] private GameObject androidLoadingIcon;
        [SerializeField] private GameObject iOSLoadingIcon;
    }
}
