/*
 * Draws one day cell of a seven-day weekly sign-in. The cell's GameObject name must parse as its
 * day number. It redraws on Start and on the OnCellSigninWeeklyRefresh event. curIndex is the
 * current day: sum % 7 if today is unclaimed, otherwise (sum - 1) % 7. For example, with sum 3
 * unclaimed, days 0–2 are masked and ticked, and day 3 is open. With sum 3 already claimed,
 * curIndex is 2, so days 0–2 are masked and ticked.
 */
using UnityEngine;
using UnityEngine.UI;
public class Cell_signinWeekly : MonoBehaviour
{
    private Transform node_selected;
    private Transform node_mask;
    private Image img_icon;
    private Transform node_dui;

    public Sprite[] list_sp;


    private int index;
    private int curIndex;
    private bool isCanSignin = true;

    void Awake()
    {
        node_selected = transform.Find("img_selected");
        node_mask = transform.Find("img_mask");
        node_dui = transform.Find("img_claimed");
        img_icon = GetComponent<Image>();
        EventCenter.AddListener(EventType.OnCellSigninWeeklyRefresh, RefreshShow);
    }
    void OnDestroy()
    {
        EventCenter.RemoveListener(EventType.OnCellSigninWeeklyRefresh, RefreshShow);
    }

    public void Start()
    {
        RefreshShow();
    }
    private void RefreshShow()
    {
        // int.Parse throws if the name is not an integer.
        index = int.Parse(gameObject.name);
        isCanSignin = UserDataMgr.getInstance().today_signinWeeklyState == 0;

        curIndex = (isCanSignin ? UserDataMgr.getInstance().sum_signinWeeklyCount % 7 : (UserDataMgr.getInstance().sum_signinWeeklyCount - 1) % 7);

        node_mask.gameObject.SetActive(index < curIndex || (index == curIndex && !isCanSignin));
        node_dui.gameObject.SetActive(index < curIndex || (index == curIndex && !isCanSignin));
        // The first round lasts while sum < 7, or while sum == 7 and today is already claimed.
        if (UserDataMgr.getInstance().sum_signinWeeklyCount < 7 || (UserDataMgr.getInstance().sum_signinWeeklyCount == 7 && !isCanSignin))
        {
            Debug.Log("第一轮");
        }
        else
        {
            Debug.Log("第=轮");
            // After the first round, cells "2" and "6" switch to alternate icons.
            if (gameObject.name == "2")
            {
                img_icon.overrideSprite = list_sp[0];
            }
            if (gameObject.name == "6")
            {
                img_icon.overrideSprite = list_sp[1];
            }
        }
    }
}
