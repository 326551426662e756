/*
 * Implements the scene interface with empty handlers, so entering, leaving and escape do nothing
 * here.
 */
using UnityEngine;

public class SplashSceneHandler : MonoBehaviour, IGameScene {
    public void OnEnterScene(object packIdx)
    {
    }

    public void OnLeaveScene()
    {
    }

    public void DoDataExchange()
    {
    }

    private void OnEscape()
    {
    }
}
