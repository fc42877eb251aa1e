/*
 * Spawns five numbered cells 150 units apart under cellPar, then slides cellPar left by 28 cell
 * widths over 6 seconds with an ease-in. While that tween runs, Update enlarges any cell near the
 * middle of cellPar's parent. It also moves each cell that has scrolled far enough left to one
 * slot past lastTrans and numbers it one higher, so five cells show an endless counting strip.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Test_hole : MonoBehaviour
{
    public Transform cellPar;
    private Transform lastTrans;
    private bool IsAnimPlaying;

    private void Awake()
    {
        Anim();
    }

    private void Anim()
    {
        for (int i = 0; i < 5; i++)
        {
            GameObject go = Instantiate(Resources.Load("ui/prefab/game/UnlockAnimCell")) as GameObject;
            go.name = i.ToString();
            //动画节点实例化
            go.transform.SetParent(cellPar);
            go.transform.localScale = Vector3.one;
            // Offsetting by half a width puts cell 0 at x = 75 and cell 4 at x = 675.
            go.transform.localPosition = new Vector3((i + 0.5f) * 150f, 0);
            list_trans.Add(go.transform);
            go.transform.Find("Text").GetComponent<Text>().text = i.ToString();
            lastTrans = go.transform;
        }

        IsAnimPlaying = true;
        // The move is 150 × 28 = 4200 units, and the completion callback clears IsAnimPlaying so
        // Update stops scaling and recycling.
        cellPar.DOBlendableLocalMoveBy(new Vector3(-150 * 28, 0), 6).SetEase(Ease.InQuad).OnComplete(() => { IsAnimPlaying = false; });
    }

    List<Transform> list_trans = new List<Transform>();

    private void Update()
    {
        if (IsAnimPlaying)
        {
            for (int i = 0; i < list_trans.Count; i++)
            {
                //识别是否已经游离在屏幕之外
                if (GetPosInParPar(list_trans[i]) < 75 && GetPosInParPar(list_trans[i]) > -75)
                {
                    list_trans[i].localScale = Vector3.one * 1.2f;
                }
                else
                {
                    list_trans[i].localScale = Vector3.one * 1.0f;
                }

                // Two cell widths left of the origin, a cell is moved behind the rightmost one;
                // this relies on every cell name parsing as an integer.
                if (GetPosInParPar(list_trans[i]) <= -150 * 2)//超出节点
                {
                    list_trans[i].localPosition = lastTrans.localPosition + new Vector3(150, 0);
                    list_trans[i].gameObject.name = ((int.Parse(lastTrans.name) + 1).ToString());
                    list_trans[i].Find("Text").GetComponent<Text>().text = list_trans[i].gameObject.name;
                    lastTrans = list_trans[i];
                }
            }
        }
    }
    int GetPosInParPar(Transform trans)
    {
        // Measuring in the grandparent's space includes cellPar's own scrolling, so the value
        // changes as the tween moves the strip.
        float value = (int) trans.parent.parent.transform.InverseTransformPoint(trans.position).x;
        return (int)value;
    }
}
