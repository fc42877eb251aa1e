/*
 * Sweeps img_light across the button by width in 0.7 s and then waits, looping every 2.5 s. At the
 * end of each sweep, one to three of the first three stars pop in, each fading up while shrinking
 * away. Awake builds the looping sequence paused, and showLight starts or pauses it together with
 * the light's visibility.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class btnEffectCtrl : MonoBehaviour
{
    Tweener tweener;
    private Sequence sequence;
    public Image img_light;
    public float width;
    public Image[] starList;

    private void Awake()
    {
        img_light.DOKill();
        sequence = DOTween.Sequence();
        sequence.Append(img_light.transform.DOBlendableLocalMoveBy(new Vector3(width, 0), 0.7f));
        sequence.AppendInterval(0.3f);
        // Inserted at 0.7 s, the callback fires once per loop, just as the sweep finishes.
        sequence.InsertCallback(0.7f, () => { showRandomStars(); });
        sequence.AppendInterval(1.5f);
        sequence.SetEase(Ease.Linear);
        sequence.SetLoops(-1, LoopType.Restart);
        // Keeping the sequence alive lets showLight restart it after a pause, which is why
        // OnDestroy kills it explicitly.
        sequence.SetAutoKill(false);
        sequence.Pause();
    }

    private void OnDestroy()
    {
        sequence.Kill();
    }

    private void showRandomStars()
    {
        if (starList == null || starList.Length == 0)
            return;
        int count = Random.Range(1, 4);
        // Ordering 0..2 by fresh Guids shuffles them, and the first count of them are taken, e.g.
        // count 2 might give {2, 0}.
        int[] starIndices = Enumerable.Range(0, 3).OrderBy(t => Guid.NewGuid()).Take(count).ToArray();
        for (int i = 0; i < starList.Length; i++)
        {
            starList[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < starIndices.Length; i++)
        {
            int index = starIndices[i];
            // Indices past the end are skipped when fewer than three stars are assigned.
            if (index >= starList.Length)
                continue;
            starList[index].gameObject.SetActive(true);
            Sequence starSequence = DOTween.Sequence();
            starList[index].transform.localScale = Vector3.one;
            // A zero-length fade sets alpha to 0.3 at once, so each pop starts dim.
            starList[index].DOFade(0.3f, 0f);
            starSequence.Append(starList[index].DOFade( 1f, 0.3f));
            // Scale runs from one to zero over 0.6 s, alongside the 0.3 s fade-in.
            starSequence.Insert(0f, starList[index].transform.DOScale(Vector3.zero, 0.6f));
        }
    }

    public void showLight(bool state)
    {
        if (state)
        {
            img_light.gameObject.SetActive(true);
            if (sequence != null && !sequence.IsPlaying())
            {
                sequence.Restart(true);
            }
        }
        else
        {
            img_light.gameObject.SetActive(false);
            if (sequence != null && sequence.IsPlaying())
            {
                sequence.Pause();
            }
        }
    }
}
