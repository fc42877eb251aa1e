/*
 * Hides the child named Image when OnClaimClick is invoked, and Awake does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class VisitorGlory : MonoBehaviour
{

    void Awake()
    {
    }

    public void OnClaimClick()
    {
        transform.Find("Image").gameObject.SetActive(false);
    }
}
