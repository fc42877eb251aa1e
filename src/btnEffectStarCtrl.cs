/*
 * Adds an effect, scaled 13 times, under this object; onClick shows it and hides it 0.7 seconds
 * later.
 */
using System.Collections;
using UnityEngine;

public class btnEffectStarCtrl : MonoBehaviour
{
    private Transform effect_click;
    private Coroutine hideRoutine;

    public void Awake()
    {
        GameObject go = Instantiate(Resources.Load("ui/prefab/common/effect_anniu")) as GameObject;
        effect_click = go.transform;

        go.transform.SetParent(transform);
        go.transform.localPosition = new Vector3(0, 0, 0);
        go.transform.localScale = new Vector3(13, 13);
    }

    public void onClick()
    {
        effect_click.gameObject.SetActive(true);

        // Stopping the name-started coroutine restarts the timer on rapid clicks, so only the
        // latest click's delay hides the effect.
        if (hideRoutine != null)
            StopCoroutine("hideEffect");

        hideRoutine = StartCoroutine("hideEffect");
    }

    IEnumerator hideEffect()
    {
        yield return new WaitForSeconds(0.7f);
        effect_click.gameObject.SetActive(false);
        hideRoutine = null;
    }
}
