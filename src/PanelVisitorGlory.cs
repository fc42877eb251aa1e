/*
 * Grants visitor glory through a confirm dialog. Claiming and closing give the base amount, while
 * a watched ad, arriving through the ad_visitorGlory event, gives triple. The glory is added only
 * inside the dialog's callback, after the panel has closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelVisitorGlory : PanelBase
{
	public Text text_reward1;

	public Text text_reward2;

	public Text text_reward3;

	private int gloryCount;

	private void Awake()
	{
		Tracking.Instance.setEvent("event_2");
		UnityToIOS.UMEvent_GarbeNix("ads_RV_4");
		EventCenter.AddListener(EventType.ad_visitorGlory, adCB);
		UnityEngine.Debug.Log(UserDataMgr.getInstance().curVisitorGlory);
	}

	private void Start()
	{
		// The amount is read once here, so the three labels and every grant use the same value.
		gloryCount = UserDataMgr.getInstance().curVisitorGlory;
		text_reward1.text = gloryCount.ToString();
		text_reward2.text = gloryCount.ToString();
		// The third label shows the ad reward, triple the base.
		text_reward3.text = (gloryCount * 3).ToString();
	}

	private void OnDestroy()
	{
		EventCenter.RemoveListener(EventType.ad_visitorGlory, adCB);
	}

	public void OnClaimClick()
	{
		close();
		LayerHome.getInstance().openConfirm(5, gloryCount, delegate
		{
			UserDataMgr.getInstance().AddVisitorGlory(gloryCount);
		});
	}

	public void OnAdClaimClick()
	{
		UnityToIOS.showAd("visitorGlory");
	}

	private void adCB()
	{
		close();
		LayerHome.getInstance().openConfirm(5, gloryCount * 3, delegate
		{
			UserDataMgr.getInstance().AddVisitorGlory(gloryCount * 3);
		});
	}

	public void OnCloseClick()
	{
		close();
		LayerHome.getInstance().openConfirm(5, gloryCount, delegate
		{
			UserDataMgr.getInstance().AddVisitorGlory(gloryCount);
		});
	}
}
