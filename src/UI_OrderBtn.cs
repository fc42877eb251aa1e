/*
 * Drives the order button, a countdown bar and a sliding motor animation from order data. Once per
 * second, Update reads the order claim state and target times from UserDataMgr, refreshes the bar
 * and countdown text, and calls CheckShow. GetTargetState turns player level and order timing into
 * a state code. CheckShow acts only when that code changes, fading the button and starting DOTween
 * and DragonBones animations. The sequence field is shared by ShowMotor, ShowMotorEnd and
 * HideMotor; the latter two kill it before starting their own tweens.
 */
using DG.Tweening;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;

public class UI_OrderBtn : MonoBehaviour
{
    public Transform node_motor;
    public Transform node_bar;

    public UnityArmatureComponent dragon;

    public Image img_btn;
    public Image img_red;
    public Image img_order_bar;

    public Text text_order_time;

    /// <summary>
    /// Holds the last sequence built by ShowMotor, so a later state change can stop its pending
    /// steps.
    /// </summary>
    public Sequence sequence;

    private int timer_orderNeed;

    private int orderTime_min;
    private int orderTime_sec;

    private float timer;
    void Start()
    {
        // Passing true marks the first check, so starting in state 3 does not show the success
        // tip.
        CheckShow(true);
    }

    void Update()
    {
        timer += Time.deltaTime;

        if (timer >= 1f)
        {
            // The timer is reset to zero rather than reduced by one, so the leftover fraction of a
            // second is dropped.
            timer = 0;

            if (UserDataMgr.getInstance().orderClaimState == 1)
            {
                if (UserDataMgr.getInstance().orderClaimTargetTime > Tools.GetCurTime())
                {
                    //订单剩余时间 秒
                    timer_orderNeed = UserDataMgr.getInstance().orderClaimTargetTime - Tools.GetCurTime();

                    // Elapsed over total, with the config time converted from minutes to seconds:
                    // time 5 gives 300 s, and 120 s left gives (300-120)/300 = 0.6.
                    img_order_bar.fillAmount = ((ConfigDataMgr.getInstance().orderDatas[UserDataMgr.getInstance().curOrderIndex].time * 60f) - timer_orderNeed) / (ConfigDataMgr.getInstance().orderDatas[UserDataMgr.getInstance().curOrderIndex].time * 60f);

                    text_order_time.text = timer_orderNeed + "秒";

                    //剩余时间分钟
                    orderTime_min = (timer_orderNeed % (60 * 60)) / 60;
                    //剩余时间秒钟
                    orderTime_sec = timer_orderNeed % 60;

                    if (timer_orderNeed < 60)
                    {
                        text_order_time.text = timer_orderNeed + "秒";
                    }
                    else
                    {
                        text_order_time.text = ((orderTime_min < 10) ? "0" + orderTime_min : ((orderTime_min).ToString())) + ":" + ((orderTime_sec < 10) ? "0" + orderTime_sec : ((orderTime_sec).ToString()));
                    }
                }
                else
                {
                    img_order_bar.fillAmount = 0;
                    text_order_time.text = "";
                }
            }
            else
            {
                text_order_time.text = "";
            }
            // The bar shows only while the text is non-empty, meaning an order is claimed and
            // still counting down.
            node_bar.gameObject.SetActive(!string.IsNullOrEmpty(text_order_time.text));

            CheckShow();
        }
    }

    /// <summary>
    /// Starts at -1, which matches no code, so the first CheckShow always applies a state.
    /// </summary>
    private int state = -1;
    /// <summary>
    /// Returns 5 when lv_p is below 3, 0 while an unclaimed order is cooling down, 1 once cooldown
    /// ends, 2 while any other claim state is counting down, and 3 once that time is reached.
    /// </summary>
    private int GetTargetState()
    {
        int targetState = 0;

        if (UserDataMgr.getInstance().lv_p < 3)
        {
            targetState = 5;
        }
        else if (UserDataMgr.getInstance().orderClaimState == 0)//没接单
        {
            if (UserDataMgr.getInstance().nextOrderTargetTime > Tools.GetCurTime())//还没冷却完
            {
                targetState = 0;
            }
            else//冷却完
            {
                targetState = 1;
            }
        }
        else if (UserDataMgr.getInstance().orderClaimTargetTime > Tools.GetCurTime())//receipt
        {
            targetState = 2;
        }
        else
        {
            targetState = 3;
        }

        return targetState;
    }

    private void CheckShow(bool isInit = false)
    {
        int targetState = GetTargetState();

        // Acting only on change keeps the fades and animations from restarting every second.
        if (state != targetState)
        {
            state = targetState;

            switch (state)
            {
                case 0:
                case 2:
                    ShowBtn();
                    HideMotor();
                    break;
                case 1:
                    HideBtn();
                    ShowMotor();
                    break;

                case 3:
                    // The state is recorded even when a PanelOrder is present, so the motor end is
                    // not retried while the state stays 3.
                    if (UIMgr.getInstance().panelParent.GetComponentInChildren<PanelOrder>() == null)
                    {
                        HideBtn();
                        ShowMotorEnd();
                    }

                    if (!isInit)
                    {
                        LayerHome.getInstance().ShowOrderSuccessTip();
                    }
                    break;

                case 5:
                    HideBtn();
                    HideMotor();
                    break;
            }
        }
    }

    private void ShowBtn()
    {
        img_btn.DOKill();
        img_btn.DOFade(1, 0.2f);
    }

    private void HideBtn()
    {
        img_btn.DOKill();
        img_btn.DOFade(0, 0.2f);
    }

    private void ShowMotor()
    {
        img_red.gameObject.SetActive(true);

        sequence = DOTween.Sequence();
        // Waits 3 s, fades the red image in, pulses it to 1.2 scale with four yoyo loops, fades it
        // out, then slides the motor from x 120 to 0 over 1.2 s.
        sequence.AppendInterval(3);
        sequence.Append(img_red.DOFade(1, 0.2f));
        sequence.Append(img_red.transform.DOScale(Vector3.one * 1.2f, 0.2f).SetLoops(4, LoopType.Yoyo));
        sequence.Append(img_red.DOFade(0, 0.2f));
        sequence.AppendCallback(() =>
        {
            img_red.gameObject.SetActive(false);
            node_motor.transform.localPosition = new Vector3(120, 0);
            node_motor.GetComponent<CanvasGroup>().DOFade(1, 0.2f);
            dragon.animation.Play("run");
        });
        sequence.Append(node_motor.DOLocalMoveX(0, 1.2f).SetEase(Ease.Linear).OnComplete(() =>
        {
            dragon.animation.Play("stop");
        }));
    }

    private void ShowMotorEnd()
    {
        // Skips the red pulse; it kills any pending ShowMotor sequence so the two slides do not
        // run together.
        sequence?.Kill();
        node_motor.DOKill();
        node_motor.transform.localPosition = new Vector3(120, 0);
        node_motor.GetComponent<CanvasGroup>().DOFade(1, 0.2f);
        dragon.animation.Play("run");
        node_motor.DOLocalMoveX(0, 1.2f).SetEase(Ease.Linear).OnComplete(() =>
        {
            img_red.gameObject.SetActive(false);
            dragon.animation.Play("stop");
        });
    }

    private void HideMotor()
    {
        sequence?.Kill();
        node_motor.DOKill();
        // Only the alpha is faded; the motor's position is left where it was.
        node_motor.GetComponent<CanvasGroup>().DOFade(0, 0.2f).OnComplete(() =>
        {
        });
    }
}
