/*
 * Pages through the how-to-play screens with previous and next buttons, graying each button at its
 * end. That means page 0 and page 4. The graying is only visual, and the index comes from the page
 * control's return values or from SetPage.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panelwanfa : PanelBase
{
	public ScrollRectPageCtrl pageCtrl;

	public Transform btn_last;

	public Transform btn_next;

	private int pageIndex;

	private void Awake()
	{
		RefreshBtnShow();
	}

	public void OnLastClick()
	{
		pageIndex = pageCtrl.ToLastPage();
		RefreshBtnShow();
	}

	public void OnNextClick()
	{
		pageIndex = pageCtrl.ToNextPage();
		RefreshBtnShow();
	}

	public void SetPage(int page)
	{
		pageIndex = page;
		RefreshBtnShow();
	}

	private void RefreshBtnShow()
	{
		btn_last.GetComponent<Image>().material = ((pageIndex == 0) ? LayerHome.getInstance().material_gray : null);
		btn_next.GetComponent<Image>().material = ((pageIndex == 4) ? LayerHome.getInstance().material_gray : null);
	}

	public void OnCloseClick()
	{
		close();
	}
}
