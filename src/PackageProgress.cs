/*
 * Shows a pack's star progress as a label and as a bar whose centre width and right cap scale with
 * StarCount over MaxStarCount.
 */
using UnityEngine;
using PriveLio.Diagnostics;
using TMPro;

/*
 * PackageProgress
 * 패키지버튼에 표시되는 진행률바
 */

public class PackageProgress : MonoBehaviour
{
    [SerializeField]
    private tk2dSlicedSprite bar_center;

    [SerializeField]
    private GameObject bar_right;
    
    [SerializeField]
    private TextMeshPro progressLabel;
    
    public void Set( Data.Package pack )
	{
        progressLabel.text = pack.StarCount + "/" + pack.MaxStarCount;

        // For example, 45 of 90 stars gives a width of 85 out of 170 and a cap x of 1.2+1.05 =
        // 2.25.
        bar_center.dimensions = new Vector2(170f * pack.StarCount / pack.MaxStarCount, 35f);
        bar_right.transform.localPosition = new Vector3(1.2f + ( 2.1f * pack.StarCount / pack.MaxStarCount ), 0f, 0f);


    }
}
