/*
 * Shows one date tile: a star when DailyPuzzle reports the date cleared, otherwise the number in
 * blue or grey, and passes taps to the scene as a full date. Set builds its date from
 * DailyPuzzle's shared year and month.
 */
using PriveLio;
using JabberwockyQuest;
using System;
using UnityEngine;

public class DailyPuzzleDay : BMRecycler
{
    [SerializeField]
    TMPro.TextMeshPro dayLabel;
    [SerializeField]
    GameObject star;
    [SerializeField]
    GameObject choose;

    public DailyPuzzleSceneHandler dailyPuzzleScene;
    [NonSerialized]
    public int day;

    public void Set(int _day)
    {
        day = _day;
        var date = new DateTime(DailyPuzzle.year, DailyPuzzle.month, day);
        if(DailyPuzzle.IsDayClear(date))
        {
            dayLabel.text = string.Empty;
            star.SetActive(true);
        }
        else
        {
            star.SetActive(false);
            dayLabel.text = day.ToString();
            // Blue marks dates up to today and every date in an earlier month; grey marks later
            // dates, including whole future months.
            if (DateTime.Now.Year != DailyPuzzle.year || DateTime.Now.Month != DailyPuzzle.month)
            {
                dayLabel.color = IsElapsed ? new Color32(129, 129, 129, 255) : new Color32(131, 210, 255, 255);
            }
            else
            {
                dayLabel.color = day <= DateTime.Now.Day ? new Color32(131, 210, 255, 255) : new Color32(129, 129, 129, 255);
            }
        }
    }

    /// <summary>
    /// True when the shown month comes after the current one, e.g. now March and showing May of the
    /// same year.
    /// </summary>
    bool IsElapsed
    {
        get
        {
            if(DateTime.Now.Year != DailyPuzzle.year)
            {
                return DateTime.Now.Year < DailyPuzzle.year;
            }

            return DateTime.Now.Month < DailyPuzzle.month;
        }
    }

    public void Choose(bool isPick)
    {
        choose.SetActive(isPick);
    }

    void OnClick(tk2dUIItem item)
    {
        // Uses the day stored by Set with the current shared year and month.
        dailyPuzzleScene.ChooseDay(new DateTime(DailyPuzzle.year, DailyPuzzle.month, day));
    }
}
