/*
 * Holds the selected daily-puzzle date in static fields and builds that day's level package from
 * it. It also tracks the month's progress: the count of days cleared, the rewards already claimed,
 * which are stored in PlayerPrefs per year and month, and the days still needed for the next
 * reward. The package is cached, so RefreshPack must run after the date fields change. The first
 * year and month in which the start values are read are saved once and kept.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;

public class DailyPuzzle
{
    /// <summary>
    /// These three fields start as the current date when the class initializes; being public, they
    /// can be set to select another day, and TheDate, the reward key and the month's day list
    /// follow them.
    /// </summary>
    public static int year = DateTime.Now.Year;
    public static int month = DateTime.Now.Month;
    public static int day = DateTime.Now.Day;

    /// <summary>
    /// Cached package; it stays null until Pack is first read or RefreshPack runs.
    /// </summary>
    public static Data.Package pack;


    public static Data.Package Pack
    {
        get
        {
            if (pack == null)
            {
                RefreshPack();
            }
            return pack;
        }
    }

    public static DateTime TheDate
    {
        get
        {
            // Throws if the fields do not form a valid calendar date.
            return new DateTime(year, month, day);

        }
    }

    /// <summary>
    /// Keyed by year and month, so the same month of another year keeps its own count.
    /// </summary>
    public static int DailyPuzzleRewardCount
    {
        get {
              return PlayerPrefs.GetInt("dailyPuzzleRewardCount" + (year * 100 + month), 0);
 } 
        // The setter saves immediately, so a claimed reward persists even if the app stops.
        set { PlayerPrefs.SetInt("dailyPuzzleRewardCount" + (year * 100 + month), value); PlayerPrefs.Save(); }
    }

    public static int Cleared
    {
        get
        {
            int clearedCount = DayInMonthList.Where(IsDayClear).Count();
            int awardedCount = DailyPuzzleRewardCount;

            // Each claimed reward uses up 10 cleared days; for example, 14 cleared days with 1
            // reward gives 4.
            return clearedCount - awardedCount * 10;
        }

    }

    /// <summary>
    /// The first two rewards each need 10 days; the third takes the rest of the month, its length
    /// minus 20, e.g. 31 - 20 = 11.
    /// </summary>
    public static int NeedToBeCleared
    {
        get
        {
            int daysInThisMonth = DateTime.DaysInMonth(year, month);
            int awardedCount = DailyPuzzleRewardCount;
            // Counts 0 and 1 need 10 days; from 2 on, a 28-day month needs 8.
            if (awardedCount <= 1)
                return 10;
            else
                return daysInThisMonth - 20;
        }

    }

    public static bool IsTodayClear
    {
        get
        {
            // Uses the real clock, not the selected date fields.
            return IsDayClear(DateTime.Now);
        }
    }

    public static bool IsDayClear(DateTime date)
    {
        // Passes the date together with the level count its weekday gets, so that count decides
        // the check.
        return DailyPuzzleLevelManager.GetIsCleared(date, DailyPuzzleLevelManager.GetLevelNumByDayOfWeek(date.DayOfWeek));
    }

    public static int StartYear
    {
        get
        {
            // Zero marks "not loaded"; the first read stores the current year if none is saved,
            // and later reads return the saved value.
            if (startYear == 0)
            {
                if (PlayerPrefs.GetInt("startYear", 0) == 0)
                {
                    startYear = DateTime.Now.Year;
                    PlayerPrefs.SetInt("startYear", startYear);
                    PlayerPrefs.Save();
                }
                else
                {
                    startYear = PlayerPrefs.GetInt("startYear", 0);
                }
            }
            return startYear;
        }
    }

    private static int startYear;
    private static int startMonth;

    public static int StartMonth
    {
        get
        {
            // Works like StartYear: the month of the first read is saved and reused after that.
            if (startMonth == 0)
            {
                if (PlayerPrefs.GetInt("startMonth", 0) == 0)
                {
                    startMonth = DateTime.Now.Month;
                    PlayerPrefs.SetInt("startMonth", startMonth);
                    PlayerPrefs.Save();
                }
                else
                {
                    startMonth = PlayerPrefs.GetInt("startMonth", 0);
                }
            }
            return startMonth;
        }
    }

    public static bool IsToday
    {
        // True only when the selected date matches the real current date.
        get { return year == DateTime.Now.Year && month == DateTime.Now.Month && day == DateTime.Now.Day; }
    }

    public static void RefreshPack()
    {
        pack = new Data.Package();
        pack.name = "dailyPuzzle";

        // The weekday decides how many levels the day has. levelList must hold at least that many or
        // indexing throws.
        var levelCountForThisDay = DailyPuzzleLevelManager.GetLevelNumByDayOfWeek(TheDate.DayOfWeek);
        pack.levels = new Data.Level[levelCountForThisDay];

        // Only the first levelCountForThisDay entries of the list are copied.
        List<Data.Level> levelList = GetLevelList(TheDate);

        for (int i = 0; i < levelCountForThisDay; i++)
        {
            pack.levels[i] = levelList[i];
        }
    }

    public static int RestStars
    {
        get {

            int clearedCount = DayInMonthList.Where(IsDayClear).Count();
            // Subtracts days cleared in the selected month from the real current day of the month;
            // for example, day 12 with 9 cleared gives 3.
            return DateTime.Now.Day - clearedCount;
        }
    }


    static List<Data.Level> GetLevelList(DateTime date)
    {
        return DailyPuzzleLevelManager.GetList(date);
    }

    static int GetHash(int _y, int _m, int _d)
    {
        // For example, (10, 2, 3) gives 10 * 2 * 3 + 3 = 63.
        return _y * _m * _d + _d;
    }

    static Data.Level GetDailyPuzzleLevel(int index)
    {
        // The mask keeps only the bits set in 149, so the index stays in 0–149; for example, 63 &
        // 149 = 21.
        int hash = GetHash(year, month, day) & 149;

        // Indexes 0–5 read packs 5 through 10; any other index returns the first level of pack 1.
        switch (index)
        {
            default:
                return DataContainer<Data.Root>.Data.packs[1].levels[0];
            case 0:
                return DataContainer<Data.Root>.Data.packs[5].levels[hash];
            case 1:
                return DataContainer<Data.Root>.Data.packs[6].levels[hash];
            case 2:
                return DataContainer<Data.Root>.Data.packs[7].levels[hash];
            case 3:
                return DataContainer<Data.Root>.Data.packs[8].levels[hash];
            case 4:
                return DataContainer<Data.Root>.Data.packs[9].levels[hash];
            case 5:
                return DataContainer<Data.Root>.Data.packs[10].levels[hash];
        }
    }

    static List<DateTime> DayInMonthList
    {
        get
        {
            // Rebuilt on every read, this lists each date of the selected month; Cleared and
            // RestStars count over it.
            var total = DateTime.DaysInMonth(year, month);
            List<DateTime> result = new List<DateTime>();

            for (int i = 1; i <= total; i++)
            {
                result.Add(new DateTime(year, month, i));
            }

            return result;
        }

    }
}
