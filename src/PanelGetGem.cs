/*
 * Panel with no setup whose only action, OnCloseClick, closes it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelGetGem : PanelBase
{
    void Start()
    {
    }

    public void OnCloseClick()
    {
        close();
    }
}
