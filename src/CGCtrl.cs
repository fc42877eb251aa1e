/*
 * Plays a one-time intro sequence. Text is revealed one character at a time, and after a pause a
 * mask shrinks while the image and description are scaled and moved against it. The intro shows
 * only while the "CG" preference is 0 and coin is "0". It holds animTimeLine at 0 until the text
 * is complete and then sets it to 1. When the mask scale reaches zero it stores "CG" = 1,
 * deactivates itself and sets buffTime from buffCDTime.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// CG动画打字机
/// </summary>
public class CGCtrl : MonoBehaviour
{
    /// <summary>
    /// 文字打字机间隔时间
    /// </summary>
    [Header("文字打字机间隔时间")]
    public float typeInterval = 0.1f;
    /// <summary>
    /// 文字UI
    /// </summary>
    public Text text;
    /// <summary>
    /// 遮罩
    /// </summary>
    public Transform mask;
    /// <summary>
    /// 图片
    /// </summary>
    public Transform image;
    public Transform desc;
    /// <summary>
    /// 基础缩小速度
    /// </summary>
    [Header("基础缩小速度")]
    public float speed = 0.02f;
    /// <summary>
    /// 缩小加速度
    /// </summary>
    [Header("缩小加速度")]
    public float speed1 = 0.001f;
    /// <summary>
    /// 文字描述
    /// </summary>
    public string content;
    /// <summary>
    /// 打字机结束后延迟timer秒后开始缩小动画
    /// </summary>
    [Header("打字机结束后延迟timer秒后开始缩小动画")]
    public float timer = 1.5f;
    /// <summary>
    /// Time of the last character reveal; Update adds a character only when more than typeInterval
    /// has passed since it.
    /// </summary>
    private float lastTypeTime;
    /// <summary>
    /// Number of characters of content currently shown.
    /// </summary>
    private int cutLength = 0;
    /// <summary>
    /// Lets the end-of-text step run once, so changeState is scheduled a single time.
    /// </summary>
    private bool canChangeState = true;
    private bool canClose;
    /// <summary>
    /// Starting mask scale; the same 2.5 appears in the position formulas, so at the start the
    /// image and description sit at their base positions.
    /// </summary>
    private float scale = 2.5f;
    /// <summary>
    /// 动效偏移量
    /// </summary>
    private float y;
    private void Start()
    {
        if (PlayerPrefs.GetInt("CG") == 0 && UserDataMgr.getInstance().coin == "0")
        {
            gameObject.SetActive(true);
            UserDataMgr.getInstance().animTimeLine = 0;
        }
        else
        {
            gameObject.SetActive(false);
        }
        content = ConfigDataMgr.getInstance().text_dic["CGCtrl"]["text_desc"];
        // Extra height of the screen in design units at the current aspect, divided by 5. A screen
        // taller than the design gives a positive y, which moves the image down and the
        // description up.
        y = (Screen.height / (Screen.width * 1.0f) * GlobalConst.DesignWidth - GlobalConst.DesignHeight) / 5;
        image.transform.localPosition = new Vector3(0, 58 - y);
        desc.transform.localPosition = new Vector3(0, 120 + y);

    }

    private void Update()
    {
        if (Time.time - lastTypeTime > typeInterval)
        {
            lastTypeTime = Time.time;
            if (cutLength < content.Length)
            {
                cutLength += 1;
                text.text = content.Substring(0, cutLength);

            }

            else if (canChangeState)
            {
                UserDataMgr.getInstance().animTimeLine = 1f;
                Invoke("changeState", timer);
                Debug.Log("第一次开场动画");
                canChangeState = false;
            }


        }

        // Shrinks per frame, not per second, and speeds up: 2.5 becomes 2.48 and speed becomes
        // 0.021 after the first frame. Children get 1/scale, so mask scale times child scale stays
        // 1.
        if (canClose && scale > 0)
        {
            scale -= speed;
            speed += speed1;
            mask.localScale = new Vector3(scale, scale);
            image.localScale = new Vector3(1 / scale, 1 / scale);
            desc.localScale = new Vector3(1 / scale, 1 / scale);
            desc.localPosition = new Vector3(0, (120 + y) * 2.5f / scale);
            image.localPosition = new Vector3(0, (58 - y) * 2.5f / scale);
        }
        else if (scale <= 0)
        {
            PlayerPrefs.SetInt("CG", 1);
            gameObject.SetActive(false);
            UserDataMgr.getInstance().buffTime = UserDataMgr.getInstance().buffCDTime;

        }
    }

    private void changeState()
    {
        canClose = true;
    }
}
