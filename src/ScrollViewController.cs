/*
 * Shows a long vertical list by recycling a small pool of cell objects. Awake must find
 * Viewport/Content before Init runs. Init sizes the content for cell_maxCount rows and creates
 * enough cells to cover the view plus two. Each frame, a cell that scrolls a row past the top
 * moves cell_count rows down, and one that passes the bottom moves up. action_refresh then redraws
 * the cell for its new index. MoveToIndex, MoveUp and MoveDown move the content through DOTween.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// 九宫格、单行滚动
/// </summary>
public class ScrollViewController : MonoBehaviour {
	[Header("UI")]
	Transform content;
	Transform scrollview;
	[Space]
	[Header("配置")]
	public bool isContrary;

	List<ScrollViewCell> list_cell = new List<ScrollViewCell>();

	int cell_count;//视窗内的数量
	int cell_height = 80;
	int cell_width = 300;
	int cell_maxCount = 30;//列表cell总数
	int space_height;

	void Awake() {
		content = transform.Find("Viewport/Content");
		scrollview = transform;
	}

	public class ScrollViewCell {
		GameObject go;
		public GameObject Go { get { return go; } }
		public int index;
		public Action<int, GameObject> action_refresh;
		public ScrollViewCell(GameObject go, int index, Action<int, GameObject> action_refresh) {
			this.go = go; this.index = index; this.action_refresh = action_refresh;
		}

		public void RefreshCell(int index, Vector3 pos) {
			go.transform.localPosition = pos;
			if (action_refresh != null)
				action_refresh(index, go);
		}

		public void RefreshCell() {
			if (action_refresh != null)
				action_refresh(index, go);
		}
		public void SetToLast() {

		}
	}

	/// <summary>
	/// 初始化
	/// </summary>
	public void Init(GameObject go, int cell_maxCount, int space_height, Action<int, GameObject> action_refresh, int startIndex = 0) {
		this.cell_maxCount = cell_maxCount;
		this.space_height = space_height;
		// A 400-high view with 80 spacing gives ceil(5)+2 = 7 pooled cells.
		cell_count = Mathf.CeilToInt(GetComponent<RectTransform>().sizeDelta.y / space_height) + 2;
		cell_width = (int)go.GetComponent<RectTransform>().sizeDelta.x;
		cell_height = (int)go.GetComponent<RectTransform>().sizeDelta.y;
		InitList(go, startIndex, action_refresh);
	}

	void InitList(GameObject go, int startIndex, Action<int, GameObject> action_refresh) {
		// Content height covers every row, so 30 rows of 80 give 2400.
		content.GetComponent<RectTransform>().sizeDelta = new Vector3(cell_width, space_height * cell_maxCount);
		content.transform.localPosition = new Vector3();
		for (int i = 0; i < cell_count; i++) {
			GameObject _go = UnityEngine.Object.Instantiate(go);
			_go.transform.localPosition = Vector3.zero;
			_go.transform.localScale = Vector3.one;
			_go.transform.SetParent(content, false);
			ScrollViewCell cell = new ScrollViewCell(_go, i + startIndex, action_refresh);
			cell.RefreshCell(i + startIndex, GetPosByIndex(i + startIndex));
			list_cell.Add(cell);
		}

		// Offsets the content by startIndex-1 rows, so startIndex 0 puts it at -space_height.
		content.transform.localPosition = new Vector3(0, (startIndex - 1) * space_height);
	}

	/// <summary>
	/// 刷新列表，让所有cell回调
	/// </summary>
	public void RefreshList() {
		for (int i = 0; i < list_cell.Count; i++) {
			list_cell[i].RefreshCell();
		}
	}


	public void MoveToIndex(int index) {
		content.transform.DOKill();
		// A zero duration makes the move immediate; the content sits 1.5 rows short of index rows.
		content.transform.DOLocalMove(new Vector3(0, (index - 1.5f) * space_height), 0);
	}

	//向上滑动
	public void MoveUp() {
		// Does nothing at or above the top (y 0).
		if (content.transform.localPosition.y <= 0)
			return;
		content.transform.DOKill();
		content.transform.DOBlendableLocalMoveBy(new Vector3(0, -(space_height)), 0.3f);
	}

	//向下滑动
	public void MoveDown() {
		// Does nothing once the content has moved its full height.
		if (content.transform.localPosition.y >= cell_maxCount * space_height)
			return;
		content.transform.DOKill();
		content.transform.DOBlendableLocalMoveBy(new Vector3(0, space_height), 0.3f);
	}

	//判断cell位置
	void Update() {
		for (int i = 0; i < list_cell.Count; i++) {
			SetToTop(list_cell[i]);
			SetToLast(list_cell[i]);
		}
	}

	void SetToTop(ScrollViewCell cell) {
		//向上滑动
		if (cell.Go.transform.localPosition.y + content.localPosition.y >= space_height
			&& cell.index + cell_count < cell_maxCount) {
			cell.index = cell.index + cell_count;
			cell.RefreshCell(cell.index, GetPosByIndex(cell.index));
			cell.Go.transform.SetAsLastSibling();
		}
	}

	void SetToLast(ScrollViewCell cell) {
		//向下滑动
		if (cell.Go.transform.localPosition.y + content.localPosition.y <= -space_height * cell_count
			&& cell.index - cell_count >= 0) {
			cell.index = cell.index - cell_count;
			cell.RefreshCell(cell.index, GetPosByIndex(cell.index));
			cell.Go.transform.SetAsFirstSibling();
		}
	}
	private Vector3 GetPosByIndex(int index) {
		// The x value is half the cell width, from integer division; y puts the row's center at
		// -(index+0.5)*space_height, so index 2 with spacing 80 gives -200.
		return new Vector3((cell_width) / 2, -(index + 0.5f) * space_height, 0);
	}

}
