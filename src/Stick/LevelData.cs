namespace QuariRen.Stick
{
    using System;

    [Serializable]
    public class LevelData
    {
        /// <summary>
        /// Every index here starts at zero when a new instance is created.
        /// </summary>
        public int LastProcessing, Current, LastWin, Count, MaxStageIndex, playedStageIndex;
    }
}
