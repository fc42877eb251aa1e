/*
 * Runs a lucky wheel with eight weighted slots, three milestone boxes and a progress bar tied to
 * DailyMgr's daily spin count. A spin picks its slot first, then either starts right away (first
 * spin of the day) or waits for an ad that calls back through the ad_truntable event. adCallback
 * turns the table to the chosen slot, and when the tween finishes it bumps the spin count and
 * hands out the slot's reward. isTurning blocks new spins and closing while the wheel moves.
 * isCanClick stays false until the reward confirm dialog calls back.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelTurntable : PanelBase
{
	public Image img_table;

	public Image img_bar;

	public Image box1_0;

	public Image box1_1;

	public Image box1_2;

	public Image box2_0;

	public Image box2_1;

	public Image box2_2;

	public Image box3_0;

	public Image box3_1;

	public Image box3_2;

	public GameObject prefab;

	public Text text_btn;

	public Image img_btn;

	public Image img_ad;

	private int gemCost = 5;

	private bool isCanClick = true;

	/// <summary>
	/// Slot weights out of 100, indexed by slot, so they double as percentages: slot 6 lands 2
	/// times in 100 rolls.
	/// </summary>
	private int[] slotWeights = new int[8] { 10, 22, 15, 22, 7, 15, 2, 7 };

	private float timer;

	private int timer_countdown;

	private int fullCountNeedTime;

	private int curClaimIndex;

	/// <summary>
	/// Coin value of one reward unit, set in Start from the storeroom's profit and multiplied by
	/// each coin reward's count.
	/// </summary>
	private BigInt rewardByMinute;

	private bool isTurning;

	private int t_hour;

	private int t_min;

	private int t_sec;

	private string t_hour_str;

	private string t_min_str;

	private string t_sce_str;

	private string time_str;

	private void Awake()
	{
		UnityToIOS.UMEvent_GarbeNix("ads_RV_43");
		Tracking.Instance.setEvent("event_2");
		UnityToIOS.UMEvent_GarbeNix("ads_RV_4");
		EventCenter.AddListener(EventType.ad_truntable, adCallback);
	}

	private void OnDestroy()
	{
		EventCenter.RemoveListener(EventType.ad_truntable, adCallback);
	}

	private void Start()
	{
		// The config array is zero-based while the storeroom level starts at 1, hence the level -
		// 1 index.
		BigInt profit = ConfigDataMgr.getInstance().data_Cars[UserDataMgr.getInstance().playerData.storeroomData.level - 1].getProfit(UserDataMgr.getInstance().playerData.storeroomData.level);
		rewardByMinute = profit * 24f;
		refreshCount();
		InitList();
		refresh();
		RefreshBar();
		BoxAnim();
	}

	private void refreshCount()
	{
	}

	private void InitList()
	{
		for (int i = 0; i < slotWeights.Length; i++)
		{
			GameObject go = UnityEngine.Object.Instantiate(prefab);
			go.transform.SetParent(img_table.transform);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			go.GetComponent<Cell_lucky>().Init(i);
		}
	}

	private void playAnim(Action callback)
	{
		// The table is reset to 0° and its tweens are killed so the rotation always starts from
		// zero and the final angle equals the random angle.
		img_table.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		img_table.transform.DOKill();
		int randomAngleByIndex = getRandomAngleByIndex();
		UnityEngine.Debug.Log(randomAngleByIndex);
		// Duration is the angle / 360, about one second per turn: 1170° takes 3.25 s.
		img_table.transform.DOBlendableRotateBy(new Vector3(0f, 0f, randomAngleByIndex), (float)randomAngleByIndex / 360f, RotateMode.LocalAxisAdd)
			.OnComplete(delegate
			{
				callback();
			});
	}

	public void onAdClick()
	{
		if (!isTurning && isCanClick)
		{
			// The slot is chosen before any ad is shown, so curClaimIndex is ready when adCallback
			// plays the animation.
			getRandomIndex();
			// The first spin of the day (count 0) skips the ad.
			if (NormalSingleton<DailyMgr>.Instance.count_lucky == 0)
			{
				adCallback();
			}
			else
			{
				UnityToIOS.showAd("turntable");
			}
		}
	}

	private void adCallback()
	{
		isCanClick = false;
		isTurning = true;
		playAnim(delegate
		{
			NormalSingleton<DailyMgr>.Instance.ChangeLuckyCount();
			onCliamReward();
		});
		refresh();
	}

	private void refresh()
	{
		if (NormalSingleton<DailyMgr>.Instance.count_lucky == 0)
		{
			text_btn.text = "免费";
			text_btn.transform.localPosition = new Vector3(0f, 5f);
			img_ad.gameObject.SetActive(false);
		}
		else
		{
			text_btn.text = "免费";
			text_btn.transform.localPosition = new Vector3(21f, 5f);
			img_ad.gameObject.SetActive(true);
		}
		RefreshBar();
	}

	public void onCliamReward()
	{
		SetTurntableCount();
		LuckyData luckyData = ((UserDataMgr.getInstance().lv_p >= 20) ? ConfigDataMgr.getInstance().list_luckies_60[curClaimIndex] : ConfigDataMgr.getInstance().list_luckies[curClaimIndex]);
		switch (luckyData.type)
		{
		// Type 0 pays coins: rewardByMinute × count. Types 1 and 2 pass the count straight to
		// other confirm dialogs.
		case 0:
			LayerHome.getInstance().openConfirm(0, rewardByMinute * luckyData.count, delegate
			{
				isCanClick = true;
			});
			break;
		case 1:
			LayerHome.getInstance().openConfirm(1, luckyData.count, delegate
			{
				isCanClick = true;
			});
			break;
		case 2:
			LayerHome.getInstance().openConfirm(luckyData.count, delegate
			{
				isCanClick = true;
			});
			break;
		}
		refreshCount();
		refresh();
		// isTurning clears right away, but isCanClick comes back only in the dialog callback.
		isTurning = false;
	}

	public void onCloseClick()
	{
		if (!isTurning)
		{
			close();
		}
	}

	private void SetTurntableCount()
	{
		// PlayerPrefs is the source of truth: the stored count is read, incremented and written
		// back, so the in-memory value is overwritten first.
		UserDataMgr.getInstance().P_turntableCount = PlayerPrefs.GetInt("P_turntableCount");
		UserDataMgr.getInstance().P_turntableCount++;
		PlayerPrefs.SetInt("P_turntableCount", UserDataMgr.getInstance().P_turntableCount);
	}

	private void RefreshBar()
	{
		// The bar fills in tenths of spins, full at 10. Box milestones are 3, 6 and 10 spins. In
		// each group of three images, _0 shows for state 0 below the milestone, _1 for state 0 at
		// or past it, and _2 for state 1.
		img_bar.fillAmount = (float)NormalSingleton<DailyMgr>.Instance.count_lucky / 10f;
		box1_0.gameObject.SetActive(NormalSingleton<DailyMgr>.Instance.array_luckyBoxState[0] == 0 && NormalSingleton<DailyMgr>.Instance.count_lucky < 3);
		box1_1.gameObject.SetActive(NormalSingleton<DailyMgr>.Instance.array_luckyBoxState[0] == 0 && NormalSingleton<DailyMgr>.Instance.count_lucky >= 3);
		box1_2.gameObject.SetActive(NormalSingleton<DailyMgr>.Instance.array_luckyBoxState[0] == 1);
		box2_0.gameObject.SetActive(NormalSingleton<DailyMgr>.Instance.array_luckyBoxState[1] == 0 && NormalSingleton<DailyMgr>.Instance.count_lucky < 6);
		box2_1.gameObject.SetActive(NormalSingleton<DailyMgr>.Instance.array_luckyBoxState[1] == 0 && NormalSingleton<DailyMgr>.Instance.count_lucky >= 6);
		box2_2.gameObject.SetActive(NormalSingleton<DailyMgr>.Instance.array_luckyBoxState[1] == 1);
		box3_0.gameObject.SetActive(NormalSingleton<DailyMgr>.Instance.array_luckyBoxState[2] == 0 && NormalSingleton<DailyMgr>.Instance.count_lucky < 10);
		box3_1.gameObject.SetActive(NormalSingleton<DailyMgr>.Instance.array_luckyBoxState[2] == 0 && NormalSingleton<DailyMgr>.Instance.count_lucky >= 10);
		box3_2.gameObject.SetActive(NormalSingleton<DailyMgr>.Instance.array_luckyBoxState[2] == 1);
	}

	private void BoxAnim()
	{
		// Each ready box wobbles: four 0.1 s yoyo swings to -30°, a 3 s pause, repeated forever.
		Sequence s = DOTween.Sequence();
		s.Append(box1_1.transform.DORotate(new Vector3(0f, 0f, -30f), 0.1f).SetLoops(4, LoopType.Yoyo));
		s.AppendInterval(3f);
		s.SetLoops(-1);
		Sequence s2 = DOTween.Sequence();
		s2.Append(box2_1.transform.DORotate(new Vector3(0f, 0f, -30f), 0.1f).SetLoops(4, LoopType.Yoyo));
		s2.AppendInterval(3f);
		s2.SetLoops(-1);
		Sequence s3 = DOTween.Sequence();
		s3.Append(box3_1.transform.DORotate(new Vector3(0f, 0f, -30f), 0.1f).SetLoops(4, LoopType.Yoyo));
		s3.AppendInterval(3f);
		s3.SetLoops(-1);
	}

	private void getRandomIndex()
	{
		int roll = UnityEngine.Random.Range(0, 100);
		int cumulativeWeight = 0;
		curClaimIndex = -1;
		while (roll >= cumulativeWeight)
		{
			curClaimIndex++;
			cumulativeWeight += slotWeights[curClaimIndex];
		}
		UnityEngine.Debug.Log(curClaimIndex);
	}

	private int getRandomAngleByIndex()
	{
		int turns = UnityEngine.Random.Range(3, 5);
		return curClaimIndex * 45 + UnityEngine.Random.Range(-17, 18) + turns * 360;
	}

	public void ClickBox1()
	{
		// A box can be claimed once its milestone is reached and its state is still 0;
		// ChangeBoxState then makes RefreshBar show the _2 image.
		if (NormalSingleton<DailyMgr>.Instance.count_lucky >= 3 && NormalSingleton<DailyMgr>.Instance.array_luckyBoxState[0] == 0)
		{
			LayerHome.getInstance().openConfirm(1, 2);
			NormalSingleton<DailyMgr>.Instance.ChangeBoxState(0);
			RefreshBar();
		}
	}

	public void ClickBox2()
	{
		if (NormalSingleton<DailyMgr>.Instance.count_lucky >= 6 && NormalSingleton<DailyMgr>.Instance.array_luckyBoxState[1] == 0)
		{
			LayerHome.getInstance().openConfirm(0, rewardByMinute * 10);
			NormalSingleton<DailyMgr>.Instance.ChangeBoxState(1);
			RefreshBar();
		}
	}

	public void ClickBox3()
	{
		if (NormalSingleton<DailyMgr>.Instance.count_lucky >= 10 && NormalSingleton<DailyMgr>.Instance.array_luckyBoxState[2] == 0)
		{
			LayerHome.getInstance().openConfirm(1, 8);
			NormalSingleton<DailyMgr>.Instance.ChangeBoxState(2);
			RefreshBar();
		}
	}

	public void ClickGuize()
	{
		UIMgr.getInstance().AddPanelByName("PanelTurntableRatio", 2);
	}
}
