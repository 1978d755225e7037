using System;

namespace QuariRen.Stick
{
    /// <summary>
    /// The named game events: each nested class holds its events and the Trigger methods that
    /// raise them.
    /// </summary>
    public static class GameEvent
    {
        public static class IAP
        {
            public static event Action<string> PurchasedProduct;

            public static void TriggerPurchasedProduct(string productId) => PurchasedProduct?.Invoke(productId);
        }

        public static class UserData
        {
            public static event Action UserFailCountChangeEvent;

            public static void TriggerUserFailCountChange() => UserFailCountChangeEvent?.Invoke();
        }

        public static event Action ActionFadeScene;

        public static class UIManager
        {
            public static event Action SkipIntroButtonEvent;
            public static event Action<bool> ActiveSkipIntroEvent;
            public static event Action<int, int> ShowProgressBarEvent;
            public static event Action<ProgressBarItemType> ChangeProgressBarEvent;
            public static event Action ShowMenuEvent;
            public static event Action ShowGameEvent;
            public static event Action TapScreenToStartEvent;

            public static void TriggerSkipIntroButton() => SkipIntroButtonEvent?.Invoke();

            public static void TriggerActiveSkipIntro(bool active) => ActiveSkipIntroEvent?.Invoke(active);

            public static void TriggerShowProgressBar(int count, int levelId) => ShowProgressBarEvent?.Invoke(count, levelId);

            public static void TriggerChangeProgressBar(ProgressBarItemType type) => ChangeProgressBarEvent?.Invoke(type);

            public static void TriggerShowMenu() => ShowMenuEvent?.Invoke();

            public static void TriggerShowGame() => ShowGameEvent?.Invoke();

            public static void TriggerTapScreenToStart() => TapScreenToStartEvent?.Invoke();
        }

        public static void TriggerActionFadeScene() => ActionFadeScene?.Invoke();

        public static class Gameplay
        {
            // The item with this ID was chosen in the choose popup.
            public static event Action<int> ItemChosenEvent;
            // The stage goes on (true) after the fail popup's rewarded ad.
            public static event Action<bool> PlayerContinueEvent;
            // The current level is played again, so the fail popup stops offering to continue.
            public static event Action RestartCurrentLevelEvent;

            public static void TriggerItemChosen(int itemId) => ItemChosenEvent?.Invoke(itemId);

            public static void TriggerPlayerContinue(bool isContinue) => PlayerContinueEvent?.Invoke(isContinue);

            public static void TriggerRestartCurrentLevel() => RestartCurrentLevelEvent?.Invoke();

            // The last clip of the level passed (true: he is saved) or a clip failed (true: she is saved).
            public static event Action<bool> LevelWinEvent;
            public static event Action<bool> LevelLoseEvent;

            public static void TriggerLevelWin(bool isSaveHim) => LevelWinEvent?.Invoke(isSaveHim);

            public static void TriggerLevelLose(bool isSaveHer) => LevelLoseEvent?.Invoke(isSaveHer);
        }

        public static class Popups
        {
            // The win popup was left idle: the level list opens.
            public static event Action OpenLevelListEvent;

            public static void TriggerOpenLevelList() => OpenLevelListEvent?.Invoke();
        }
    }
}
