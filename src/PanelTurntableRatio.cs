/*
 * Shows the odds image, choosing the second sprite for players at lv_p 20 or above, matching the
 * turntable's reward tables.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelTurntableRatio : PanelBase
{
	public Image img_ratio;

	public Sprite[] array_sp;

	private void Awake()
	{
		if (UserDataMgr.getInstance().lv_p >= 20)
		{
			img_ratio.overrideSprite = array_sp[1];
		}
		else
		{
			img_ratio.overrideSprite = array_sp[0];
		}
	}

	public void ClickClose()
	{
		close();
	}
}
