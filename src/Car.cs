/*
 * Moves a pooled delivery car across the storeroom and pays out its load. On each enable the car
 * takes what it can from stock, up to the profit for the storeroom level, and replays its tweens.
 * While driving it asks for the next car at x 400, pays coins at x 650 and returns to the pool at
 * x 800. Every frame it picks a sprite from how full it is and how fast it moves, and toggles its
 * effects.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Car : MonoBehaviour
{
    /// <summary>
    /// Config row for the storeroom level, indexed by level - 1; it is reloaded in OnEnable because
    /// the level can change between trips.
    /// </summary>
    private Data_car data_car;
    /// <summary>
    /// Load carried on this trip, taken from stock in SetCurCapacity and multiplied into the
    /// payout.
    /// </summary>
    private BigInt CurCapacity;
    private Transform box1, box2, box3;
    private Transform box11, box22, box33;
    private Transform effect;
    public Image img_car;
    public Sprite[] list_sp;
    public Transform effect_double;
    public float speed = 1;
    private int touchSpeed = 1;
    private int carDesignSpeed;
    private bool onLevelUp;
    private Transform panelParent;
    private Transform showNode;
    private Tweener tweener;
    private Tweener tweenerMove;
    private int imgType;
    private float timer;
    bool canShowEffect;
    /// <summary>
    /// Each milestone flag fires its action once per trip and is cleared in OnEnable.
    /// </summary>
    bool first400;
    bool first650;
    bool first800;
    void Awake()
    {
        RegisterEvent();
        panelParent = GameObject.Find("PanelParent").transform;
        showNode = transform.Find("show");
        data_car = ConfigDataMgr.getInstance().data_Cars[UserDataMgr.getInstance().playerData.storeroomData.level - 1];
        box1 = transform.Find("box1");
        box2 = transform.Find("box2");
        box3 = transform.Find("box3");
        box11 = transform.Find("box11");
        box22 = transform.Find("box22");
        box33 = transform.Find("box33");
        effect = transform.Find("show/effect_car");
        // Endless yoyo squash on Y; auto-kill is off and it starts paused so OnEnable can Restart
        // it on every pool reuse.
        tweener = transform.DOScaleY(0.95f, 0.25f).SetLoops(-1, LoopType.Yoyo);
        tweener.SetAutoKill(false);
        tweener.Pause();
        // Moves +800 on x over 6 s at timeScale 1, so from x 0 the milestones come at 3 s, 4.875 s
        // and 6 s.
        tweenerMove = transform.DOBlendableLocalMoveBy(new Vector3(800, 0), 6).SetEase(Ease.Linear);
        tweenerMove.SetAutoKill(false);
        tweenerMove.Pause();
    }



    private void RegisterEvent()
    {

    }

    private void RemoveEvent()
    {

    }

    private void storeroomLvChange()
    {
        onLevelUp = true;
    }

    /// <summary>
    /// 刚被激活时设置当前容量
    /// </summary>
    private void OnEnable()
    {
        tweener.Restart(true);
        tweenerMove.Restart(true);
        canShowEffect = false;
        effect.gameObject.SetActive(false);
        data_car = ConfigDataMgr.getInstance().data_Cars[UserDataMgr.getInstance().playerData.storeroomData.level - 1];
        SetCurCapacity();
        first400 = false;
        first650 = false;
        first800 = false;
    }
    /// <summary>
    /// 根据库存设置车子当前容量与图片
    /// </summary>
    private void SetCurCapacity()
    {
        int lv = UserDataMgr.getInstance().playerData.storeroomData.level;
        // A full load takes exactly the level's profit from stock; otherwise the car takes the
        // whole remaining stock.
        if (UserDataMgr.getInstance().stock >= data_car.getProfit(lv))
        {
            CurCapacity = data_car.getProfit(lv);
            //图片类型3
            imgType = 3;
            UserDataMgr.getInstance().onStockChange(data_car.getProfit(lv), false);
        }
        else
        {
            CurCapacity = UserDataMgr.getInstance().stock;
            // Fill picks the sprite: with profit 100, a stock of 45 gives 45 ≥ 30 and 45 < 60, so
            // type 2. Zero stock gives type 0, which hides the image.
            if (CurCapacity < data_car.getProfit(lv) * 3 / 10 && CurCapacity > 0)
            {
                 //图片类型1
                imgType = 1;
            }
            else if (CurCapacity >= data_car.getProfit(lv) * 3 / 10 && CurCapacity < data_car.getProfit(lv) * 6 / 10)
            {
                 //图片类型2
                imgType = 2;
            }
            else if (CurCapacity >= data_car.getProfit(lv) * 6 / 10)
            {
                 //图片类型3
                imgType = 3;
            }
            else
            {
                imgType = 0;
            }
            UserDataMgr.getInstance().onStockChange(UserDataMgr.getInstance().stock, false);
        }
        // Vibrates while a manual speed-up is still running.
        if(UserDataMgr.getInstance().manualSpeedupTargetTime > Tools.GetCurTime() && CurCapacity >= 0)
        {
            UnityToIOS.Shock1();//震动
        }
        
    }

    void Update()
    {
        if (transform.localPosition.x >= 400 && !first400)
        {
            first400=true;
            // Halfway through the trip the storeroom is asked for the next car.
            StoreroomCtrl.getInstance().getCar();
        }
        if (transform.localPosition.x >= 650 && !first650)
        {
            first650=true;
            // Payout = load * doubleProfit * ratio/100 * build-up multiplier; an empty car pays
            // zero.
            BigInt profit = CurCapacity * (UserDataMgr.getInstance().doubleProfit * UserDataMgr.getInstance().getStarupRatio() / 100f) * UserDataMgr.getInstance().GetCurBuildUp();
            // The payout goes to both the coin total and the current-level coin total before the
            // tip is shown.
            UserDataMgr.getInstance().onCoinChange(profit, true);
            UserDataMgr.getInstance().onCurlvCoinChange(profit);
            EventCenter.Broadcast<BigInt>(EventType.ShowCoinTip, profit);
        }
        if (transform.localPosition.x >= 800 && !first800)
        {
            first800=true;
            // The position is reset to zero before pooling, so the relative move tween starts
            // again from the origin on the next enable.
            tweenerMove.Pause();
            gameObject.SetActive(false);
            transform.localPosition = Vector3.zero;
            ObjectPoolSingleton.Instance.JoinPool(this.gameObject, StoreroomCtrl.getInstance().carParent);
        }

        // The speed effect shows only with doubleCarSpeed ≥ 2, a non-empty load and a visible car
        // image.
        if(UserDataMgr.getInstance().doubleCarSpeed >= 2)
        {
            if (CurCapacity <= 0)
            {
                effect.gameObject.SetActive(false);
            }
            else
            {
                effect.gameObject.SetActive(img_car.gameObject.activeSelf);
            }
        }
        else
        {
            effect.gameObject.SetActive(false);
        }
        
        // CGCtrl holds animTimeLine at 0 during the intro, which keeps cars still until it becomes
        // 1.
        tweenerMove.timeScale = StoreroomCtrl.getInstance().speed * UserDataMgr.getInstance().animTimeLine;
        // The box children are hidden every frame.
        box1.gameObject.SetActive(false);
        box2.gameObject.SetActive(false);
        box3.gameObject.SetActive(false);
        box11.gameObject.SetActive(false);
        box22.gameObject.SetActive(false);
        box33.gameObject.SetActive(false);
        // At or below getSpeed the car uses sprites 0 to 2, and above it sprites 3 to 5, so
        // list_sp needs six entries.
        if (tweenerMove.timeScale <= StoreroomCtrl.getInstance().getSpeed())
        {
            img_car.gameObject.SetActive(imgType != 0);
            if (imgType == 1)
            {
                img_car.overrideSprite = list_sp[0];
            }
            else if (imgType == 2)
            {
                img_car.overrideSprite = list_sp[1];
            }
            else if (imgType == 3)
            {
                img_car.overrideSprite = list_sp[2];
            }
        }
        else
        {
            img_car.gameObject.SetActive(imgType != 0);
            if (imgType == 1)
            {
                img_car.overrideSprite = list_sp[3];
            }
            else if (imgType == 2)
            {
                img_car.overrideSprite = list_sp[4];
            }
            else if (imgType == 3)
            {
                img_car.overrideSprite = list_sp[5];
            }
        }
        if (img_car.gameObject.activeSelf)
        {
            // The double-profit effect stays on while buffTargetTime_double is later than the
            // current time.
            effect_double.gameObject.SetActive(UserDataMgr.getInstance().buffTargetTime_double > Tools.GetCurTime());
        }
        else
        {
            effect_double.gameObject.SetActive(false);
        }
    }
    private void OnDestroy()
    {
        RemoveEvent();
    }
}
