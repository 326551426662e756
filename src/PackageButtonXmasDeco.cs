/*
 * Swaps a pack button's normal art for theme art. Show hides thingsToHide, enables only the
 * thingsToShow whose names contain the lower-case theme name, and for xmas lights one snow chosen
 * from the pack index. Hide restores the defaults.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using PriveLio.Diagnostics;

public class PackageButtonXmasDeco : MonoBehaviour
{

    [SerializeField]
    private List<GameObject> thingsToHide;

    [SerializeField]
    private List<GameObject> thingsToShow;

    [SerializeField]
    private List<GameObject> snows;





    public void Show(int packIdx)
    {
        thingsToHide.ForEach(go => go.SetActive(false));

        THEME theme = DataContainer<Data.Root>.Data.savedata.record.theme;
        string themeStr = theme.ToString().ToLower();

        for (int i = 0; i < thingsToShow.Count; i++)
        {
            if (thingsToShow[i].name.Contains(themeStr))
            {
                thingsToShow[i].SetActive(true);
            }
            else
            {
                thingsToShow[i].SetActive(false);
            }
        }

        // 눈 표시
        snows.ForEach(go => go.SetActive(false));

        if (themeStr == "xmas")
        {
            // Rotates snows by pack: with three snows, packIdx 4 gives (4+1)%3 = 2. The list must
            // not be empty.
            snows[(packIdx + 1) % snows.Count].SetActive(true);
        }


    }

    public void Hide()
    {
        thingsToHide.ForEach(go => go.SetActive(true));
        thingsToShow.ForEach(go => go.SetActive(false));
        snows.ForEach(go => go.SetActive(false));
    }


}
