/*
 * Shows one ranking row and pays out its income on a loop. Init stores the row position and
 * RankData, works out a reward scaled by 0.93^(24 - data.index), fills the texts and sprites, and
 * starts a fill tween on img_bar. Each time the tween completes it restarts and spawns a "+reward"
 * tip. Coin and gem events, added in Awake and removed in OnDestroy, keep the coin text and the
 * buy button up to date. ClickHoldShares charges gems, updates RankMgr's hold list and redraws the
 * row.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Cell_rank : MonoBehaviour
{
    public Text text_index;
    public Text text_company;
    public Text text_value;
    public Image img_bg;
    public Image img_icon;
    public Image img_rank;
    public Image img_btn;
    public Text text_cost;

    public Sprite[] array_sp_bg;
    public Sprite[] array_sp_icon;
    public Sprite[] array_sp_btn;

    public Transform node_bar;
    public Transform node_buy;
    public Text text_reward;
    public Image img_bar;//倒计时图片
    public Transform node_effect;//特效节点

    private RankData data;
    private int index;//当前排名

    private BigInt reward;//公司收益

    void Awake()
    {
        EventCenter.AddListener(EventType.coinChange, new CallBack(CoinChange));
        EventCenter.AddListener(EventType.gemChange, new CallBack(RefreshBtn));
    }
    void OnDestroy()
    {
        // Removal works with a new CallBack because C# delegates compare equal when they have the
        // same target and method.
        EventCenter.RemoveListener(EventType.coinChange, new CallBack(CoinChange));
        EventCenter.RemoveListener(EventType.gemChange, new CallBack(RefreshBtn));
    }

    /// <summary>
    /// UI层  初始化
    /// </summary>
    public void Init(int index, RankData data)
    {
        // Worked example of the reward scaling below: data.index 22 gives a factor of 0.93^2 ≈
        // 0.865, and data.index 24 gives 1.
        this.index = index;
        this.data = data;

        //公司收益(以秒为单位)，按排名递减
        reward = data.GetRewardBySecond() * Mathf.Pow(0.93f, 24 - data.index);

        transform.localScale = Vector3.one;

        RefreshShow();
        // A random starting fill below 0.9 staggers the first payout across rows.
        img_bar.fillAmount = Random.Range(0, 0.9f);
        Anim();
        //logo
        img_icon.overrideSprite = ResourceMgr.LoadCompanyLogo(data.index);
    }

    private void Anim()
    {
        // Killing first stops tweens from stacking when Init is called again on a reused cell.
        img_bar.DOKill();
        // The duration covers only the unfilled part of a full cycle. For data.index 24 a full
        // cycle is 5 s, so a fill of 0.5 takes 2.5 s; a lower data.index shortens the cycle.
        img_bar.DOFillAmount(1, 5 * Mathf.Pow(0.93f, 24 - data.index) * (1 - img_bar.fillAmount)).SetEase(Ease.Linear).OnComplete(() =>
        {
            img_bar.fillAmount = 0;
            // Because fillAmount was reset to 0, every cycle after the first runs the full
            // duration.
            Anim();

            //获得收益
            ShowCoinTip(reward);
        });
    }
    /// <summary>
    /// 显示收益 字符串
    /// </summary>
    private void ShowCoinTip(BigInt count)
    {
        if (count > 0)
        {
            GameObject tip = Instantiate(Resources.Load("ui/prefab/common/Tip_rank")) as GameObject;
            tip.transform.SetParent(node_effect);//父节点
            tip.transform.localPosition = Vector3.zero;//偏移量
            tip.transform.localScale = Vector3.one;//缩放
            tip.transform.localRotation = Quaternion.Euler(0, 0, 0);//角度
            tip.GetComponent<Tip_rank>().ShowTip("+" + count.getStr2(), Vector3.zero);
        }
    }
    private void CoinChange()
    {
        // Only the data.index 24 row shows the user's total coins in place of the company value.
        if (data.index == 24)
            text_value.text = UserDataMgr.getInstance().sumCoin.getStr2();
    }
    private void RefreshShow()
    {
        text_reward.text = reward.getStr2();

        // The first three positions show a rank sprite instead of a number. index % 3 keeps the
        // sprite lookup within 0 to 2 even for rows where that image is hidden.
        text_index.gameObject.SetActive(index >= 3);
        img_rank.gameObject.SetActive(index < 3);

        img_rank.overrideSprite = array_sp_icon[index % 3];
        // Background choice: 2 for data.index 24, 0 for positions 0–2, and 1 for the rest.
        img_bg.overrideSprite = array_sp_bg[data.index == 24 ? 2 : (index < 3 ? 0 : 1)];

        //排名
        text_index.text = (index + 1).ToString();
        //公司名称
        text_company.text = data.company;
        //公司价值
        text_value.text = data.value;

        //当前赚钱
        CoinChange();

        if (data.index != 24)
        {
            //购买后的花费
            text_cost.text = data.diamond.ToString();

            //持股或者默认持有的前三个公司
            if (NormalSingleton<RankMgr>.Instance.list_holdShares_index.Contains(data.index) || data.index < NormalSingleton<RankMgr>.Instance.rank)
            {
                // The buy node is hidden for held companies and for any data.index below
                // RankMgr.rank.
                node_buy.gameObject.SetActive(false);
            }
            else
            {
                node_buy.gameObject.SetActive(true);
                // Sprite 0 marks an affordable price (gem >= diamond); sprite 1 marks an
                // unaffordable one.
                img_btn.overrideSprite = UserDataMgr.getInstance().gem >= data.diamond ? array_sp_btn[0] : array_sp_btn[1];
            }

            node_bar.gameObject.SetActive(NormalSingleton<RankMgr>.Instance.list_holdShares_index.Contains(data.index));
        }
        else
        {
            node_buy.gameObject.SetActive(false);
            node_bar.gameObject.SetActive(false);
        }

        //倒计时存在.关闭 当前赚钱(防止UI重叠)
        text_value.gameObject.SetActive(!node_bar.gameObject.activeSelf);
    }

    private void RefreshBtn()
    {
        // The check reads img_btn's own active flag, not node_buy's.
        if (img_btn.gameObject.activeSelf)
        {
            img_btn.overrideSprite = UserDataMgr.getInstance().gem >= data.diamond ? array_sp_btn[0] : array_sp_btn[1];
        }
    }

    public void ClickHoldShares()
    {
        if (UserDataMgr.getInstance().gem >= data.diamond)
        {
            UserDataMgr.getInstance().onGemChange(data.diamond, false);

            // RefreshShow runs after ChangeHoldSharesList, so the buy node and bar match the
            // updated hold list.
            NormalSingleton<RankMgr>.Instance.ChangeHoldSharesList(data.index);

            //刷新
            RefreshShow();
            UIMgr.getInstance().AddPanelByName("PanelBuyCompanyConfirm", 2, () =>
            {
                //初始化确认界面
                UIMgr.getInstance().panelParent.GetComponentInChildren<PanelBuyCompanyConfirm>().Init(data.index);
            });
        }
        else
        {
            // Without enough gems nothing is charged. The guide flag below is still set whichever
            // branch runs.
            UIMgr.getInstance().AddPanelByName("PanelAddGem");
        }

        //引导步骤判断
        if (!UserDataMgr.getInstance().isGuidePassed)
            DataMgr.Set(DataKey.GUIDE_CLICK_RANK_HOLDSHARES, 1);
    }

    private void ShowEffect()
    {
        Vector3 worldPos = transform.TransformPoint(Vector3.zero);
        // The row's position is measured in its grandparent's space, and the effect only shows for
        // y between -680 and 0.
        Vector3 itemPos = transform.parent.parent.InverseTransformPoint(worldPos);

        //item不在底部-----显示
        if (itemPos.y > -680f && itemPos.y < 0)
        {
            node_effect.gameObject.SetActive(true);
        }

        // HideEffect is scheduled whether or not the effect was shown.
        Invoke("HideEffect", 0.5f);
    }

    private void HideEffect()
    {
        node_effect.gameObject.SetActive(false);
    }
}
