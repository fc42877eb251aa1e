/*
 * Unlocks a factory for coins. Awake finds its child widgets by path and fills their labels from
 * the Panelunlock text table. init binds the FactoryCtrl and shows the cost. The unlock button
 * turns gray while coins fall below the cost and is rechecked on every coinChange broadcast. init
 * must run before any coin change arrives, because the handler reads factoryCtrl.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Panelunlock : PanelBase
{
	private Text text_cost;

	private Text text_tip1;

	private Text text_tip2;

	private Text text_unlock;

	private Button btn_double;

	private FactoryCtrl factoryCtrl;

	public Image adImage;

	private void Awake()
	{
		// These paths must match the prefab's hierarchy under "panel".
		text_cost = base.transform.Find("panel/text_cost").GetComponent<Text>();
		btn_double = base.transform.Find("panel/btn_double").GetComponent<Button>();
		text_tip1 = base.transform.Find("panel/text_tip1").GetComponent<Text>();
		text_tip2 = base.transform.Find("panel/text_tip2").GetComponent<Text>();
		text_unlock = base.transform.Find("panel/text_unlock").GetComponent<Text>();
		text_tip1.text = ConfigDataMgr.getInstance().text_dic["Panelunlock"]["text_tip1"];
		text_tip2.text = ConfigDataMgr.getInstance().text_dic["Panelunlock"]["text_tip2"];
		text_unlock.text = ConfigDataMgr.getInstance().text_dic["Panelunlock"]["text_unlock"];
		EventCenter.AddListener(EventType.coinChange, onCoinChange);
	}

	public void init(FactoryCtrl factoryCtrl)
	{
		this.factoryCtrl = factoryCtrl;
		text_cost.text = factoryCtrl.data_cur.unlockCost.getStr2();
		// The gray material only changes the look; doubleClick still checks the coins.
		if (UserDataMgr.getInstance().coin >= factoryCtrl.data_cur.unlockCost)
		{
			btn_double.GetComponent<Image>().material = null;
		}
		else
		{
			btn_double.GetComponent<Image>().material = LayerHome.getInstance().material_gray;
		}
	}

	private void onCoinChange()
	{
		if (UserDataMgr.getInstance().coin >= factoryCtrl.data_cur.unlockCost)
		{
			btn_double.GetComponent<Image>().material = null;
		}
		else
		{
			btn_double.GetComponent<Image>().material = LayerHome.getInstance().material_gray;
		}
	}

	public void doubleClick()
	{
		UnityToIOS.Shock2();
		// Coins are checked again at click time, since a gray button can still be clicked.
		if (UserDataMgr.getInstance().coin >= factoryCtrl.data_cur.unlockCost)
		{
			factoryCtrl.onUnlock();
			// The tip panel is set up inside the callback, which passes data_cur.index as read
			// after onUnlock has run.
			UIMgr.getInstance().AddPanelByName("PanelunlockTip", 0, delegate
			{
				UIMgr.getInstance().panelParent.Find("PanelunlockTip").GetComponent<PanelunlockTip>()
					.init(factoryCtrl.data_cur.index);
			});
			close();
		}
		else
		{
			UIMgr.getInstance().showTip("金币不足");
		}
	}

	public void onClose()
	{
		close();
	}

	private void OnDestroy()
	{
		EventCenter.RemoveListener(EventType.coinChange, onCoinChange);
	}
}
