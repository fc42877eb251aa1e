/// <summary>
/// 拼图界面：碎片全部拼到位后关闭。
/// </summary>
public class PanelPinTu : PanelBase
{
    /// <summary>
    /// Pieces placed so far on this panel instance.
    /// </summary>
    private int setCount;

    /// <summary>
    /// 一块碎片拼到了正确位置
    /// </summary>
    public void SetChip()
    {
        setCount++;
        // The chips are counted again on each call, so with 9 chips the ninth call closes the
        // panel.
        if (setCount >= GetComponentsInChildren<Chip>().Length)
        {
            close();
        }
    }
}
