/*
 * Drives the storeroom. Awake sets the static instance and subscribes to events. The first car
 * comes from the object pool, speed follows storeroom level, and the upgrade hint is re-evaluated
 * on each coinChange event. Start refreshes the hint once and sends the first car only when the
 * guide is passed. Otherwise departTheCar must be called later.
 */
using UnityEngine;

/// <summary>
/// 仓库：车队依次出发把库存运去售卖。每辆车行至半程时请求下一辆，故路上始终有车。
/// </summary>
public class StoreroomCtrl : MonoBehaviour
{
    private static StoreroomCtrl instance;

    public static StoreroomCtrl getInstance()
    {
        return instance;
    }

    /// <summary>
    /// 车辆父节点（也是回收池父节点）
    /// </summary>
    public Transform carParent;
    /// <summary>
    /// 卖蛋收益提示位置
    /// </summary>
    public Transform node_coinTip;
    /// <summary>
    /// 金币足够升级仓库时的提示
    /// </summary>
    public Transform node_lvupTip;

    /// <summary>
    /// 当前车速
    /// </summary>
    public float speed { get { return getSpeed(); } }

    private bool isDeparted;

    void Awake()
    {
        instance = this;
        // Both listeners are removed in OnDestroy, so broadcasts stop reaching a destroyed
        // controller.
        EventCenter.AddListener<BigInt>(EventType.ShowCoinTip, ShowCoinTip);
        EventCenter.AddListener(EventType.coinChange, coinChange);
    }

    void OnDestroy()
    {
        EventCenter.RemoveListener<BigInt>(EventType.ShowCoinTip, ShowCoinTip);
        EventCenter.RemoveListener(EventType.coinChange, coinChange);
    }

    void Start()
    {
        coinChange();
        // 引导中第一辆车在引导第6步才出发
        if (UserDataMgr.getInstance().isGuidePassed)
        {
            departTheCar();
        }
    }

    /// <summary>
    /// 第一辆车出发，之后由车辆自行接力
    /// </summary>
    public void departTheCar()
    {
        if (!isDeparted)
        {
            // The flag makes repeat calls do nothing, so only one first car is sent per
            // controller.
            isDeparted = true;
            getCar();
        }
    }

    /// <summary>
    /// 从回收池取一辆车出发
    /// </summary>
    public void getCar()
    {
        GameObject car = ObjectPoolSingleton.Instance.OutPool("Car", carParent);
        car.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// 正常车速：仓库面板的运输速度（1级100，每级+1）与100之比
    /// </summary>
    public float getSpeed()
    {
        // Example: level 1 gives 100/100 = 1.0, and level 21 gives 120/100 = 1.2.
        return (100 + UserDataMgr.getInstance().playerData.storeroomData.level - 1) / 100f;
    }

    public void HideCarLvUpTip()
    {
        node_lvupTip.gameObject.SetActive(false);
    }

    private void coinChange()
    {
        int level = UserDataMgr.getInstance().playerData.storeroomData.level;
        // data_Cars is indexed by level minus one, so level 1 reads the first entry's cost.
        node_lvupTip.gameObject.SetActive(UserDataMgr.getInstance().coin >= ConfigDataMgr.getInstance().data_Cars[level - 1].getCost());
    }

    private void ShowCoinTip(BigInt count)
    {
        UIMgr.getInstance().showRewardTip(count, node_coinTip, 1);
    }
}
