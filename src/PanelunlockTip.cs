/*
 * Plays a slot-machine reel that scrolls factory cards and stops on the newly unlocked one, then
 * shows the result and a pulsing button. Five recycled cells move with cellPar, and in Update any
 * cell that slides off the left jumps to the end of the row and loads the next entry. The centred
 * cell is enlarged and drives the title and address text. init must run before the opening
 * animation ends, since PlayAnim relies on the list and cells it builds. IsSuccessTipPause is
 * raised on open and cleared only when the panel closes after the animation.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelunlockTip : PanelBase
{
	/// <summary>
	/// The five reel cells, reused as they scroll.
	/// </summary>
	private List<Transform> list_trans = new List<Transform>();

	/// <summary>
	/// Order of factory indices shown on the reel, with the unlocked one at position 28.
	/// </summary>
	private List<int> list_chickenIndex = new List<int>();

	public Image img_light2;

	public Image button;

	public Transform cellPar;

	public Transform Nodebg;

	public Transform NodeDragon;

	public Text text_lv;

	public Text text_title;

	public Text text_name;

	public Text text_address;

	public Text text_reward;

	private DragonBones.UnityArmatureComponent dragon;

	/// <summary>
	/// Rightmost cell and its list position, used to place and fill a recycled cell.
	/// </summary>
	private Transform lastTrans;

	private Transform midTrans;

	private int lastIndex;

	private bool IsAnimPlaying;

	private int index;

	private Action callback;

	private bool IsAnimEnd;

	private void Awake()
	{
		UserDataMgr.getInstance().IsSuccessTipPause = true;
		// The rotating light starts 0.7 s after the panel opens.
		Invoke("showLight", 0.7f);
	}

	private void showLight()
	{
		img_light2.transform.DOLocalRotate(new Vector3(0f, 0f, -180f), 20f).SetLoops(-1, LoopType.Incremental)
			.SetEase(Ease.Linear);
	}

	private void showBtn()
	{
		// The image fades to 0.1 instantly, then pulses between 0.1 and 1 over 0.67 s with a 0.25
		// s hold.
		button.transform.Find("Image").GetComponentInChildren<Image>().DOFade(0.1f, 0f);
		button.gameObject.SetActive(true);
		Sequence s = DOTween.Sequence();
		s.Append(button.transform.Find("Image").GetComponentInChildren<Image>().DOFade(1f, 0.67f));
		s.AppendInterval(0.25f);
		s.SetEase(Ease.Linear);
		s.SetLoops(-1, LoopType.Yoyo);
	}

	private void InitDragon()
	{
		dragon = ResourceMgr.LoadChickenDragon(index, 0, NodeDragon).GetComponent<DragonBones.UnityArmatureComponent>();
	}

	public void init(int index, Action callback = null)
	{
		this.callback = callback;
		this.index = index;
		GetRandomList();
		InitAnimCell();
		RefreshTextInfo();
	}

	private void RefreshTextInfo()
	{
		text_lv.text = (index + 1).ToString();
		Data_factory data_factory = ConfigDataMgr.getInstance().data_Factories[index];
		text_name.text = data_factory.name;
		text_address.text = data_factory.place;
	}

	private void RefreshAnimText(int chickenIndex)
	{
		text_address.text = ConfigDataMgr.getInstance().data_Factories[chickenIndex].place;
		text_title.text = ConfigDataMgr.getInstance().data_Factories[chickenIndex].name;
	}

	public void GetRandomList()
	{
		list_chickenIndex = new List<int>();
		for (int i = 0; i < GlobalConst.maxFactoryCount; i++)
		{
			if (i != index)
			{
				list_chickenIndex.Add(i);
			}
		}
		Tools.SortRandom(list_chickenIndex);
		list_chickenIndex.Insert(28, index);
	}

	public override void OnOpenAnimEnd()
	{
		PlayAnim();
	}

	private void InitAnimCell()
	{
		for (int i = 0; i < 5; i++)
		{
			GameObject cell = UnityEngine.Object.Instantiate(Resources.Load("ui/prefab/game/UnlockAnimCell")) as GameObject;
			cell.name = i.ToString();
			cell.transform.SetParent(cellPar);
			if (i == 1)
			{
				cell.transform.localScale = Vector3.one * 1.5f;
			}
			else
			{
				cell.transform.localScale = Vector3.one;
			}
			// Cells sit 250 apart at x = 125, 375, 625, 875, 1125. Cell 1 starts enlarged, so it
			// holds the centre position.
			cell.transform.localPosition = new Vector3((i + 1) * 250f - 125f, 0f);
			list_trans.Add(cell.transform);
			cell.GetComponent<UnlockAnimCell>().Init(i, list_chickenIndex[i]);
			lastTrans = cell.transform;
			lastIndex = i;
		}
	}

	public void PlayAnim()
	{
		if (IsAnimPlaying)
		{
			return;
		}
		IsAnimPlaying = true;
		AudioSourceManager.getInstance().PlayAudio("cilun");
		// 6750 is 27 cells of 250, so the reel stops with list entry 28 where entry 1 began: the
		// enlarged centre.
		cellPar.DOBlendableLocalMoveBy(new Vector3(-6750f, 0f), 3f).SetEase(Ease.InOutCirc).OnComplete(delegate
		{
			UserDataMgr.getInstance().IsSuccessTipPause = true;
			for (int j = 0; j < list_trans.Count; j++)
			{
				// Every cell runs its selection animation, but only the centred one gets
				// ShowDragon as its callback.
				if (list_trans[j] != midTrans)
				{
					list_trans[j].GetComponent<UnlockAnimCell>().SelectedAnim();
				}
				else
				{
					list_trans[j].GetComponent<UnlockAnimCell>().SelectedAnim(true, ShowDragon);
				}
			}
		});
	}

	private void ShowDragon()
	{
		Nodebg.gameObject.SetActive(true);
		Nodebg.GetComponent<CanvasGroup>().DOFade(1f, 0.3f);
		showBtn();
		IsAnimEnd = true;
		IsAnimPlaying = false;
	}

	public void ClickClose()
	{
		// Closing is ignored mid-spin, and the callback and unpause run only after the result has
		// been shown.
		if (!IsAnimPlaying)
		{
			close();
			if (IsAnimEnd)
			{
				callback?.Invoke();
				UserDataMgr.getInstance().IsSuccessTipPause = false;
			}
		}
	}

	private void Update()
	{
		if (!IsAnimPlaying)
		{
			return;
		}
		for (int i = 0; i < list_trans.Count; i++)
		{
			// A cell within ±125 of the grandparent's origin (half a cell width) is the centred
			// one; its text updates only when the centred cell changes.
			if (GetPosInParPar(list_trans[i]) < 125f && GetPosInParPar(list_trans[i]) > -125f)
			{
				if (midTrans != list_trans[i])
				{
					midTrans = list_trans[i];
					list_trans[i].localScale = new Vector3(1.5f, 1.5f);
					RefreshAnimText(midTrans.GetComponent<UnlockAnimCell>().chickenIndex);
				}
			}
			else
			{
				list_trans[i].localScale = Vector3.one;
			}
			// Past -500 a cell is off the left side, so it moves 250 beyond the rightmost cell and
			// takes the next list entry.
			if (GetPosInParPar(list_trans[i]) <= -500f)
			{
				list_trans[i].localPosition = lastTrans.localPosition + new Vector3(250f, 0f);
				lastIndex++;
				list_trans[i].GetComponent<UnlockAnimCell>().Init(lastIndex, list_chickenIndex[lastIndex]);
				lastTrans = list_trans[i];
			}
		}
	}

	private int GetPosInParPar(Transform trans)
	{
		// The cell's x in cellPar's parent space, so the ±125 window stays fixed while cellPar
		// moves.
		return (int)trans.parent.parent.transform.InverseTransformPoint(trans.position).x;
	}
}
