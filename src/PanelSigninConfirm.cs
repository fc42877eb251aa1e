/*
 * Shows a reward item that has just been found. Awake starts the looping light spin, the star
 * twinkle and the pulsing close-button label. init then fills the icon and texts from a BookData
 * and starts a coroutine that lines up the three detail lines one frame later. onCloseClick runs
 * the optional callback given to init, resumes the background music and closes the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelSigninConfirm : PanelBase
{
    public Image img_light;
    public Image img_star;
    public Image img_icon;
    public Text text_name;
    public Text text_from;
    public Text text_info;
    public Text text_desc;
    private BookData data;
    private CallBack callback;

    void Awake()
    {
        // Turning -180 degrees every 20 seconds with incremental loops keeps the light spinning at
        // a steady speed.
        img_light.transform.DOLocalRotate(new Vector3(0, 0, -180), 20, RotateMode.Fast).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
        img_star.DOFade(0, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);

        text_desc.text="";


        showCloseAnim();
    }
    public Transform button;
    void showCloseAnim()
    {
        // The zero-duration fade sets the label to 0.1 alpha first, so the looping sequence swings
        // between 0.1 and 1 with a 0.25 second hold.
        button.GetComponentInChildren<Text>().DOFade(0.1f, 0);
        button.gameObject.SetActive(true);
        Sequence daiji = DOTween.Sequence();
        daiji.Append(button.GetComponentInChildren<Text>().DOFade(1, 0.67f));
        daiji.AppendInterval(0.25f);
        daiji.SetEase(Ease.Linear);
        daiji.SetLoops(-1, LoopType.Yoyo);
    }
    public void init(BookData data, CallBack callback = null)
    {
        this.data = data;
        this.callback = callback;

        AudioSourceManager.getInstance().PlayAudio("prop");
        img_icon.overrideSprite = ResourceMgr.LoadBookImg(data.index);
        img_icon.SetNativeSize();
        img_icon.transform.localScale = new Vector3(1.2f, 1.2f);
        text_name.text = data.name;
        // data.from itself is the format string, so any {0} placeholder inside it is filled with
        // data.orderIndex.
        text_from.text=string.Format("发现："+data.from,data.orderIndex);
        text_info.text="效果：增加10分钟离线收益";
        text_desc.text = string.Format("描述：{0}", data.info);
        StartCoroutine("InitDescPos");

        UserDataMgr.getInstance().onBookDataAddRed_prop(data.index);
    }

    IEnumerator InitDescPos()
    {
        // Waiting one frame gives the UI a layout pass after the texts were set, so sizeDelta
        // holds the new widths.
        yield return 0;
        float w1 = text_from.GetComponent<RectTransform>().sizeDelta.x;
        float w2 = text_info.GetComponent<RectTransform>().sizeDelta.x;
        float w3 = text_desc.GetComponent<RectTransform>().sizeDelta.x;
        Debug.Log("info:" + w1+"/desc:" + w2+ "/desc:" + w3);
        // The widest line stays at x 0 and each other line moves left by half the width
        // difference. With w1 at 400 and w2 at 300, the info line moves to x -50. If two lines
        // share the largest width, no branch runs and the positions stay as they were.
        if (w1 > w2 && w1 > w3)
        {
            text_from.transform.localPosition = new Vector3(0, -268);
            text_info.transform.localPosition = new Vector3(-(w1-w2)/2, -318);
            text_desc.transform.localPosition = new Vector3(-(w1-w3)/2, -368);

        }else if (w2 >w1 && w2 > w3)
        {
            text_from.transform.localPosition = new Vector3(-(w2-w1) / 2, -268);
            text_info.transform.localPosition = new Vector3(0, -318);
            text_desc.transform.localPosition = new Vector3(-(w2-w3) / 2, -368);
        }
        else if (w3 >w1 && w3 > w2)
        {
            text_from.transform.localPosition = new Vector3(-(w3-w1) / 2, -268);
            text_info.transform.localPosition = new Vector3(-(w3-w2) / 2, -318);
            text_desc.transform.localPosition = new Vector3(0, -368);
        }
    }
    public void onCloseClick()
    {
        // The weekly sign-in panel passes a callback here that opens the coin reward dialog after
        // this panel.
        if (callback != null)
        {
            callback();
        }
        AudioSourceManager.getInstance().replayBgm();
        close();
    }
}
