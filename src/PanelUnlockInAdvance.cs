/*
 * Offers an early unlock, either through an ad tied to adUnlockIndex or for 5 gems. The gem path
 * itself spends the gems and broadcasts ad_unlock with that index.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelUnlockInAdvance : PanelBase
{
	public Text text_cost;

	private void Start()
	{
		UnityToIOS.UMEvent_GarbeNix("ads_RV_25");
		Tracking.Instance.setEvent("event_2");
		UnityToIOS.UMEvent_GarbeNix("ads_RV_4");
		text_cost.text = 5.ToString();
	}

	public void OnAdClick()
	{
		UnityToIOS.showAd("unlock", UserDataMgr.getInstance().adUnlockIndex);
		close();
	}

	public void OnGemClick()
	{
		// The 5-gem price is checked here, and the gem count is unchanged when it falls short.
		if (UserDataMgr.getInstance().gem >= 5)
		{
			// Analytics ids step by 3 per unlock index, capped at 100: index 5 sends ads_RV_67 and
			// ads_RV_68, and index 20 sends 100 and 101.
			int eventId = 52 + UserDataMgr.getInstance().adUnlockIndex * 3;
			eventId = ((eventId <= 100) ? eventId : 100);
			UnityToIOS.UMEvent_GarbeNix("ads_RV_" + eventId);
			UnityToIOS.UMEvent_GarbeNix("ads_RV_" + (eventId + 1));
			Debug.Log("鸡场" + UserDataMgr.getInstance().adUnlockIndex + "解锁，代码ads_RV_" + eventId);
			UserDataMgr.getInstance().onGemChange(5, false);
			EventCenter.Broadcast(EventType.ad_unlock, UserDataMgr.getInstance().adUnlockIndex);
			close();
		}
	}

	public void OnCloseClick()
	{
		close();
	}
}
