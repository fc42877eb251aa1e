/*
 * Queues success notices and shows them one at a time in a single reusable tween. Init and
 * BuildTip enqueue entries. Update dequeues one whenever no animation is running and UserDataMgr
 * does not pause tips. RefreshShow fills in the icon and title by type. The sequence slides the
 * panel in, holds it for 2 s and fades it out. The fade callback resets the position and clears
 * isPlayingAnim, which lets the next entry play.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SuccessTip : MonoBehaviour
{
    public Image img_title;
    public Image img_icon;
    public Text text_title;
    public Text text_desc;
    public Transform buildParent;
    public Text text_lv;
    public Sprite[] array_sp_title;
    public Sprite[] array_sp_task;
    public Sprite sp_rank;
    Queue<DataSuccessTip> queue_tip;
    Sequence seq;
    /// <summary>
    /// Gates Update so that a new tip starts only after the previous fade finishes.
    /// </summary>
    bool isPlayingAnim;
    /// <summary>
    /// The first run uses Play on the paused sequence and later runs use Restart.
    /// </summary>
    int playCount = 0;
    void Awake()
    {
        queue_tip = new Queue<DataSuccessTip>();
        isPlayingAnim = false;
        InitAnim();
    }

    public void Init(int type, int index, string desc)
    {
        Debug.Log("队列加入数值" + type);
        DataSuccessTip data = new DataSuccessTip(type, index, desc);

        queue_tip.Enqueue(data);
    }



    void InitAnim()
    {
        // Captured once in Awake, and the panel returns here after each run.
        Vector3 startPos = transform.localPosition;
        Vector3 endPos = Tools.IsIPhoneX()? new Vector3(0, 692f): new Vector3(0, 550f);

        seq = DOTween.Sequence();
        seq.AppendCallback(()=>
        {
            // A zero-duration fade makes the panel opaque instantly before it slides.
            transform.GetComponent<CanvasGroup>().DOFade(1, 0);
        });
        seq.Append(transform.DOLocalMove(endPos, 0.8f).SetEase(Ease.InSine));
        seq.AppendInterval(2);
        seq.AppendCallback(()=>
        {
            transform.GetComponent<CanvasGroup>().DOFade(0, 0.5f).OnComplete(()=> 
            {
                Debug.Log("动画结束");

                transform.localPosition = startPos;
                // Clearing the flag here, not when the slide ends, keeps queued tips waiting
                // through the hold and fade.
                isPlayingAnim = false;
                int childCount = buildParent.childCount;
                if (childCount > 0)
                {
                    for (int i = 0; i < childCount; i++)
                    {
                        Destroy(buildParent.GetChild(0).gameObject);
                    }
                }
            });
        });
        seq.Pause();
        // The sequence is created paused and is never auto-killed, so the same instance can be
        // replayed for every tip.
        seq.SetAutoKill(false);
    }

    void Update()
    {
        // While tips are paused, entries stay in the queue, not dropped.
        if (!isPlayingAnim && !UserDataMgr.getInstance().IsSuccessTipPause)
        {
            if (queue_tip.Count > 0)
            {

                Debug.Log("播放动画");
                RefreshShow(queue_tip.Dequeue());
                if (playCount == 0)
                {
                    seq.Play();
                }
                else
                {
                    seq.Restart(true);
                }

                playCount++;
                isPlayingAnim = true;

            }
        }
    }

    void RefreshShow(DataSuccessTip data)
    {
        // The type indexes array_sp_title, so it must be below that array's length. Types 0-4 are
        // handled below.
        img_title.overrideSprite = array_sp_title[data.type];
        text_desc.text = data.desc;
        // Resets to defaults, because an earlier tip of another type may have hidden the icon or
        // shown the level text.
        text_lv.gameObject.SetActive(false);
        img_icon.gameObject.SetActive(true);
        switch (data.type)
        {
            case 0:
                img_icon.overrideSprite = ResourceMgr.LoadImg(data.index, UserDataMgr.getInstance().GetFactoryStarByIndex(data.index));
                img_icon.transform.localScale = Vector3.one * 0.5f;
                this.text_title.text = "升阶成功";
                break;
            case 1:
                this.img_icon.gameObject.SetActive(false);
                LoadDragon(data.index);
                this.text_title.text = "建造成功";
                break;
            case 2:
                this.img_icon.overrideSprite = sp_rank;
                this.img_icon.transform.localScale = Vector3.one;
                this.text_lv.gameObject.SetActive(true);
                // For rank tips, the index is shown as the level number, not used as a lookup.
                this.text_lv.text = data.index + "";
                this.text_title.text = "排名提升";
                break;
            case 3:
                this.img_icon.overrideSprite = array_sp_task[data.index];
                this.img_icon.transform.localScale = Vector3.one;
                this.text_title.text = "完成任务";
                break;
            case 4:
                this.img_icon.overrideSprite = ResourceMgr.LoadOrderImg(data.index);
                this.img_icon.transform.localScale = Vector3.one * 0.5f;
                this.text_title.text = "订单完成";
               
                break;
        }
        // Runs after the sprite is chosen, so the icon takes the sprite's pixel size. The per-type
        // scale above then multiplies it.
        img_icon.SetNativeSize();
    }
    DataSuccessTip data_build;
    public void ShowBuildTipLater()
    {
        // PlayerPrefs returns 0 when curBuildIndex is unset, which selects build entry 0.
        BuildData data = ConfigDataMgr.getInstance().buildDatas[PlayerPrefs.GetInt("curBuildIndex")];
        string text = string.Format("完成<color=#C92517>{0}</color>的建设\n好评<color=#C92517>+{1}</color>" , data.name, data.glory); 
        data_build = new DataSuccessTip(1, data.index, text);
        // Drops any earlier scheduled BuildTip, so only the latest build tip is delivered.
        // data_build is overwritten too.
        CancelInvoke();
        // The delay is end time minus now, floored at zero. An end of 1000 with a current time of
        // 970 waits 30 s, and a past end fires at once.
        Invoke("BuildTip", Mathf.Max(0,UserDataMgr.getInstance().timeStamp_curBuildEnd - Tools.GetCurTime()));
    }

    void BuildTip()
    {
        queue_tip.Enqueue(data_build);
    }

    void LoadDragon(int index)
    {
        GameObject obj = Instantiate(Resources.Load("ui/prefab/game/build/build_" + index)) as GameObject;
        obj.transform.SetParent(this.buildParent.transform);
        // Build prefabs are enlarged 30 times to fit the UI.
        obj.transform.localScale = Vector3.one * 30;
        obj.transform.localPosition = Vector3.zero;
    }

}


public class DataSuccessTip
{
    public int type { get; set; }
    public int index { get; set; }
    public string desc { get; set; }

    public DataSuccessTip(int type, int index, string desc)
    {
        this.type = type;
        this.index = index;
        this.desc = desc;
    }
}
