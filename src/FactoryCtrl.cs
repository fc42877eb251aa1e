/*
 * Runs one chicken-farm slot in the scrolling home list. It covers the locked and open states, the
 * level-up, star-up and skin button, the scenery that changes with stars, spawning chickens, egg
 * output while the slot is scrolled away, and the talk bubble. Awake caches child nodes, builds
 * the looping tweens and subscribes to EventCenter, and OnDestroy unsubscribes. init(index) reads
 * the saved factory entry into data_cur and data_next, which every refresh method reads. Start
 * then builds the button pulse, recomputes unlock needs and spawns chickens. Later broadcasts for
 * coins, player level, factory level, star, skin and buffs rebuild data_cur or redraw, and each
 * handler checks that the index matches.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FactoryCtrl : MonoBehaviour
{
    /// <summary>
    /// Pair returned by getUnlockAdCount; onUnlockAdCallBack unlocks once element 0 is at least
    /// element 1.
    /// </summary>
    private int[] adCountList = new int[2];

    public Material material_gray;

    public Sprite[] array_sp_btn;

    private Transform node;

    private Transform generator_egg;

    private Transform starlist;

    private Text text_index;

    private Text text_capacity;

    [HideInInspector]
    public Text text_lv;

    private Image img_chicken;

    private Button btn_lvup;

    private Transform img_up;

    private Transform img_skin;

    private Button btn_unlockAd;

    public Button btn_unlockCoin;

    public GameObject node_unlockInfo;

    private FactoryData data;

    /// <summary>
    /// Config snapshot for the current level and star, rebuilt from saved data by index rather than
    /// edited in place.
    /// </summary>
    public Data_factoryInfo data_cur;

    /// <summary>
    /// Same factory one level higher at the same star.
    /// </summary>
    public Data_factoryInfo data_next;

    public Image img_unlockCoin;

    public Text text_1;

    public Text text_2;

    private Transform lockNode;

    private Transform openNode;

    private Image img_bg;

    private Text text_tip;

    private Text text_name_title;

    private Text text_unlockCost;

    private Transform mask;

    private Transform egg_tip;

    /// <summary>
    /// Spawned Chicken components, used by Update to reset positions when the slot scrolls back
    /// into view.
    /// </summary>
    private List<Chicken> chickens = new List<Chicken>();

    [Space]
    [Header("顶部UI")]
    public Image img_title_chicken;

    public Text text_chickenCount;

    public Transform light_top;

    public Transform light_bottom;

    [Space]
    [Header("鸡场UI")]
    public Image img_top;

    public Image img_bottom;

    public Image img_house;

    public Image img_water;

    public Transform img_eggGenerator;

    public Text text_name;

    public TextMeshProUGUI text_namepro;

    public Transform[] starTrsList;

    [Space]
    [Header("鸡场UI升星资源")]
    public Sprite[] sprite_topList;

    public Sprite[] sprite_bottomList;

    public Sprite[] sprite_houseList;

    public Sprite[] sprite_waterList;

    public Transform node_effect;

    public Transform chickenParent;

    public DragonBones.UnityArmatureComponent dragon_upStar;

    public Transform effect_parent;

    private Image img_title;

    public Text unlockLv;

    private bool open;

    private int index;

    /// <summary>
    /// Endless yoyo scale on the egg generator, created paused in Awake and started by
    /// refreshOpenState once the slot is open.
    /// </summary>
    private Tweener tween;

    /// <summary>
    /// Pulsing loop on the level-up button, built in Start and played or paused by coinChange.
    /// </summary>
    private Sequence btn_sequence;

    /// <summary>
    /// Player levels still missing before unlock, passed to the ad-unlock count calls.
    /// </summary>
    private int needCount;

    /// <summary>
    /// Set to true five seconds after init through Invoke.
    /// </summary>
    private bool hadInit;

    public int bbRewardCount;

    private int starLv;

    /// <summary>
    /// When true for factory 0, coinChange shows sprite 1 on the level-up button and onLvupClick
    /// ignores clicks.
    /// </summary>
    private bool isGuideGrayBtn;

    private int skinIndex;

    /// <summary>
    /// Counts spawn attempts. It is incremented before the 18 cap check, so it can pass 18, and
    /// destroyAllChicken resets it.
    /// </summary>
    public int chickenCount;

    private bool isInit;

    /// <summary>
    /// True while the slot is scrolled far away. Update then broadcasts one egg per second in place
    /// of the hidden chickens.
    /// </summary>
    private bool spawnPauseEgg;

    /// <summary>
    /// One-second countdown for that egg broadcast.
    /// </summary>
    private float timer = 1f;

    /// <summary>
    /// Next entry of starTrsList for showStarAnim, wrapping to 0 past the end.
    /// </summary>
    private int starIndex;

    public Text text_talk1;

    public Text text_talk;

    private GameObject targetChicken;

    private int maxTalkCount;

    private void Awake()
    {
        // Every lookup depends on the prefab's child names; a renamed child makes the following
        // GetComponent or Find fail with a null reference.
        node = transform.Find("node");
        img_title = transform.Find("node/img_title").GetComponent<Image>();
        lockNode = transform.Find("node/img_title/lockNode");
        openNode = transform.Find("node/img_title/openNode");
        img_bg = transform.Find("node/img_bg").GetComponent<Image>();
        generator_egg = transform.Find("node/game/generator_egg");
        starlist = openNode.Find("starlist");
        text_index = openNode.Find("text_index").GetComponent<Text>();
        text_capacity = openNode.Find("text_capacity").GetComponent<Text>();
        text_name_title = openNode.Find("text_name").GetComponent<Text>();
        text_lv = openNode.Find("btn_lvup/text_lv").GetComponent<Text>();
        btn_lvup = openNode.Find("btn_lvup").GetComponent<Button>();
        img_up = btn_lvup.transform.Find("Image");
        img_skin = btn_lvup.transform.Find("img_skin");
        text_tip = lockNode.Find("text_tip").GetComponent<Text>();
        mask = transform.Find("node/mask");
        btn_unlockAd = mask.Find("btn_unlockAd").GetComponent<Button>();
        btn_unlockCoin = mask.Find("btn_unlockCoin").GetComponent<Button>();
        text_unlockCost = mask.Find("btn_unlockCoin/text_unlockCost").GetComponent<Text>();
        egg_tip = transform.Find("node/egg_tip");
        // SetLoops(-1, Yoyo) repeats forever. Auto-kill is off and the tween is paused so it
        // survives and can be started later.
        tween = img_eggGenerator.DOScaleX(0.9f, 0.2f).SetLoops(-1, LoopType.Yoyo);
        tween.SetAutoKill(false);
        tween.Pause();
        // This pulse on the arrow icon is not stored and runs for the object's whole life.
        img_up.DOScale(0.85f, 0.3f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        text_1.text = ConfigDataMgr.getInstance().text_dic["FactoryCtrl"]["text_1"];
        text_2.text = ConfigDataMgr.getInstance().text_dic["FactoryCtrl"]["text_2"];
        // Every factory instance hears every broadcast, so each int handler compares the index
        // with data_cur.index.
        registerEvent();
    }

    private void ShowUnlockEffect(bool state)
    {
        node_effect.gameObject.SetActive(state);
    }

    private void registerEvent()
    {
        EventCenter.AddListener<int>(EventType.ad_unlock, ad_unlock);
        EventCenter.AddListener(EventType.playerLvChange, playerLvChange);
        EventCenter.AddListener(EventType.coinChange, coinChange);
        EventCenter.AddListener<int>(EventType.factoryLvChange, factoryLvChange);
        EventCenter.AddListener<int>(EventType.factoryStarChange, factoryStarChange);
        EventCenter.AddListener<int>(EventType.propBuff, propBuffChange);

        EventCenter.AddListener<int>(EventType.ChangeSkin, ChangeSkin);
        EventCenter.AddListener<bool>(EventType.ShowUnlockEffect, ShowUnlockEffect);
    }

    private void removeEvent()
    {
        EventCenter.RemoveListener<int>(EventType.ad_unlock, ad_unlock);
        EventCenter.RemoveListener(EventType.playerLvChange, playerLvChange);
        EventCenter.RemoveListener(EventType.coinChange, coinChange);
        EventCenter.RemoveListener<int>(EventType.factoryLvChange, factoryLvChange);
        EventCenter.RemoveListener<int>(EventType.factoryStarChange, factoryStarChange);
        EventCenter.RemoveListener<int>(EventType.propBuff, propBuffChange);

        EventCenter.RemoveListener<int>(EventType.ChangeSkin, ChangeSkin);
        EventCenter.RemoveListener<bool>(EventType.ShowUnlockEffect, ShowUnlockEffect);
    }

    /// <summary>
    /// Only rebuilds data; the capacity text stays stale until the next refresh.
    /// </summary>
    private void propBuffChange(int index)
    {
        if (index == data_cur.index)
        {
            data_cur = new Data_factoryInfo(index);
            data_next = new Data_factoryInfo(index, data_cur.level + 1, data_cur.star);
        }
    }

    private void refreshHadInit()
    {
        hadInit = true;
    }

    /// <summary>
    /// Must run before Start, whose playerLvChange and refreshStar read data_cur.
    /// </summary>
    public void init(int index)
    {
        this.index = index;
        // Shown number is 1-based: index 0 displays "1".
        text_index.text = string.Concat(index + 1);
        // A saved level of 0 means locked; data is assigned only for open factories.
        if (UserDataMgr.getInstance().playerData.factoryDatas[index].level != 0)
        {
            open = true;
            data = UserDataMgr.getInstance().playerData.factoryDatas[index];
        }
        else
        {
            open = false;
        }
        data_cur = new Data_factoryInfo(index);
        data_next = new Data_factoryInfo(index, data_cur.level + 1, data_cur.star);
        //顶部资源
        img_title_chicken.overrideSprite = ResourceMgr.LoadImg(data_cur.index, data_cur.star);
        img_title_chicken.SetNativeSize();
        // After SetNativeSize, this scale draws the sprite at a tenth of its pixel size.
        img_title_chicken.transform.localScale = new Vector3(0.1f, 0.1f);
        text_name_title.text = data_cur.name;
        coinChange();
        refreshOpenState();
        Invoke("refreshHadInit", 5);
        // Called with this slot's own index so the match check passes, refreshing capacity, level
        // text and data_next, then coinChange again.
        factoryLvChange(index);
        refreshStarShow();
        // Factory 0 keeps its button locked below level 5 at zero stars.
        if (data_cur.index == 0 && data_cur.level < 5 && data_cur.star == 0)
        {
            isGuideGrayBtn = true;
        }
        skinIndex = FactoriesMgr.Instance.GetSkinByIndex(data_cur.index);
    }

    /// <summary>
    /// Sprite 1 is the unaffordable or locked look and sprite 0 the active look, matching
    /// coinChange.
    /// </summary>
    public void SetGuideGrayState(bool state)
    {
        isGuideGrayBtn = state;
        if (state)
        {
            btn_lvup.GetComponent<Image>().overrideSprite = array_sp_btn[1];
        }
        else
        {
            btn_lvup.GetComponent<Image>().overrideSprite = array_sp_btn[0];
        }
    }

    private void showBBReward()
    {
        // Fires at most once per instance because bbRewardCount is then set to 1, and only with at
        // least one chicken and zero stars.
        if (bbRewardCount < 1 && chickenCount >= 1 && data_cur.star == 0)
        {
            // Int Random.Range excludes its maximum, so levelRandom runs from 1 to chickenCount
            // inclusive.
            int levelRandom = UnityEngine.Random.Range(1, chickenCount + 1);
            int rewardIndex = UnityEngine.Random.Range(0, 100);
            if (rewardIndex < 0)
            {
                EventCenter.Broadcast(EventType.showBBReward, data_cur.index, levelRandom, 0);
            }
            else if (rewardIndex >= 5 && rewardIndex < 5)
            {
                EventCenter.Broadcast(EventType.showBBReward, data_cur.index, levelRandom, 1);
            }
            else
            {
                EventCenter.Broadcast(EventType.showBBReward, data_cur.index, levelRandom, 2);
            }
            bbRewardCount = 1;
        }

    }

    /// <summary>
    /// Re-reads the skin, then destroys and respawns every chicken so new ones are created after
    /// the change.
    /// </summary>
    private void ChangeSkin(int index)
    {
        if (index == data_cur.index)
        {
            skinIndex = FactoriesMgr.Instance.GetSkinByIndex(data_cur.index);
            destroyAllChicken();
            initChicken();
        }
    }

    private void showBBTalk()
    { }

    /// <summary>
    /// Only while the player is below unlockLv is needCount recomputed. For example, unlockLv 10
    /// and player level 7 give 3.
    /// </summary>
    private void playerLvChange()
    {
        if (data_cur.unlockLv > UserDataMgr.getInstance().lv_p)
        {
            needCount = data_cur.unlockLv - UserDataMgr.getInstance().lv_p;
            needCount = ((needCount < 0) ? 0 : needCount);
            adCountList = UserDataMgr.getInstance().getUnlockAdCount(index, needCount);
        }
        refreshOpenState();
    }

    /// <summary>
    /// star indexes every sprite list directly, so each list needs an entry for every star value
    /// data_cur can hold, 0 included.
    /// </summary>
    private void refreshStarShow()
    {
        img_top.overrideSprite = sprite_topList[data_cur.star];
        img_bottom.overrideSprite = sprite_bottomList[data_cur.star];
        img_house.overrideSprite = sprite_houseList[data_cur.star];
        img_water.overrideSprite = sprite_waterList[data_cur.star];
        img_top.SetNativeSize();
        img_bottom.SetNativeSize();
        img_house.SetNativeSize();
        img_water.SetNativeSize();
    }

    public void refreshOpenState()
    {
        text_tip.text = string.Format(ConfigDataMgr.getInstance().text_dic["FactoryCtrl"]["text_tip"], data_cur.unlockLv);
        // Integer division: level 1 gives 2/3+1 = 1, so "1/18"; level 5 gives 6/3+1 = 3, so
        // "3/18".
        text_chickenCount.text = $"{(data_cur.level + 1) / 3 + 1}/18";
        text_name.text = data_cur.name;
        BigInt capacity = data_cur.getAllCapacity();
        // Capacities below 1 are shown as 1 per second.
        if (data_cur.getAllCapacity() < 1)
        {
            capacity = new BigInt(1);
        }
        text_capacity.text = $"{BigIntExpand.getStr2(capacity)}/s";
        text_namepro.text = open ? data_cur.name : "???";
        openNode.gameObject.SetActive(open);
        lockNode.gameObject.SetActive(!open);
        unlockLv.text = string.Format(ConfigDataMgr.getInstance().text_dic["FactoryCtrl"]["text_lv"], data_cur.unlockLv);

        // Starts the egg generator pulse the first time the slot is seen open; it is never paused
        // here.
        if (!tween.IsPlaying() && open)
        {
            tween.Play();
        }
        Color color = new Color(255f, 255f, 255f);
        // Locked slots draw background and scenery at half alpha.
        color.a = ((!open) ? 0.5f : 1f);
        img_bg.color = color;
        img_eggGenerator.GetComponent<Image>().color = color;
        img_top.color = color;
        img_bottom.color = color;
        img_house.color = color;
        img_water.color = color;
        // The mask holds both unlock buttons and shows only while locked.
        mask.gameObject.SetActive(!open);
        if (!open)
        {
            btn_unlockAd.gameObject.SetActive(false);
            node_unlockInfo.SetActive(false);
            // One level short of unlock: the coin button is hidden and the ad button is offered.
            // The second SetActive makes its visibility follow isOnLine.
            if (UserDataMgr.getInstance().lv_p == data_cur.unlockLv - 1)
            {
                btn_unlockCoin.gameObject.SetActive(false);
                btn_unlockCoin.gameObject.GetComponent<Image>().material = LayerHome.getInstance().material_gray;
                btn_unlockAd.gameObject.SetActive(true);
                btn_unlockAd.gameObject.SetActive(UserDataMgr.getInstance().isOnLine);
            }
            else if (UserDataMgr.getInstance().lv_p >= data_cur.unlockLv)
            {
                btn_unlockCoin.gameObject.SetActive(true);
                btn_unlockCoin.gameObject.GetComponent<Image>().material = null;
            }
            else
            {
                btn_unlockCoin.gameObject.SetActive(false);
            }
            text_unlockCost.text = BigIntExpand.getStr2(data_cur.unlockCost);
            // The glow shows when an ad unlock is offered, or when coin unlock is visible and
            // affordable.
            effect_parent.gameObject.SetActive(btn_unlockAd.gameObject.activeSelf || (btn_unlockCoin.gameObject.activeSelf && UserDataMgr.getInstance().coin >= data_cur.unlockCost));
        }
    }

    private void spawnEgg()
    {
        // Sends the slot's own y, whereas Update's broadcast sends y minus 60.
        EventCenter.Broadcast(EventType.ProduceAnEgg, data_cur, transform.localPosition.y);
    }

    public void spawenChicken()
    {
        // Spawns only on levels 1 and those where level+1 is a multiple of 3, such as 2, 5 and 8.
        // Level 5 gives 6 % 3 = 0.
        if ((data_cur.level + 1) % 3 == 0 || data_cur.level == 1)
        {
            chickenCount++;
            // On the 19th call the counter becomes 19 and nothing is created.
            if (chickenCount > 18)
            {
                return;
            }
            GameObject go = Object.Instantiate(Resources.Load("ui/prefab/game/chicken")) as GameObject;
            go.transform.SetParent(chickenParent);
            go.transform.localScale = Vector3.one;
            go.transform.Find("icon").localRotation = Quaternion.Euler(0f, 0f, 0f);
            // Each chicken gets its 1-based slot number, the egg value and a height 60 below the
            // slot.
            go.GetComponent<Chicken>().init(this, chickenCount, data_cur.egg, transform.localPosition.y - 60);
            // First sibling draws each new chicken behind the earlier ones.
            go.transform.SetAsFirstSibling();
            chickens.Add(go.GetComponent<Chicken>());
        }
    }

    /// <summary>
    /// Spawns data_cur.chickenCount chickens. Calling it again without destroyAllChicken adds more
    /// until the 18 cap.
    /// </summary>
    public void initChicken()
    {
        isInit = true;
        if (!open)
        {
            return;
        }
        for (int i = 0; i < data_cur.chickenCount; i++)
        {
            spawnChickenUnchecked();
            // isInit clears when the loop index reaches level-1, and stays true if the loop ends
            // first.
            if (i == data_cur.level - 1)
            {
                isInit = false;
            }
        }
    }

    /// <summary>
    /// Same spawn as spawenChicken without the level test, used when rebuilding the whole flock.
    /// </summary>
    private void spawnChickenUnchecked()
    {
        chickenCount++;
        if (chickenCount > 18)
        {
            return;
        }
        GameObject go = Object.Instantiate(Resources.Load("ui/prefab/game/chicken")) as GameObject;
        go.transform.SetParent(chickenParent);
        go.transform.localScale = Vector3.one;
        go.transform.Find("icon").localRotation = Quaternion.Euler(0f, 0f, 0f);
        go.GetComponent<Chicken>().init(this, chickenCount, data_cur.egg, transform.localPosition.y - 60);
        go.transform.SetAsFirstSibling();
        chickens.Add(go.GetComponent<Chicken>());
    }

    public void runChicken(Vector3 pos)
    {
        for (int i = 0; i < chickenParent.childCount; i++)
        {
            // Compares each chicken's local position with pos, so pos must be in chickenParent's
            // local space; chickens within 50 units speed up.
            if (Vector3.Distance(chickenParent.GetChild(i).transform.localPosition, pos) <= 50)
            {
                chickenParent.GetChild(i).GetComponent<Chicken>().SpeedUp();
            }
        }
    }

    public void refreshChickenData()
    {
        for (int i = 0; i < chickenParent.childCount; i++)
        {
            // Every child of chickenParent must carry a Chicken component.
            chickenParent.GetChild(i).GetComponent<Chicken>().refreshFactoryCtrl(this);
        }
    }

    public void destroyAllChicken()
    {
        // The list is replaced rather than cleared.
        chickens = new List<Chicken>();
        for (int i = 0; i < chickenParent.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so the children still count in
            // childCount until then.
            Destroy(chickenParent.GetChild(i).gameObject);
        }
        // Resetting the count restarts slot numbering at 1 for the next spawn.
        chickenCount = 0;
    }

    private void changeAllChickenSpeedByLevel(int speed)
    {
        for (int i = 0; i < chickenParent.childCount; i++)
        {
        }
    }

    private void Start()
    {
        // The button sequence has to exist before coinChange plays or pauses it.
        initBtnSeq();
        playerLvChange();
        refreshStar();
        initChicken();
    }

    /// <summary>
    /// Public and also called from init and upStarAnimExit with this slot's index.
    /// </summary>
    public void factoryLvChange(int index)
    {
        if (index == data_cur.index)
        {
            text_capacity.text = $"{BigIntExpand.getStr2(data_cur.getAllCapacity())}/s";
            text_chickenCount.text = $"{(data_cur.level + 1) / 3 + 1}/18";
            // Below max level the button shows the level. At max it shows the star-up text, or
            // nothing plus the skin icon once stars are maxed.
            if (data_cur.level < GlobalConst.FactoryMaxLevel)
            {
                text_lv.text = string.Format(ConfigDataMgr.getInstance().text_dic["FactoryCtrl"]["text_lv"], data_cur.level);
            }
            else
            {
                if (data_cur.star < GlobalConst.FactoryMaxStar)
                {
                    text_lv.text = ConfigDataMgr.getInstance().text_dic["FactoryCtrl"]["text_starup"];
                    img_skin.gameObject.SetActive(false);
                }
                else
                {
                    text_lv.text = "";
                    img_up.gameObject.SetActive(false);
                    img_skin.gameObject.SetActive(true);
                }
            }
            data_next = new Data_factoryInfo(data_cur.index, data_cur.level + 1, data_cur.star);
        }
        // Runs for any index, so affordability is rechecked whichever factory changed.
        coinChange();
    }

    private void factoryStarChange(int index)
    {
        if (index == data_cur.index)
        {
            refreshStar();
        }
    }

    /// <summary>
    /// Picks the button sprite: 2 for star-up at max level, 3 when fully maxed, 1 when guide-locked
    /// or unaffordable, 0 when affordable.
    /// </summary>
    public void coinChange()
    {
        if (data_cur.level == GlobalConst.FactoryMaxLevel)
        {
            img_up.gameObject.SetActive(false);
            if (data_cur.star < GlobalConst.FactoryMaxStar)
            {
                btn_lvup.GetComponent<Image>().overrideSprite = array_sp_btn[2];
                // onLvupClick compares text_lv with this exact literal, so the two must stay
                // identical.
                text_lv.text = "升阶";
                img_skin.gameObject.SetActive(false);
                btn_sequence.Play();
            }
            else
            {
                btn_lvup.GetComponent<Image>().overrideSprite = array_sp_btn[3];
                text_lv.text = "";
                img_skin.gameObject.SetActive(true);
                btn_sequence.Pause();
            }
        }
        else
        {
            //1-1-5鸡场未解锁时锁住
            if (isGuideGrayBtn && data_cur.index == 0)
            {
                btn_lvup.GetComponent<Image>().overrideSprite = array_sp_btn[1];
                btn_sequence.Pause();
            }
            else
            {
                if (UserDataMgr.getInstance().coin >= data_cur.lvupCost)
                {
                    btn_lvup.GetComponent<Image>().overrideSprite = array_sp_btn[0];
                    img_up.gameObject.SetActive(true);
                    btn_sequence.Play();
                }
                else
                {
                    btn_lvup.GetComponent<Image>().overrideSprite = array_sp_btn[1];
                    img_up.gameObject.SetActive(false);
                    btn_sequence.Pause();
                }
            }
            // This assignment replaces the formatted level text that factoryLvChange set below max
            // level.
            text_lv.text = $"{data_cur.level}级";
        }
        // Affordable unlock clears the gray material on the unlock button and coin icon, then
        // returns early; otherwise both get the gray material.
        if (UserDataMgr.getInstance().coin >= data_cur.unlockCost)
        {
            btn_unlockCoin.GetComponent<Image>().material = null;
            img_unlockCoin.material = null;
            effect_parent.gameObject.SetActive(btn_unlockAd.gameObject.activeSelf || (btn_unlockCoin.gameObject.activeSelf && UserDataMgr.getInstance().coin >= data_cur.unlockCost));
            return;
        }
        effect_parent.gameObject.SetActive(btn_unlockAd.gameObject.activeSelf || (btn_unlockCoin.gameObject.activeSelf && UserDataMgr.getInstance().coin >= data_cur.unlockCost));
        btn_unlockCoin.GetComponent<Image>().material = LayerHome.getInstance().material_gray;
        img_unlockCoin.material = LayerHome.getInstance().material_gray;
    }

    //鸡场升级
    public void onLvupClick()
    {
        UnityToIOS.Shock2();
        // Guide-locked factory 0 ignores the click after the feedback call.
        if (isGuideGrayBtn && data_cur.index == 0)
        {
            return;
        }
        if (data_cur.level < GlobalConst.FactoryMaxLevel)
        {
            // Relies on the literal set by coinChange.
            if (text_lv.text == "升阶")
            {
                return;
            }

            UIMgr.getInstance().AddPanelByName("PanelFactoryLvup", 2, () =>
            {
                var panel = UIMgr.getInstance().panelParent.Find("PanelFactoryLvup").GetComponent<PanelFactoryLvup>();

                panel.init(this);
            });
            // Runs right after the panel is requested, without waiting for its callback.
            refreshChickenData();
            return;
        }
        // At max level the click opens star-up; once stars are maxed too it opens the skin panel.
        if (data_cur.star < GlobalConst.FactoryMaxStar)
        {
            UIMgr.getInstance().AddPanelByName("PanelFactoryStarup", 2, () =>
            {
                var panel = UIMgr.getInstance().panelParent.Find("PanelFactoryStarup").GetComponent<PanelFactoryStarup>();
                panel.init(this);
            });
            return;
        }
        text_lv.text = ConfigDataMgr.getInstance().text_dic["FactoryCtrl"]["text_lv1"];
        UIMgr.getInstance().AddPanelByName("PanelSkin", 2, () =>
        {
            var panel = UIMgr.getInstance().panelParent.Find("PanelSkin").GetComponent<PanelSkin>();
            panel.Init(data_cur.index);
        });
    }

    private void Update()
    {
        // Distance test between the scrolled content and this slot. Content y -1000 with slot y
        // -200 gives |-600| < 1200, so the slot stays visible.
        if (Mathf.Abs(LayerHome.getInstance().content.localPosition.y + 600 + transform.localPosition.y) >= 1200)
        {
            if (!spawnPauseEgg)
            {
                // The hide work runs once per scroll-out because spawnPauseEgg then stays true.
                spawnPauseEgg = true;
                if (node.gameObject.activeSelf)
                {
                    node.gameObject.SetActive(false);
                }
                for (int i = 0; i < chickens.Count; i++)
                {
                }
            }
        }
        else
        {
            if (!node.gameObject.activeSelf)
            {
                node.gameObject.SetActive(true);
                for (int i = 0; i < chickens.Count; i++)
                {
                    // Chickens reset their positions because they were frozen while the node was
                    // inactive.
                    chickens[i].initPos();
                }
                if (spawnPauseEgg)
                {
                    spawnPauseEgg = false;
                }
            }
        }

        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            timer = 1.0f;
            // Only open slots keep producing while hidden.
            if (spawnPauseEgg && open)
            {
                EventCenter.Broadcast(EventType.ProduceAnEgg, data_cur, transform.localPosition.y - 60);
            }
        }
    }

    private void back()
    {
        if (node.gameObject.activeSelf)
        {
            node.gameObject.SetActive(false);
        }
        for (int i = 0; i < chickens.Count; i++)
        {
        }
    }

    private void forward()
    {
        if (!node.gameObject.activeSelf)
        {
            node.gameObject.SetActive(true);
        }
        for (int i = 0; i < chickens.Count; i++)
        {
        }
    }

    private void OnApplicationPause(bool paused)
    {
    }

    private void OnDestroy()
    {
        // The sequence has auto-kill off, so it must be killed explicitly.
        btn_sequence?.Kill();
        // Unsubscribing keeps EventCenter from calling into a destroyed object.
        removeEvent();
    }

    public void onAdClick()
    {
        UnityToIOS.Shock2();
        // The unlock panel reads which factory to unlock from this field.
        UserDataMgr.getInstance().adUnlockIndex = index;
        UIMgr.getInstance().AddPanelByName("PanelUnlockInAdvance", 2, null);
    }

    public void onUnlockClick()
    {
        UnityToIOS.Shock2();
        // Coins are charged only inside the confirm panel's callback through onUnlock. With enough
        // coins but too low a level, nothing happens.
        if (UserDataMgr.getInstance().coin >= data_cur.unlockCost)
        {
            if (UserDataMgr.getInstance().lv_p >= data_cur.unlockLv)
            {
                UIMgr.getInstance().AddPanelByName("PanelunlockTip", 0, () =>
                {
                    var panel = UIMgr.getInstance().panelParent.Find("PanelunlockTip").GetComponent<PanelunlockTip>();
                    panel.init(data_cur.index, () =>
                    {
                        Debug.Log("huidiao");
                        onUnlock();
                    });
                });
            }
        }
        else
        {
            UIMgr.getInstance().showTip("金币不足");
        }
    }

    //视频解锁
    private void ad_unlock(int index)
    {
        if (index == data_cur.index)
        {
            // Records one more watched ad, re-reads the pair and checks whether the requirement is
            // met.
            UserDataMgr.getInstance().onUnlockAdCountAdd(index, needCount);
            adCountList = UserDataMgr.getInstance().getUnlockAdCount(index, needCount);
            onUnlockAdCallBack();
        }
    }

    private void initBtnSeq()
    {
        btn_sequence = DOTween.Sequence();
        // Scales to 1.08 over 0.1 s for 4 yoyo loops (0.4 s), then waits 0.7 s, repeating a 1.1 s
        // cycle forever.
        btn_sequence.Append(btn_lvup.transform.DOScale(new Vector3(1.08f, 1.08f), 0.1f).SetLoops(4, LoopType.Yoyo));
        btn_sequence.AppendInterval(0.7f);
        btn_sequence.SetLoops(-1, LoopType.Restart);
        btn_sequence.SetAutoKill(false);
        btn_sequence.Pause();
    }

    public void onUnlockAdCallBack()
    {
        // Ad unlock is free: onUnlock(false) passes an empty BigInt as the cost.
        if (adCountList[0] >= adCountList[1])
        {
            onUnlock(false);
            UIMgr.getInstance().AddPanelByName("PanelunlockTip", 0, () =>
            {
                var panel = UIMgr.getInstance().panelParent.Find("PanelunlockTip").GetComponent<PanelunlockTip>();
                panel.init(data_cur.index);
            });
        }
    }

    public void onUnlock(bool payCoin = true)
    {
        // Event id depends on the slot: index 2 gives 52 + 6 = 58, logged as "ads_RV_58".
        int eventId = 52 + index * 3;
        UnityToIOS.UMEvent_GarbeNix("ads_RV_" + eventId);
        Debug.Log("鸡场" + index + "解锁，代码ads_RV_" + eventId);
        UserDataMgr.getInstance().onFactoryOpen(data_cur.index, payCoin ? data_cur.unlockCost : new BigInt());
        // open must be true before refreshOpenState so the mask hides and initChicken does not
        // return early.
        open = true;
        refreshData();
        refreshOpenState();
        initChicken();
        coinChange();
    }

    public void refreshStar()
    {
        // Stars display cumulatively: star 2 shows star1 and star2.
        starlist.Find("img_star1").gameObject.SetActive(data_cur.star >= 1);
        starlist.Find("img_star2").gameObject.SetActive(data_cur.star >= 2);
        starlist.Find("img_star3").gameObject.SetActive(data_cur.star >= 3);
        refreshStarShow();
    }

    public void showEggTip(BigInt count)
    {
        // Zero or negative amounts produce no floating text.
        if (count > 0)
        {
            var tip = (Object.Instantiate(Resources.Load("ui/prefab/common/Tip")) as GameObject);
            tip.transform.SetParent(egg_tip);
            tip.transform.localPosition = Vector3.zero;
            tip.transform.localScale = Vector3.one;
            tip.transform.localRotation = Quaternion.Euler(0, 0, 0);
            tip.GetComponent<Tip>().ShowTip("+" + BigIntExpand.getStr2(count), 2, Vector3.zero, 30, "#FFFFFF");
        }
    }

    public void refreshData()
    {
        data_cur = new Data_factoryInfo(index);
        // Unlike the constructor calls elsewhere, the next level comes from getNextLvData.
        data_next = data_cur.getNextLvData();
    }

    /// <summary>
    /// Chickens vanish at once and respawn 1.5 s later in upStarAnimExit with the new star data.
    /// </summary>
    public void upStar()
    {
        refreshData();
        destroyAllChicken();
        showDragon_upStar();
        Invoke("upStarAnimExit", 1.5f);
    }

    public void refreshFactory()
    {
        if (UserDataMgr.getInstance().playerData.factoryDatas[index].level != 0)
        {
            open = true;
            data = UserDataMgr.getInstance().playerData.factoryDatas[index];
        }
        else
        {
            open = false;
        }
        // Destroying first resets chickenCount so initChicken rebuilds from slot 1.
        destroyAllChicken();
        refreshData();
        playerLvChange();
        refreshStar();
        initChicken();
    }

    private void upStarAnimExit()
    {
        Debug.Log("升星解锁");
        initChicken();
        factoryLvChange(data_cur.index);
        refreshStar();
        // Pow(2, star) is followed by a literal "00%", so star 2 prints x400%.
        UIMgr.getInstance().ShowSuccessTip(0, data_cur.index, string.Format("{0}收益<color=#C92517>x{1}00%</color>\n所有鸡场收益<color=#C92517>x{2}%</color>", data_cur.name, Mathf.Pow(2, data_cur.star), UserDataMgr.getInstance().getStarupRatio()));
    }

    /// <summary>
    /// Timeline: animation and sound at 0 s, star burst at 1.5 s, stars hidden at 3.5 s, background
    /// music resumed at 3 s.
    /// </summary>
    public void showDragon_upStar()
    {
        dragon_upStar.gameObject.SetActive(true);
        AudioSourceManager.getInstance().PlayAudio("upStar", 1, false);
        dragon_upStar.animation.Play("newAnimation", 1);
        Invoke("hideUpstarDragon", 1.5f);
        Invoke("replayBgm", 3);
    }

    private void replayBgm()
    {
        AudioSourceManager.getInstance().replayBgm();
    }

    private void showUpStar_star()
    {
        starTrsList[0].parent.gameObject.SetActive(true);//显示starbg
        starIndex = 0;
        // Only the array's length is used, giving four star animations at random delays of 0 to
        // 0.8 s.
        int[] array = Enumerable.Range(0, 7).OrderBy(t => System.Guid.NewGuid()).Take(4).ToArray();

        for (int i = 0; i < array.Length; i++)
        {
            var delayTime = Random.Range(0.0f, 0.8f);
            Invoke("showStarAnim", delayTime);
        }
        Invoke("hideStar", 2);
    }

    private void showStarAnim()
    {
        if (starIndex > starTrsList.Length - 1)
        {
            starIndex = 0;
        }
        starTrsList[starIndex].gameObject.SetActive(true);
        starTrsList[starIndex].GetComponent<DragonBones.UnityArmatureComponent>().animation.Play("newAnimation", 1);
        starIndex++;
    }

    private void hideStar()
    {
        starTrsList[0].parent.gameObject.SetActive(false);
        for (int i = 0; i < starTrsList.Length; i++)
        {
            starTrsList[i].gameObject.SetActive(false);
        }
    }

    private void hideUpstarDragon()
    {
        showUpStar_star();
        dragon_upStar.gameObject.SetActive(false);
    }

    public void onBgClick()
    {
        // Level 0 slots, which are locked, ignore background taps.
        if (data_cur.level < 1)
        {
            return;
        }
        ShowBB();
    }

    public void ShowBB()
    {
        Debug.Log("说话");
        // Stopping by name restarts the 4 s hide timer, which works because the coroutine is also
        // started by name.
        StopCoroutine("HideBBC");
        //点击娃娃鸡任务进度+1
        NormalSingleton<DailyMgr>.Instance.ChangeTaskCount(0);
        text_talk.text = data_cur.talk[UserDataMgr.getInstance().talkIndexDic[data_cur.index] % data_cur.talk.Length];
        text_talk1.text = text_talk.text;
        text_talk1.gameObject.SetActive(true);
        text_talk.gameObject.SetActive(true);
        UserDataMgr.getInstance().talkIndexDic[data_cur.index] += 1;
        StartCoroutine("HideBBC");
    }

    private IEnumerator HideBBC()
    {
        // Only text_talk1 is hidden afterwards; text_talk stays active.
        yield return new WaitForSeconds(4);
        targetChicken = null;
        text_talk1.gameObject.SetActive(false);
    }
}
