/*
 * Moves one chicken back and forth across its factory and times its eggs. Each frame, Update walks
 * it within ±250 on x and counts a timer down; the walk runs three times faster for two seconds
 * after SpeedUp. At zero the timer broadcasts ProduceAnEgg with the factory data and walkY, which
 * LayerHome listens for. The cycle length comes from the factory's speed. Nothing runs until init
 * has set ctrl, and the chicken stops while the factory's node is inactive.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 鸡场里来回走动的鸡，每个产蛋周期生一个蛋（广播 ProduceAnEgg）。
/// 鸡场等级越高越快，小鸡快跑 buff 期间速度翻倍，点击附近时短暂快跑。
/// </summary>
public class Chicken : MonoBehaviour
{
    private FactoryCtrl ctrl;
    private Transform node;
    private int chickenNo;
    private float walkY;
    private float timer;
    private float runTimer;
    private int dir = 1;

    /// <summary>
    /// 鸡场宽度一半，鸡在 [-range, range] 内走动
    /// </summary>
    private const float range = 250f;
    private const float walkSpeed = 40f;

    void Awake()
    {
        EventCenter.AddListener<int, int>(EventType.chickenSpeedUp, chickenSpeedUp);
        EventCenter.AddListener(EventType.doubleSpeed, doubleSpeed);
    }

    void OnDestroy()
    {
        EventCenter.RemoveListener<int, int>(EventType.chickenSpeedUp, chickenSpeedUp);
        EventCenter.RemoveListener(EventType.doubleSpeed, doubleSpeed);
    }

    public void init(FactoryCtrl ctrl, int chickenNo, BigInt egg, float walkY)
    {
        // chickenNo staggers the first egg: a 10 s cycle with chicken 9 gives its first egg after
        // 5 s, while chicken 0 lays on its first frame.
        this.chickenNo = chickenNo;
        this.walkY = walkY;
        refreshFactoryCtrl(ctrl);
        initPos();
        // 各只鸡错开产蛋时间
        timer = getTime() * chickenNo / 18f;
    }

    /// <summary>
    /// 随机站到鸡场内某处
    /// </summary>
    public void initPos()
    {
        transform.localPosition = new Vector3(Random.Range(-range, range), 0);
    }

    public void refreshFactoryCtrl(FactoryCtrl ctrl)
    {
        this.ctrl = ctrl;
        node = ctrl.transform.Find("node");
    }

    /// <summary>
    /// 被点到时快跑两秒
    /// </summary>
    public void SpeedUp()
    {
        runTimer = 2f;
        transform.DOScale(Vector3.one * 1.1f, 0.1f).SetLoops(2, LoopType.Yoyo);
    }

    private void chickenSpeedUp(int factoryIndex, int level)
    {
        if (ctrl != null && factoryIndex == ctrl.data_cur.index)
        {
            refreshFactoryCtrl(ctrl);
        }
    }

    private void doubleSpeed()
    {
        // Cuts short a wait that started before the buff: 8 s left with a new 5 s cycle becomes 5
        // s.
        timer = Mathf.Min(timer, getTime());
    }

    /// <summary>
    /// 产蛋周期（秒）：速度 100 时 10 秒，buff 期间减半
    /// </summary>
    private float getTime()
    {
        // E.g. speed 200 gives 5 s, or 2.5 s during the buff.
        float time = 10f * 100f / ctrl.data_cur.speed;
        return UserDataMgr.getInstance().buffTargetTime_chicken > Tools.GetCurTime() ? time / 2 : time;
    }

    void Update()
    {
        // 鸡场移出屏幕时由鸡场自己按秒产蛋，鸡不再生蛋
        if (ctrl == null || !node.gameObject.activeSelf)
        {
            return;
        }
        float step = walkSpeed * Time.deltaTime * (runTimer > 0 ? 3 : 1);
        runTimer -= Time.deltaTime;
        Vector3 pos = transform.localPosition;
        // Reverses when the next step would pass ±250 and then steps back, so x stays inside the
        // range.
        if (Mathf.Abs(pos.x + step * dir) > range)
        {
            dir = -dir;
        }
        transform.localPosition = new Vector3(pos.x + step * dir, pos.y);

        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            timer = getTime();
            EventCenter.Broadcast(EventType.ProduceAnEgg, ctrl.data_cur, walkY);
        }
    }
}
