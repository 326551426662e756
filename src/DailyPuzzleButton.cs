/*
 * Shows or hides the main-menu daily puzzle entry: with fewer than 30 cleared levels it shows the
 * lock, otherwise a rest-star badge when DailyPuzzle.RestStars is above zero.
 */
using UnityEngine;
using PriveLio.Diagnostics;

public class DailyPuzzleButton : MonoBehaviour
{
    [SerializeField]
    private GameObject locked;

    [SerializeField]
    private GameObject restStars;

    [SerializeField]
    private tk2dTextMesh restStarLabel;

    public void Show()
    {
        this.gameObject.SetActive(true);

        locked.SetActive(IsLocked);
        restStars.SetActive(!IsLocked && DailyPuzzle.RestStars > 0);
        restStarLabel.text = DailyPuzzle.RestStars.ToString();
    }

    public void Hide(){
        this.gameObject.SetActive(false);
    }

    public bool IsLocked { get { return PackageManager.ClearedLevelCount < 30 ; } }
}
