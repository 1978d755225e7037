/*
 * ScriptableObject asset holding level progress counters and stage indices as plain integers.
 */
namespace QuariRen.Stick
{
    using UnityEngine;

    public class LevelData : ScriptableObject
    {
        public int LastProcessing, Current, LastWin, Count, MaxStageIndex, playedStageIndex;
    }
}
