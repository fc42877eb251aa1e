/*
 * Shows the list of rank titles as one 90-unit row per configured rank, with a Substring(0, 4) of
 * the current title in the header, and scrolls the list to the player's own rank; the title needs
 * at least four characters.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelTitleList : PanelBase
{
	public Text text_curTitle;

	public Transform content;

	public GameObject prefab;

	private void Start()
	{
		text_curTitle.text = NormalSingleton<RankMgr>.Instance.GetRankTitle().Substring(0, 4);
		InitList();
	}

	public void InitList()
	{
		for (int i = 0; i < ConfigDataMgr.getInstance().list_ranks.Count; i++)
		{
			GameObject go = Object.Instantiate(prefab);
			go.transform.SetParent(content);
			go.transform.localPosition = new Vector3(0f, -(i + 0.5f) * 90f);
			go.transform.localScale = Vector3.one;
			go.GetComponent<Cell_title>().Init(i);
		}
		// The content height is rank count × 90, so the scroll range matches the stacked rows.
		content.GetComponent<RectTransform>().sizeDelta = new Vector2(500f, ConfigDataMgr.getInstance().list_ranks.Count * 90);
		MoveToSelf();
	}

	public void MoveToSelf()
	{
		content.transform.localPosition = new Vector3(0f, NormalSingleton<RankMgr>.Instance.rank * 90);
	}

	public void OnClose()
	{
		close();
	}
}
