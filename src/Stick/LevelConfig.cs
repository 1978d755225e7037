/*
 * Maps a level index to the name of its serialized GameObject; an index outside the array throws.
 */
using UnityEngine;

namespace QuariRen.Stick
{
    [CreateAssetMenu]
    public class LevelConfig : ScriptableObject
    {
        [SerializeField] private GameObject[] levelObjects;

        public string GetLevelName(int levelId)
        {
            return levelObjects[levelId].name;
        }
    }
}
