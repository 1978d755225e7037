// Stand-in for the platform's game-center sign-in: there is no game center here, so the player is
// simply signed in.
using UnityEngine;

public class GameCenterManager
{
    public static readonly GameCenterManager shared = new GameCenterManager();

    public void SetOpenGameCenterPopup(bool open)
    {
    }

    public void SetPauseStatus(bool paused)
    {
    }

    public void AuthenticateUser()
    {
        Debug.Log("[GameCenter] player signed in");
    }
}
