/*
 * Shows progress toward the month's clear target as a bar and a count, and lets the player collect
 * a hint reward when the gift is active. Refresh updates the label and month sprite, restarts the
 * bar animation, and enables the gift only when DailyPuzzle.Cleared is negative or equals the
 * target with fewer than three rewards taken. CoShow moves the bar from the last drawn count to
 * the new one; OnClickGift records a reward and grants the hint once the reward view calls back.
 */
using PriveLio;
using JabberwockyQuest;
using UnityEngine;

public class DailyPuzzleGauge : MonoBehaviour
{
    [SerializeField]
    tk2dSprite calendarDay;
    [SerializeField]
    tk2dSlicedSprite bar;
    [SerializeField]
    tk2dTextMesh label;
    [SerializeField]
    Breath labelBreath;
    [SerializeField]
    Breath giftBreath;
    [SerializeField]
    GameObject gift;
    [SerializeField]
    DailyPuzzlePlayButton playBtn;
    [SerializeField]
    SpecialLevelClear getReward;

    [SerializeField]
    float dur = 1.0f;
    /// <summary>
    /// Last count drawn by CoShow; the next animation starts from it.
    /// </summary>
    int cleared = 0;
    Coroutine coShow;
    /// <summary>
    /// Set by Refresh when the gift is active; read by the reward callback.
    /// </summary>
    bool minus = false;

    public void Refresh()
    {
        // The label first shows the previous count; CoShow writes the new one.
        label.text = cleared + "/" + DailyPuzzle.NeedToBeCleared;
        calendarDay.spriteName = DailyPuzzle.month == 1 ? "Jan" :
                          DailyPuzzle.month == 2 ? "Feb" :
                          DailyPuzzle.month == 3 ? "Mar" :
                          DailyPuzzle.month == 4 ? "Apr" :
                          DailyPuzzle.month == 5 ? "May" :
                          DailyPuzzle.month == 6 ? "Jun" :
                          DailyPuzzle.month == 7 ? "Jul" :
                          DailyPuzzle.month == 8 ? "Aug" :
                          DailyPuzzle.month == 9 ? "Sep" :
                          DailyPuzzle.month == 10 ? "Oct" :
                          DailyPuzzle.month == 11 ? "Nov" : "Dec";
        // Stop a running animation so two coroutines never write the bar at once.
        if (coShow != null)
            StopCoroutine(coShow);
        coShow = StartCoroutine(CoShow());
        gift.GetComponent<BoxCollider>().enabled = false;

        var rewardCount = DailyPuzzle.DailyPuzzleRewardCount;
        minus = false;
        if (DailyPuzzle.Cleared < 0 || (DailyPuzzle.Cleared == DailyPuzzle.NeedToBeCleared && rewardCount < 3))
        {
            labelBreath.Show();
            giftBreath.Show();
            gift.GetComponent<BoxCollider>().enabled = true;
            minus = true;
        }
        else
        {
            labelBreath.Stop();
            giftBreath.Stop();
        }
    }

    System.Collections.IEnumerator CoShow()
    {
        var rewardCount = DailyPuzzle.DailyPuzzleRewardCount;
        // All three rewards taken: show a full bar at once, leaving cleared unchanged.
        if (rewardCount == 3)
        {
            label.text = DailyPuzzle.NeedToBeCleared + "/" + DailyPuzzle.NeedToBeCleared;
            bar.dimensions = new Vector2(420, 35);
            yield break;
        }
        // Width maps a count to 30..420; e.g. with a target of 10, 4 cleared gives 30 + 156 = 186.
        float start = 30f + 390f * cleared / DailyPuzzle.NeedToBeCleared;
        cleared = DailyPuzzle.Cleared;
        if(cleared == 0)
        {
            bar.dimensions = new Vector2(30, 35);
            label.text = cleared + "/" + DailyPuzzle.NeedToBeCleared;
            yield break;
        }
        // A negative count draws an empty bar with a "10+" label.
        if (cleared < 0)
        {
            bar.dimensions = new Vector2(30, 35);
            label.text = "10+" + "/" + DailyPuzzle.NeedToBeCleared;
            yield break;
        }
        float end = 30f + 390f * cleared / DailyPuzzle.NeedToBeCleared;
        // Per-frame step so the growth takes about dur seconds at 60 frames a second; e.g. 186 to
        // 264 with dur 1 gives 1.3 per frame.
        float diff = (end - start) / dur / 60.0f;

        bar.dimensions = new Vector2(diff <= 0.0f ? end : start, 35);

        // The bar only ever grows with animation. A smaller value is set at once, with its label.
        if (diff <= 0.0f)
        {
            label.text = cleared + "/" + DailyPuzzle.NeedToBeCleared;
            yield break;
        }


        // Ends once the width reaches or passes end, so the last width can exceed end by less than
        // one step.
        while (start < end)
        {
            start += diff;
            bar.dimensions = new Vector2(start, 35);
            yield return null;
        }

        label.text = cleared + "/" + DailyPuzzle.NeedToBeCleared;
    }

    void OnClickGift()
    {
        // The count rises before the reward view opens; the hint is granted only in the callback.
        DailyPuzzle.DailyPuzzleRewardCount++;


        getReward.gameObject.SetActive(true);
        getReward.callback = () => {
            Wallet.Gain("hint", 1, "quest");
            getReward.gameObject.SetActive(false);
            playBtn.Refresh();
            Refresh();
            // minus here is the value Refresh just recomputed with the raised count, so the count
            // drops again only if the gift is still active, e.g. when Cleared is negative.
            if(minus && DailyPuzzle.DailyPuzzleRewardCount > 0)
            {
                DailyPuzzle.DailyPuzzleRewardCount--;
            }
        };
    }
}
