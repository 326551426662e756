using System;
using PriveLio;
using PriveLio.Diagnostics;
using Data;
using UnityEngine;

/// <summary>
/// 상점 팝업이 스크롤뷰로 관리하는 리사이클 버튼 구성. prefab에 직접 붙는다.
/// 패키지 번들 상품들을 보여준다.
/// </summary>
public class ShopHintButton : BMRecycler
{
    #region vars
    [SerializeField]
    private GameObject hotBadge;
    [SerializeField]
    private GameObject bestBadge;
    [SerializeField]
    private tk2dTextMesh name;
    [SerializeField]
    private tk2dTextMesh description;
    [SerializeField]
    private tk2dTextMesh rewardCount;
    [SerializeField]
    private tk2dTextMesh price;
    #endregion

    #region Inspector Bound members
    /// <summary>
    /// 외부(프리팹) 지정 되지 않는다.
    /// </summary>
    [NonSerialized]
    public string id;
    /// <summary>
    /// 외부(프리팹)에서 지정된다.
    /// </summary>
    [NonSerialized]
    public ShopItem item;
    #endregion

    #region member functions
    /// <summary>
    /// data를 바탕으로 표시 갱신
    /// </summary>
    public void Refresh()
    {
        // item must be assigned before Refresh; id is then copied from it.
        Debugger.Assert(item != null, "ShopItem must not null!");

        id = item.id;

        name.text = item.name;
        description.text = item.description;
        // Only the first reward's count is shown, so item.rewards must hold at least one entry.
        rewardCount.text = item.rewards[0].count.ToString();
        price.text = "$ " + item.price;
    }

    /// <summary>
    /// 외부에서 contents의 BMRecycle 컴포넌트의 RecycleView를 통해 Refresh하고 나서 필요에 따라 호출
    /// </summary>
    /// <param name="active"></param>
    public void ActivateHotBadge(bool active)
    {
        // Hot and best badges never show together; turning one on hides the other, and turning one
        // off leaves the other as it was.
        hotBadge.SetActive(active);

        if (active)
        {
            bestBadge.SetActive(false);
        }
    }

    /// <summary>
    /// 외부에서 contents의 BMRecycle 컴포넌트의 RecycleView를 통해 Refresh하고 나서 필요에 따라 호출
    /// </summary>
    /// <param name="active"></param>
    public void ActivateBestBadge(bool active)
    {
        bestBadge.SetActive(active);

        if (active)
        {
            hotBadge.SetActive(false);
        }
    }
    #endregion
}
