/*
 * Builds the UI roots for one scene and runs its two levels of UI: full-screen layers, one shown
 * at a time, and dialogs stacked above them. On Awake the scene registers itself with the UIMgr
 * singleton, then creates the dialog mask, the layer root and the dialog root under the Canvas.
 * switchLayer hides the current layer, reuses or instantiates the next one and closes all dialogs.
 * AddPanelByName instantiates a dialog, runs one of several opening styles and records it in
 * UIMgr.openPanelIndexDic. Both methods raise UIMgr's block state while working and lower it when
 * done or when the prefab cannot be loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SceneBase : MonoBehaviour
{
    //场景名
    public static string name = "scene";

    //记录当前界面层
    [HideInInspector]
    public LayerBase preLayer;

    [HideInInspector]
    public string preLayerName;

    //记录当前界面层
    [HideInInspector]
    public LayerBase curLayer;

    [HideInInspector]
    public string curLayerName;

    //记录当前弹出层
    [HideInInspector]
    public PanelBase curPanel;

    //记录当前弹出层
    [HideInInspector]
    public string curPanelName;

    [HideInInspector]
    public Transform canvas;

    [HideInInspector]
    public bool isSwitchingLayer;

    /// <summary>
    /// For the animated styles this is cleared in the tween's completion, so it can stay true for
    /// up to 0.3 seconds after AddPanelByName has returned.
    /// </summary>
    [HideInInspector]
    public bool isAddingPanel;

    [HideInInspector]
    public bool isPanelAnim;

    public List<string> list_layerName = new List<string>();
    public Dictionary<string, GameObject> dic_layer = new Dictionary<string, GameObject>();

    public void Awake()
    {
        // curScene and canvas must be set before the three get calls, because
        // UIMgr.instantiateGameObjectByName parents to curScene.canvas when given no parent and
        // adjusts that canvas's CanvasScaler.
        UIMgr.getInstance().curScene = this;
        list_layerName = new List<string>();
        canvas = GameObject.Find("Canvas").transform;
        UIMgr.getInstance().openPanelIndexDic = new Dictionary<string, int>();
        getPanelMask();
        getLayerParent();
        getPanelParent();
        // Moves the mask after both roots so it is drawn above every layer and dialog; UIMgr
        // places tips and the guide hole inside it.
        UIMgr.getInstance().panelMask.SetAsLastSibling();
        OnEnter();
    }

    public virtual void OnEnter()
    {

    }

    public void getPanelParent()
    {
        GameObject parent = UIMgr.getInstance().instantiateGameObjectByName("PanelParent");
        if(parent != null)
        {
            UIMgr.getInstance().panelParent = parent.transform;
        }
    }

    public void getLayerParent()
    {
        // Uses the same PanelParent prefab as the dialog root and only renames the copy; since
        // this runs before getPanelParent, the dialog root becomes the later sibling and draws
        // above layers.
        GameObject parent = UIMgr.getInstance().instantiateGameObjectByName("PanelParent");
        if (parent != null)
        {
            UIMgr.getInstance().layerParent = parent.transform;
            parent.name = "LayerParent";
        }
    }

    public void getPanelMask()
    {
        GameObject mask = UIMgr.getInstance().instantiateGameObjectByName("PanelMask");
        if (mask != null)
        {
            UIMgr.getInstance().panelMask = mask.transform;
            mask.GetComponent<UnityEngine.UI.Text>().enabled = false;
        }
    }

    public void instantiateGameObjectByName(string name)
    {

    }

    /// <summary>
    /// 添加一级界面
    /// </summary>
    /// <param name="layername"></param>
    /// <param name="fn"></param>
    public void switchLayer(string layername, CallBack fn = null)
    {
        Debug.Log("切换1级界面为" + layername);
        // Only a repeat of the layer name already being switched to is refused; a different name
        // goes ahead.
        if (isSwitchingLayer && layername == this.curLayerName)
        {
            Debug.LogWarning(layername + "页面正在切换中，不可重复操作");
            // name here is the static scene field declared above, not the GameObject's name.
            Debug.LogWarning(name + "try to swith to " + layername + " while switching " + this.curLayerName + " is in progress.");
            return;
        }

        isSwitchingLayer = true;

        UIMgr.getInstance().setBlockState(true);
        if (curLayer != null)
        {
            preLayer = curLayer;
            preLayerName = curLayerName;
            curLayer.gameObject.SetActive(false);
            curLayer = null;
        }
        // The name is stored before the load is known to succeed; if it fails below, curLayerName
        // keeps the failed name while curLayer stays null and the previous layer stays hidden.
        curLayerName = layername;

        GameObject layer;
        // Example: switching to A, then B, then A instantiates A and B once each; the third call
        // finds A in list_layerName and reactivates the cached object from dic_layer.
        if (!list_layerName.Contains(layername))
        {
            list_layerName.Add(layername);
            layer = UIMgr.getInstance().instantiateGameObjectByName(layername, UIMgr.getInstance().layerParent);
            dic_layer.Add(layername, layer);
        }
        else
        {
            layer = dic_layer[layername];
            layer.SetActive(true);
        }

        // A failed load is forgotten, so switching to that name again tries the load again.
        if (layer == null)
        {
            list_layerName.Remove(layername);
            dic_layer.Remove(layername);
            isSwitchingLayer = false;
            UIMgr.getInstance().setBlockState(false);
            return;
        }
        UIMgr.getInstance().DestroyAllPanel();

        UIMgr.getInstance().setBlockState(false);
        curLayer = layer.GetComponent<LayerBase>();

        isSwitchingLayer = false;
        // The callback runs after isSwitchingLayer is cleared, so it may itself call switchLayer.
        if (fn != null)
        {
            fn();
        }
    }

    /// <summary>
    /// 添加二级界面
    /// </summary>
    /// <param name="panelname"></param>
    /// <param name="showAnim"></param>
    /// <param name="callback"></param>
    public void AddPanelByName(string panelname, int showAnim = 0, CallBack callback = null, Vector3 startPos = default)
    {
        Debug.Log("添加二级弹板" + panelname);

        // Two guards: the same name while it is still being added, and any name already recorded
        // as open. A dialog is recorded at the end of this method even while its animation runs,
        // so the second guard already blocks a repeat during the animation.
        if (isAddingPanel && panelname == this.curPanelName)
        {
            Debug.LogWarning("弹板" + panelname + "正在打开，不可重复操作");
            return;
        }

        if (UIMgr.getInstance().openPanelIndexDic.ContainsKey(panelname))
        {
            Debug.LogWarning("弹板" + panelname + "已存在，不可重复开启");
            return;
        }

        UIMgr.getInstance().setBlockState(true);
        isAddingPanel = true;
        curPanelName = panelname;
        // Created under UIMgr.panelParent and named after panelname, which is how ClosePanel's key
        // and showOldmanTip's Find path refer to it.
        GameObject panel = UIMgr.getInstance().instantiateGameObjectByName(panelname, UIMgr.getInstance().panelParent);
        // A failed load is not recorded, and the same dialog may be asked for again.
        if (panel == null)
        {
            isAddingPanel = false;
            UIMgr.getInstance().setBlockState(false);
            return;
        }

        curPanel = panel.GetComponent<PanelBase>();
        // Each style clears isAddingPanel, lowers the block and calls OnOpenAnimEnd when its
        // animation ends. Styles 2 to 5 need a child named mask with a CanvasGroup, and styles 3
        // and 4 also need a child named panel.
        switch (showAnim)
        {
            case 0://无动画
                isAddingPanel = false;
                UIMgr.getInstance().setBlockState(false);
                curPanel.OnOpenAnimEnd();
                break;
            case 1://缩放动画
                panel.transform.localScale = Vector3.zero;
                panel.transform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack).OnComplete(() => {
                    isAddingPanel = false;
                    UIMgr.getInstance().setBlockState(false);
                    curPanel.OnOpenAnimEnd();
                });
                break;
            case 2:
                {
                    // UnityToIOS.ShowNative is called only when lv_p is above 1, the dialog is not
                    // one of the ten listed names, none of the five listed dialogs is already open
                    // and isNativeShowing is false; the fade below runs either way.
                    if (UserDataMgr.getInstance().lv_p > 1 && panelname != "Paneloutline" && panelname != "PanelTask"
                        && panelname != "PanelOrder" && panelname != "PanelTurntable" && panelname != "PanelRank" && panelname != "PanelunlockTip" && panelname != "PanelNewBuildLvTip"
                        && panelname != "PanelOrderConfirm" && panelname != "PanelSigninConfirm" && panelname != "PanelStarupAnim" && !UIMgr.getInstance().openPanelIndexDic.ContainsKey("PanelunlockTip") &&
                         !UIMgr.getInstance().openPanelIndexDic.ContainsKey("PanelNewBuildLvTip") && !UIMgr.getInstance().openPanelIndexDic.ContainsKey("PanelOrderConfirm")
                          && !UIMgr.getInstance().openPanelIndexDic.ContainsKey("PanelSigninConfirm") && !UIMgr.getInstance().openPanelIndexDic.ContainsKey("PanelStarupAnim")
                         && !UserDataMgr.getInstance().isNativeShowing)
                    {
                        UnityToIOS.ShowNative();
                    }
                    //渐变
                    panel.transform.Find("mask").GetComponent<CanvasGroup>().alpha = 0f;
                    panel.transform.Find("mask").GetComponent<CanvasGroup>().DOFade(1f, 0.2f).OnComplete(() => {
                        isAddingPanel = false;
                        UIMgr.getInstance().setBlockState(false);
                        curPanel.OnOpenAnimEnd();
                    });

                    break;
                }
            case 3://底部点击区域向上弹出板视图
                {
                    panel.transform.Find("mask").GetComponent<CanvasGroup>().alpha = 0f;
                    panel.transform.Find("mask").GetComponent<CanvasGroup>().DOFade(1f, 0.2f);

                    // The inner panel starts 200 units below its resting y of -20 and rises over
                    // 0.3 seconds while the mask fades in over 0.2.
                    panel.transform.Find("panel").localPosition = new Vector3(0f, -220, 0f);
                    panel.transform.Find("panel").DOLocalMoveY(-20, 0.3f).SetEase(Ease.OutBack).OnComplete(() => {
                        isAddingPanel = false;
                        UIMgr.getInstance().setBlockState(false);
                        curPanel.OnOpenAnimEnd();
                    });
                    break;
                }
            case 4://左侧点击区域向右弹出板视图
                {
                    panel.transform.Find("mask").GetComponent<CanvasGroup>().alpha = 0f;
                    panel.transform.Find("mask").GetComponent<CanvasGroup>().DOFade(1f, 0.2f);

                    panel.transform.Find("panel").localPosition = new Vector3(-GlobalConst.DesignWidth, 0f, 0f);
                    panel.transform.Find("panel").DOLocalMoveX(0, 0.3f).SetEase(Ease.OutBack).OnComplete(() => {
                        isAddingPanel = false;
                        UIMgr.getInstance().setBlockState(false);
                        curPanel.OnOpenAnimEnd();
                    });
                    break;
                }
            case 5://按钮上缩放渐出动效（图标按钮、设置等）
                {
                    // Timeline: from 0 to 0.2 s the dialog moves from startPos to the local origin
                    // while growing from zero; the mask fades from 0.1 to 0.3 s, and the callback
                    // at 0.3 s ends the opening once the fade is done.
                    Sequence mySequence = DOTween.Sequence();
                    panel.transform.localScale = Vector3.zero;

                    panel.transform.localPosition = startPos;

                    panel.transform.Find("mask").GetComponent<CanvasGroup>().alpha = 0f;

                    mySequence.Append(panel.transform.DOLocalMove(new Vector3(0, 0f, 0f), 0.2f));
                    mySequence.Insert(0.0f, panel.transform.DOScale(Vector3.one, 0.2f));
                    mySequence.Insert(0.1f, panel.transform.Find("mask").GetComponent<CanvasGroup>().DOFade(1f, 0.2f));

                    mySequence.InsertCallback(0.3f, () =>
                    {
                        isAddingPanel = false;
                        UIMgr.getInstance().setBlockState(false);
                        curPanel.OnOpenAnimEnd();
                    });
                    break;
                }
            default:
                isAddingPanel = false;
                UIMgr.getInstance().setBlockState(false);
                break;
        }

        // Runs right after the animation starts, not after it ends; only style 0 has already
        // called OnOpenAnimEnd by this point.
        if (callback != null)
        {
            callback();
        }

        // The stored value is the count before adding, so opening A then B stores 0 and 1. The
        // broadcast sends whether no dialog is recorded, which is false right after an Add.
        UIMgr.getInstance().openPanelIndexDic.Add(panelname, UIMgr.getInstance().openPanelIndexDic.Count);
        EventCenter.Broadcast<bool>(EventType.ShowUnlockEffect, UIMgr.getInstance().openPanelIndexDic.Count <= 0);

    }

    public void onExit()
    {
        if (curLayer)
        {
            curLayer.onExit();
        }
    }
}
