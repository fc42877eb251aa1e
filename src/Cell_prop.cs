/*
 * Fills one book cell from the player's unlocked and new-item index lists. Locked items show ???
 * with no info, and the red dot follows its own list, not the lock.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 道具图鉴格子：已收集显示名称与说明，新获得的带红点。
/// </summary>
public class Cell_prop : MonoBehaviour
{
    public Text text_name;
    public Text text_info;
    public Transform node_lock;
    public Transform node_red;

    public void init(BookData data)
    {
        bool unlock = UserDataMgr.getInstance().list_bookData_unlock.Contains(data.index);
        text_name.text = unlock ? data.name : "???";
        text_info.text = unlock ? data.info : "";
        node_lock.gameObject.SetActive(!unlock);
        node_red.gameObject.SetActive(UserDataMgr.getInstance().list_bookData_red_prop.Contains(data.index));
    }
}
