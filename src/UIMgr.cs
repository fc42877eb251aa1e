/*
 * Runs the global UI as a singleton that survives scene loads. It loads scenes, turns a prefab
 * name into an instance through the class dictionary, and holds the roots and the dialog record
 * that the current SceneBase fills in. Start-up runs Awake, then init, which begins loading Home.
 * When a scene finishes loading, onSceneLoaded instantiates that scene's prefab, whose SceneBase
 * registers itself as curScene and builds panelParent, layerParent and panelMask. Layer and dialog
 * requests are forwarded to curScene and do nothing while it is null; tips and the guide hole live
 * under panelMask.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;

/// <summary>
/// 主方法，操作管理类
/// </summary>
public class UIMgr : MonoBehaviour
{
    //单例方法
    static UIMgr _instance;

    [HideInInspector]
    public SceneBase curScene;

    [HideInInspector]
    public List<PanelBase> panels;

    [HideInInspector]
    public Transform panelParent;

    [HideInInspector]
    public Transform layerParent;

    [HideInInspector]
    public Transform panelMask;

    public static Dictionary<string, string> classDic;

    public Dictionary<string, int> openPanelIndexDic;

    public AsyncOperation async;

    public float Screenx = GlobalConst.DesignWidth;
    public float Screeny = GlobalConst.DesignHeight;

    /// <summary>
    /// When no instance exists, creates a new GameObject with UIMgr on it; AddComponent runs Awake
    /// at once, which also loads classDic.
    /// </summary>
    public static UIMgr getInstance()
    {
        if (_instance == null)
        {
            GameObject obj = new GameObject();
            obj.name = "UIMgr";
            _instance = obj.AddComponent<UIMgr>();
        }
        return _instance;
    }
    private void Awake()
    {
        Debug.Log("UIMgr.Awake()");
        _instance = this;
        GameObject.DontDestroyOnLoad(this.gameObject);
        classDic = ClassDictionary.getClassDictionary();
    }
    public void init()
    {
        switchToFirstScene();
        // Screen height in design units when the width is fit to DesignWidth: for a 1080×2340
        // screen it is DesignWidth × 2340 / 1080, about 2.17 × DesignWidth.
        Screeny = GlobalConst.DesignWidth * 1.0f * Screen.height / Screen.width;
    }
    // Start is called before the first frame update
    void Start()
    {
    }


    /// <summary>
    /// 切换场景
    /// </summary>
    void switchScene(string sceneName)
    {
        if (curScene != null)
        {
            curScene.onExit();
        }
        async = SceneManager.LoadSceneAsync(sceneName);
        // With activation off, the loaded scene is held back and sceneLoaded does not fire until
        // something sets async.allowSceneActivation to true; the public async field exposes the
        // operation for that.
        async.allowSceneActivation = false;
        // A handler is added on every switch and never removed. Later loads then run onSceneLoaded
        // more than once.
        SceneManager.sceneLoaded += onSceneLoaded;
    }

    private static void onSceneLoaded(Scene s, LoadSceneMode l)
    {
        // Only Home and Play get a scene prefab path: Play gives ui/prefab/play/ScenePlay, and the
        // instance is named ScenePlay.
        string path = "ui/prefab/";
        switch (s.name)
        {
            case "Home":
                path += "home/SceneHome";
                break;
            case "Play":
                path += "play/ScenePlay";
                break;
        }
        GameObject go = Instantiate(Resources.Load(path)) as GameObject;
        go.name = "Scene" + s.name;
    }

    public string getClassPrefabPathByName(string name)
    {
        string obj = "";
        // Returns null, not an empty string, when the name is absent; instantiateGameObjectByName
        // treats both as missing.
        if (classDic.TryGetValue(name, out obj))
        {
            return obj;
        }
        return null;
    }

    private void switchToFirstScene()
    {
        switchScene("Home");
    }

    /// <summary>
    /// 新增一级界面
    /// </summary>
    /// <param name="layername"></param>
    /// <param name="callback"></param>
    public void switchLayer(string layername, CallBack callback = null)
    {
        if (curScene)
        {
            curScene.switchLayer(layername, callback);
        }
    }


    public GameObject instantiateGameObjectByName(string prefabName, Transform parent = null)
    {
        // Loads the Resources path found in classDic and resets the instance's local transform
        // under parent, or under the current scene's canvas when parent is null, which needs
        // curScene to be set.
        string prefabPath = getClassPrefabPathByName(prefabName);
        if (string.IsNullOrEmpty(prefabPath))
        {
            Debug.LogWarning("未获取到预设" + prefabName + "对应的prefabpath，请检查classDictionary是否有相应数据。");
            return null;
        }
        GameObject panel = Instantiate(Resources.Load(prefabPath)) as GameObject;
        panel.transform.SetParent(parent ?? curScene.canvas);
        panel.transform.localPosition = Vector3.zero;
        panel.transform.localRotation = Quaternion.Euler(0, 0, 0);
        panel.transform.localScale = Vector3.one;

        // Adjusts the shared canvas scaler on every call. On a pad it matches height and sizes the
        // object to the design size. Otherwise it matches width and gives the object the screen's
        // height in design units, the same formula init uses for Screeny.
        if (Tools.IsPad())
        {
            getCurCanvas().GetComponent<CanvasScaler>().matchWidthOrHeight = 1f;
            panel.GetComponent<RectTransform>().sizeDelta = new Vector3(GlobalConst.DesignWidth, GlobalConst.DesignHeight);
        }
        else
        {

            getCurCanvas().GetComponent<CanvasScaler>().matchWidthOrHeight = 0;
            panel.GetComponent<RectTransform>().sizeDelta = new Vector3(GlobalConst.DesignWidth, Screen.height * GlobalConst.DesignWidth / Screen.width);
        }


        panel.name = prefabName;

        return panel;
    }


    public void AddPanelByName(string panelname, int showAnim = 0, CallBack callback = null, Vector3 startPos = new Vector3())
    {
        // The open sound plays even when no scene is set or the scene refuses the dialog as
        // already open.
        AudioSourceManager.getInstance().PlayAudio("open");
        if (curScene)
        {
            curScene.AddPanelByName(panelname, showAnim, callback, startPos);
        }
    }

    public void AddCoin()
    {
        if (UserDataMgr.getInstance().lv_p > 1)
        {
            AddPanelByName("PanelAddCoin", showAnim: 2);
        }
    }

    public void DestroyAllPanel()
    {
        // GetComponentsInChildren skips inactive objects by default, and Destroy takes effect at
        // the end of the frame, while the open-dialog record is replaced at once.
        PanelBase[] children = panelParent.GetComponentsInChildren<PanelBase>();
        foreach (PanelBase child in children)
        {
            Destroy(child.gameObject);
        }
        openPanelIndexDic = new Dictionary<string, int>();
    }

    public LayerBase getCurLayer()
    {
        if (curScene != null && curScene.curLayer != null)
        {
            return curScene.curLayer;
        }
        return null;
    }

    public string getCurLayerName()
    {
        if (curScene != null && curScene.curLayer != null)
        {
            return curScene.curLayerName;
        }
        return null;
    }

    public Transform getCurCanvas()
    {
        if (curScene)
        {
            return curScene.canvas;
        }
        return null;
    }

    public void showTip(string desc, int fontsize = 40,
        float delayTime = 0, Vector3 startPos = default, bool showAnim = true, bool showbg = true)
    {
        // Tips go inside panelMask, which SceneBase keeps as the last sibling, so they draw above
        // layers and dialogs.
        GameObject panel = instantiateGameObjectByName("PanelTip", panelMask);
        if (panel != null)
        {
            panel.GetComponent<PanelTip>().showTip(desc, fontsize, delayTime, startPos, showAnim, showbg);
        }
    }

    public void showOldmanTip(string desc)
    {
        // The callback runs inside AddPanelByName right after the dialog is created, so this Find
        // path already reaches it and the text is set before the opening animation ends.
        AddPanelByName("PanelOldmanTip", showAnim: 2, callback: delegate ()
        {
            panelParent.Find("PanelOldmanTip/panel/desc").GetComponent<UnityEngine.UI.Text>().text = desc;
        });
    }

    public void showGemAnim(BigInt count, System.Action callback = null, Transform startTrs = null)
    {
        // count.value is parsed with int.Parse, which throws when the number is outside the int
        // range.
        showGemAnim(int.Parse(count.value), callback, startTrs);
    }

    public void showGemAnim(int count, System.Action callback = null, Transform startTrs = null)
    {
        //获取房子，金币
        GameObject panel = ObjectPoolSingleton.Instance.OutPool("PanelGemAnim", panelMask);

        panel.transform.localPosition = Vector3.zero;
        panel.transform.localScale = Vector3.one;
        if (panel != null)
        {
            panel.GetComponent<PanelGemAnim>().ShowGemAnim(count, callback, startTrs);
        }
    }
    public void ShowStarAnim(int count, System.Action callback = null, Transform startTrs = null)
    {
        //获取房子，金币
        GameObject panel = ObjectPoolSingleton.Instance.OutPool("PanelGemAnim", panelMask);

        panel.transform.localPosition = Vector3.zero;
        panel.transform.localScale = Vector3.one;
        if (panel != null)
        {
            panel.GetComponent<PanelGemAnim>().ShowStarAnim(count, callback, startTrs);
        }
    }

    public void showCoinAnim(BigInt count, System.Action callback = null, Transform startTrs = null)
    {
        //获取房子，金币
        GameObject panel = ObjectPoolSingleton.Instance.OutPool("PanelGemAnim", panelMask);

        panel.transform.localPosition = Vector3.zero;
        panel.transform.localScale = Vector3.one;
        if (panel != null)
        {
            panel.GetComponent<PanelGemAnim>().ShowCoinAnim(count, callback, startTrs);
        }
    }

    public void showCoinAndGemAnim(BigInt count1, int count2, System.Action callback1 = null, System.Action callback2 = null, Transform startTrs1 = null, Transform startTrs2 = null)
    {
        //获取房子，金币
        GameObject panel = ObjectPoolSingleton.Instance.OutPool("PanelGemAnim", panelMask);

        panel.transform.localPosition = Vector3.zero;
        panel.transform.localScale = Vector3.one;
        if (panel != null)
        {
            // Both effects run on the same pooled object, each with its own callback and start
            // transform.
            panel.GetComponent<PanelGemAnim>().ShowCoinAnim(count1, callback1, startTrs1);
            panel.GetComponent<PanelGemAnim>().ShowGemAnim(count2, callback2, startTrs2);
        }
    }

    public void showRewardTip(BigInt count, Transform parent, int type)
    {
        // Nothing appears for zero or less; the tip's world position is set to zero, not its local
        // position, and the text gets a leading +.
        if (count > 0)
        {
            GameObject panel = Instantiate(Resources.Load("ui/prefab/common/Tip")) as GameObject;
            panel.transform.SetParent(parent);
            panel.transform.position = Vector3.zero;
            panel.transform.localScale = Vector3.one;
            panel.transform.localRotation = Quaternion.Euler(0, 0, 0);
            panel.GetComponent<Tip>().ShowTip("+" + count.getStr2(), type);
        }
    }

    void showMoneyAnim(int type, string tip = "")
    {
    }


    /// <summary>
    ///提示信息
    /// </summary>
    public void showTip(string desc, int imageIndex, Vector3 startPos = default, int fontsize = 40, string fontColor = "#ffffff", bool showAnim = true, float delayTime = 0f, bool showbg = false)
    {
        GameObject panel = instantiateGameObjectByName("PanelTip", panelMask);
        if (panel != null)
        {
            panel.GetComponent<PanelTip>().showTip(desc, imageIndex, startPos, fontsize, fontColor, showAnim, delayTime, showbg);
        }
    }

    /// <summary>
    /// 设置全局遮罩
    /// </summary>
    public void setBlockState(bool state)
    {
        // The block state is the enabled flag of the Text component on panelMask; SceneBase raises
        // it while a layer switch or a dialog opening is in progress.
        panelMask.GetComponent<UnityEngine.UI.Text>().enabled = state;
    }

    public void HideHole()
    {
        // The guide hole is the child of panelMask named hole; GuideState and IsHoleShow both
        // report whether it is active, and HideHole closes it only when it is.
        if (GuideState())
        {
            panelMask.Find("hole").GetComponent<GuideMgr>().close();
        }
    }
    public bool IsHoleShow()
    {
        return panelMask.Find("hole").gameObject.activeSelf;
    }

    public void ShowGuideInPos(Vector3 pos, Vector2 size, int type = -1)
    {
        panelMask.Find("hole").gameObject.SetActive(true);

        panelMask.Find("hole").GetComponent<GuideMgr>().ShowHoleInPos(pos, size, type);
    }

    public void ShowGuideHand()
    {
        panelMask.Find("hole").GetComponent<GuideMgr>().ShowHand();

    }

    public bool GuideState()
    {
        return panelMask.Find("hole").gameObject.activeSelf;
    }

    public bool HasPanel()
    {
        PanelBase[] children = panelParent.GetComponentsInChildren<PanelBase>();
        return children.Length > 0;
    }

    public void ShowSuccessTip(int type, int index, string desc)
    {
        panelMask.Find("node_successTip").GetComponent<SuccessTip>().Init(type, index, desc);
    }

    public void ShowBuildSuccessTipLater()
    {
        panelMask.Find("node_successTip").GetComponent<SuccessTip>().ShowBuildTipLater();
    }

    public void ClosePanel(string name)
    {
        // Closing any dialog except the two listed names calls UnityToIOS.showInter(2).
        if (name != "PanelBuffAnim" && name != "PanelPlayerLvup")
        {
            Debug.Log("关闭弹窗");
            UnityToIOS.showInter(2);
        }
        // Removing an unrecorded name does nothing; the broadcast becomes true once the last
        // recorded dialog is closed, for example after both A and B are closed.
        openPanelIndexDic.Remove(name);
        EventCenter.Broadcast<bool>(EventType.ShowUnlockEffect, UIMgr.getInstance().openPanelIndexDic.Count <= 0);
    }
}
