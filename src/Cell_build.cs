/*
 * Shows one resort lot in step with the saved build progress. Init compares the lot's building
 * number with curBuildIndex and the build end time. From these it picks the empty, building or
 * built node, and decides whether to show the gift icon and the visitor. While the lot is
 * building, Update counts down; once time is up, it re-runs Init, queues the success tip and calls
 * BuildEnd on the parent LayerBuild. The fast-build event only moves the end time to now and
 * leaves completion to the next Update.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 度假村的一块地：第 i 格对应第 i+1 座建筑，可为空地、建造中（倒计时，可加速）或已建成（可领礼物、迎游客）。
/// </summary>
public class Cell_build : MonoBehaviour
{
    public Text text_name;
    public Text text_time;
    public Transform node_empty;
    public Transform node_building;
    public Transform node_built;
    public Transform img_gift;
    public VisitorGlory visitor;

    private int cellIndex;
    /// <summary>
    /// Lot i holds building i+1, so lot 0 is compared against curBuildIndex as building 1.
    /// </summary>
    private int buildIndex;
    private bool isBuilding;

    /// <summary>
    /// 礼物冷却（秒）
    /// </summary>
    private const int giftCD = 3600;

    void Awake()
    {
        EventCenter.AddListener(EventType.ad_fastBuild, OnFastBuild);
    }

    void OnDestroy()
    {
        EventCenter.RemoveListener(EventType.ad_fastBuild, OnFastBuild);
    }

    public void Init(int cellIndex)
    {
        this.cellIndex = cellIndex;
        name = "cell" + cellIndex;
        buildIndex = cellIndex + 1;
        // E.g. with curBuildIndex 3, lots 0 and 1 are built, lot 2 is building until the end time
        // passes and built after that, and lots 3 onward are empty.
        int curBuildIndex = PlayerPrefs.GetInt("curBuildIndex");
        isBuilding = buildIndex == curBuildIndex && UserDataMgr.getInstance().timeStamp_curBuildEnd > Tools.GetCurTime();
        bool built = buildIndex <= curBuildIndex && !isBuilding;
        bool hasData = buildIndex < ConfigDataMgr.getInstance().buildDatas.Length;
        text_name.text = hasData && buildIndex <= curBuildIndex ? ConfigDataMgr.getInstance().buildDatas[buildIndex].name : "";
        node_empty.gameObject.SetActive(buildIndex > curBuildIndex);
        node_building.gameObject.SetActive(isBuilding);
        node_built.gameObject.SetActive(built);
        // Shown once an hour has passed since the saved claim time; a lot that was never claimed
        // reads 0 as its claim time.
        img_gift.gameObject.SetActive(built && Tools.GetCurTime() - PlayerPrefs.GetInt("time_giftClaimed_" + cellIndex) >= giftCD);
        visitor.gameObject.SetActive(built && UserDataMgr.getInstance().VisitorIndex == cellIndex);
        text_time.text = "";
    }

    void Update()
    {
        if (!isBuilding)
        {
            return;
        }
        int time = UserDataMgr.getInstance().timeStamp_curBuildEnd - Tools.GetCurTime();
        if (time > 0)
        {
            text_time.text = string.Format("{0:D2}:{1:D2}", time / 60, time % 60);
            return;
        }
        // 建成：提示建造成功，刷新度假村
        Init(cellIndex);
        // Init above has cleared isBuilding because the end time is past, so this completion runs
        // only once.
        UIMgr.getInstance().ShowBuildSuccessTipLater();
        GetComponentInParent<LayerBuild>().BuildEnd();
    }

    /// <summary>
    /// 加速完成当前建造
    /// </summary>
    private void OnFastBuild()
    {
        if (isBuilding)
        {
            // Saved as well, so a restart also sees the build as finished.
            UserDataMgr.getInstance().timeStamp_curBuildEnd = Tools.GetCurTime();
            PlayerPrefs.SetInt("timeStamp_curBuildEnd", UserDataMgr.getInstance().timeStamp_curBuildEnd);
        }
    }

    public void OnBuildingClick()
    {
        if (isBuilding)
        {
            UIMgr.getInstance().AddPanelByName("PanelFastBuild", 2);
        }
    }

    public void OnGiftClick()
    {
        UIMgr.getInstance().AddPanelByName("PanelGiftConfirm", 2, () =>
        {
            UIMgr.getInstance().panelParent.Find("PanelGiftConfirm").GetComponent<PanelGiftConfirm>().Init(cellIndex, () => Init(cellIndex));
        });
    }

    public void OnVisitorClick()
    {
        visitor.OnClaimClick();
        UIMgr.getInstance().AddPanelByName("PanelVisitorGlory", 2);
    }
}
