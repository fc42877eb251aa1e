/*
 * Minimal panel whose only behaviour is closing itself through PanelBase.close when its button
 * handler runs.
 */
using UnityEngine;

public class PanelOldmanTip : PanelBase
{
    public void OnCloseClick()
    {
        close();
    }

}
