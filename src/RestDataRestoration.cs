/*
 * Gives selected levels in packs 5 through 9 long keys, calls ContextPool.LoadAllContext, then
 * gives the same levels short "pack.num" keys and calls ContextPool.SaveAllContext. Each pack's
 * levels are chosen by level number: packs 5 to 8 from an include list, pack 9 from an exclude
 * list. The order matters because the loaded context is saved again only after the keys have
 * changed. Once saving finishes, the "restoreTheRest" PlayerPrefs flag is set to 1 and written to
 * disk.
 */
using System.Collections.Generic;
using System.Linq;
using Data;
using UnityEngine;

public class RestDataRestoration
{
    public static void Restore()
    {
        // These are level numbers matched against level.num, not positions in the pack's levels
        // array.
        List<int> idx5x5 = new List<int> { 90 };

        List<int> idx6x6 = new List<int>
        {
            92, 93, 94, 95, 96, 98, 99, 101, 102, 103, 104,
            105, 106, 108, 110, 112, 113, 114, 117, 118, 119, 120,
            121, 122, 123, 124, 125, 126, 128, 129, 130, 132, 133,
            134, 135, 136, 137, 138, 139, 140, 141, 142, 143, 144, 145
        };

        List<int> idx7x7 = new List<int> { 66, 138 };

        List<int> idx8x8 = new List<int> { 110, 119 };

        // Pack 9 is inverted: every level whose num is not listed here gets selected.
        List<int> idx9x9Except = new List<int> { 54, 73, 82, 103, 140 };

        // Where keeps the pack's level order, so the fixed indexes used below follow that order.
        List<Level> lv5x5 = DataContainer<Root>.Data.packs[5].levels.ToList()
            .Where(level => idx5x5.Contains(level.num));

        List<Level> lv6x6 = DataContainer<Root>.Data.packs[6].levels.ToList()
            .Where(level => idx6x6.Contains(level.num));

        List<Level> lv7x7 = DataContainer<Root>.Data.packs[7].levels.ToList()
            .Where(level => idx7x7.Contains(level.num));

        List<Level> lv8x8 = DataContainer<Root>.Data.packs[8].levels.ToList()
            .Where(level => idx8x8.Contains(level.num));

        List<Level> lv9x9 = DataContainer<Root>.Data.packs[9].levels.ToList()
            .Where(level => !idx9x9Except.Contains(level.num));

        /*  Need To Restoration :
         *
         *  PackIdx  PackName    PackageName     Levels
         *  5        5x5         5x5             90
         *  6        6x6         6x6_free        92-96,98,99,101-106,
         *                                       108,110,
         *                                       112-114,
         *                                       117-126,128-130,
         *                                       132-145
         *  7        7x7         7x7_package     66,
         *                       7x7             138
         *  8        8x8         8x8_trial       110,119
         *  9        9x9_free    9x9_free        all except 54,73,82,103,140
         */

        lv5x5[0].key = "packageTables.trialPackages.5x5.levelTables.levels.150";

        for (int i = 0; i < lv6x6.Count; i++)
        {
            // Only level 120 gets the longer key with the "packs.packs.6.levels." prefix; any
            // other num n gets the shorter form, so num 92 becomes
            // "packageTables.packages.6x6_free.levelTables.levels.92".
            if(idx6x6[i] == 120)
                lv6x6[i].key = "packs.packs.6.levels.packageTables.packages.6x6_free.levelTables.levels.120";
            else
                lv6x6[i].key = "packageTables.packages.6x6_free.levelTables.levels." + lv6x6[i].num;
        }

        // The two 7x7 levels use different key shapes, so each is assigned by hand instead of in a
        // loop.
        lv7x7[0].key = "packs.packs.7.levels.packageTables.packages.7x7_package.levelTables.levels.66";
        lv7x7[1].key = "packageTables.trialPackages.7x7.levelTables.levels.138";

        lv8x8[0].key = "packageTables.trialPackages.8x8.levelTables.levels.110";
        lv8x8[1].key = "packageTables.trialPackages.8x8.levelTables.levels.119";

        for (int i = 0; i < lv9x9.Count; i++)
        {
            lv9x9[i].key = "packageTables.packages.9x9_free.levelTables.levels." + lv9x9[i].num;
        }

        // Runs while every selected level still holds its long key from above.
        ContextPool.LoadAllContext();

        // Short keys join the pack name and the level number, so level 90 of pack 5 becomes
        // "5x5.90".
        for (int i = 0; i < lv5x5.Count; i++)
        {
            lv5x5[i].key = "5x5." + lv5x5[i].num;
        }

        for (int i = 0; i < lv6x6.Count; i++)
        {
            lv6x6[i].key = "6x6." + lv6x6[i].num;
        }

        for (int i = 0; i < lv7x7.Count; i++)
        {
            lv7x7[i].key = "7x7." + lv7x7[i].num;
        }

        for (int i = 0; i < lv8x8.Count; i++)
        {
            lv8x8[i].key = "8x8." + lv8x8[i].num;
        }

        for (int i = 0; i < lv9x9.Count; i++)
        {
            lv9x9[i].key = "9x9." + lv9x9[i].num;
        }

        // Runs only after all five groups have their short keys.
        ContextPool.SaveAllContext();

        // The flag is written only after the save call above has returned.
        PlayerPrefs.SetInt("restoreTheRest", 1);
        PlayerPrefs.Save();
    }
}
