/*
 * Game status and navigation enums, plus string constants for Unity tags, layer names and level
 * resource paths.
 */
namespace QuariRen.Stick
{
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Playing and NoWhere are 0, so unset fields of these types start with those values.
    /// </summary>
    public enum GameStatus
    {
        Playing, Win, Lose, StageWaiting
    }

    public enum Navigation
    {
        NoWhere, RestartLevel, ContinueStage, NextLevel, NextStage
    }

    public class ObjTag
    {
        /// <summary>
        /// These six are Unity's built-in tag names; the other tags must exist in the project's tag
        /// list.
        /// </summary>
        public const string Respawn = "Respawn", Finish = "Finish", EditorOnly = "EditorOnly";
        public const string MainCamera = "MainCamera", Player = "Player", GameController = "GameController";
        public const string ScrollRectTag = "ScrollRectTag";
        public const string _TagUICamera = "_TagUICamera", _TagCanvas = "_TagCanvas", ScrollButtonTag = "ScrollButtonTag";
        public const string Guard = "Guard";
        /// <summary>
        /// LevelPath is LevelFolder followed by "Level", so changing the folder needs both
        /// constants edited.
        /// </summary>
        public const string LevelPath = "LevelNormal/Level";
        public const string LevelFolder = "LevelNormal/";
        public const string PATHImageLevel = "";
    }
    public class ObjLayer
    {
        public const string PostProcessing = "PostProcessing", Ground = "Ground", Character = "Character", Editor = "Editor";
        public const string EndGame = "EndGame", Prop = "Prop", Item = "Item", Decorate = "Decorate", Guard="Guard";
        public const string Boss = "Boss";
        public const string BlowerEditor = "BlowerEditor";
    }
}
