/*
 * Lays out a month grid of pooled day tiles for the year and month held in DailyPuzzle, labels it,
 * and shows the arrows that step between months. Display fills 31 tiles once, then places each
 * date by weekday column and week row, with the row spacing chosen by how many rows the month
 * needs. The arrow handlers change the shared DailyPuzzle month first, then redraw, pick a day in
 * the scene and refresh the gauge.
 */
using System;
using System.Collections.Generic;
using JabberwockyQuest;
using UnityEngine;

public class DailyPuzzleCalendar : MonoBehaviour
{
    [SerializeField]
    Transform dayRoot;
    [SerializeField]
    DailyPuzzleSceneHandler dailyPuzzleScene;

    [SerializeField]
    TMPro.TextMeshPro yearLabel;
    [SerializeField]
    TMPro.TextMeshPro monthLabel;

    [SerializeField]
    GameObject leftArrow;
    [SerializeField]
    GameObject rightArrow;

    [SerializeField]
    DailyPuzzleGauge gauge;

    /// <summary>
    /// Holds 31 tiles, enough for any month; the tile for date d sits at index d - 1.
    /// </summary>
    public List<DailyPuzzleDay> dayList = new List<DailyPuzzleDay>();

    int FirstDayOfWeek
    {
        get
        {
            return (int)new DateTime(DailyPuzzle.year, DailyPuzzle.month, 1).DayOfWeek;
        }
    }

    int LastDayOfMonth
    {
        get
        {
            return DateTime.DaysInMonth(DailyPuzzle.year, DailyPuzzle.month);
        }
    }

    /// <summary>
    /// True when the last date falls in row 5, so the month spans six rows.
    /// </summary>
    bool Is6Row
    {
        get
        {
            return GetCoordi(LastDayOfMonth).y == (3 + 2);
        }
    }

    /// <summary>
    /// True when the last date falls in row 3: a 28-day month starting on Sunday, e.g. date 28 on
    /// Saturday gives (28 - 6) / 7 = 3.
    /// </summary>
    bool Is4Row
    {
        get
        {
            return GetCoordi(LastDayOfMonth).y == (1 + 2);
        }
    }

    public void Display()
    {
        // Tiles come from the pool only on the first call; later calls reuse them.
        if (dayList.Count == 0)
        {
            for(int i = 0; i < 31; i++)
            {
                dayList.Add(BMPool.GetItem("dailyPuzzleDay", dayRoot).GetComponent<DailyPuzzleDay>());
            }
        }

        for (int i = 1; i <= LastDayOfMonth; i++)
        {
            var day = dayList[i - 1];
            day.gameObject.SetActive(true);
            day.Set(i);
            day.dailyPuzzleScene = dailyPuzzleScene;
            day.transform.localPosition = GetPos(GetCoordi(i));
        }

        // Hide the tiles past the month's end, e.g. 29 to 31 in a 28-day February.
        for (int i = (LastDayOfMonth + 1); i <= 31; i++)
        {
            dayList[i - 1].gameObject.SetActive(false);
        }

        yearLabel.text = DailyPuzzle.year.ToString();
        monthLabel.text = DailyPuzzle.month == 1 ? "January" :
                          DailyPuzzle.month == 2 ? "February" :
                          DailyPuzzle.month == 3 ? "March" :
                          DailyPuzzle.month == 4 ? "April" :
                          DailyPuzzle.month == 5 ? "May" :
                          DailyPuzzle.month == 6 ? "June" :
                          DailyPuzzle.month == 7 ? "July" :
                          DailyPuzzle.month == 8 ? "August" :
                          DailyPuzzle.month == 9 ? "September" :
                          DailyPuzzle.month == 10 ? "October" :
                          DailyPuzzle.month == 11 ? "November" : "December";

        // With cheats on, both arrows stay visible, so paging has no bound.
        var isFirst = (DailyPuzzle.year == DailyPuzzle.StartYear && DailyPuzzle.month == DailyPuzzle.StartMonth) && !Player.EnableCheat;
        var isLast = DateTime.Now.Year == DailyPuzzle.year && DateTime.Now.Month == DailyPuzzle.month && !Player.EnableCheat;
        leftArrow.SetActive(!isFirst);
        rightArrow.SetActive(!isLast);
    }

    Vector2 GetCoordi(int day)
    {
        var date = new DateTime(DailyPuzzle.year, DailyPuzzle.month, day);
        var dow = (int)date.DayOfWeek;
        // Row is (day - weekday) / 7, truncated, plus one when the month starts on Tuesday or
        // later, because then the first Sunday comes before day 7 and the division alone would
        // give 0; e.g. a month starting Tuesday puts day 6, a Sunday, at 6 / 7 = 0, plus 1, so row
        // 1.
        var row = (int)((day - (int)(date.DayOfWeek)) / 7.0f) + ((FirstDayOfWeek > 1) ? 1 : 0);
        // A date in the first week has day - weekday of 1 or less, and it may be negative (day 1
        // on Saturday gives -5), so it is forced to row 0.
        if ((day - (int)(date.DayOfWeek)) <= 1)
            row = 0;
        return new Vector2(dow, row);
    }

    Vector3 GetPos(Vector2 coordi)
    {
        // Columns are 1.2 apart, from -3.6 for Sunday to 3.6 for Saturday.
        var x = -3.6f + (1.2f * coordi.x);
        // Offset and spacing depend on the row count; the last row lands at -2.65 for six rows,
        // -2.0 for five and -1.2 for four.
        var yoffset = Is6Row ? 2.6f : Is4Row ? 2.4f : 2.5f;
        var yInterval = Is6Row ? 1.05f : Is4Row ? 1.2f : 1.125f;
        var y = yoffset - (coordi.y * yInterval);
        return new Vector3(x, y, -1);
    }

    void OnClickLeft(tk2dUIItem item)
    {
        // Stepping back from January wraps to December of the previous year.
        if (DailyPuzzle.month == 1)
        {
            DailyPuzzle.month = 12;
            DailyPuzzle.year--;
        }
        else
        {
            DailyPuzzle.month--;
        }

        // Redraw for the new month, then select today if it is the current month, otherwise the
        // 1st.
        Display();
        if (DateTime.Now.Year == DailyPuzzle.year && DateTime.Now.Month == DailyPuzzle.month)
            dailyPuzzleScene.ChooseDay(DateTime.Now.Date);
        else
            dailyPuzzleScene.ChooseDay(new DateTime(DailyPuzzle.year, DailyPuzzle.month, 1));
        gauge.Refresh();
    }

    void OnClickRight(tk2dUIItem item)
    {
        // Stepping forward from December wraps to January of the next year.
        if (DailyPuzzle.month == 12)
        {
            DailyPuzzle.month = 1;
            DailyPuzzle.year++;
        }
        else
        {
            DailyPuzzle.month++;
        }

        Display();
        if (DateTime.Now.Year == DailyPuzzle.year && DateTime.Now.Month == DailyPuzzle.month)
            dailyPuzzleScene.ChooseDay(DateTime.Now.Date);
        else   
            dailyPuzzleScene.ChooseDay(new DateTime(DailyPuzzle.year, DailyPuzzle.month, 1));
        gauge.Refresh();
    }
}
