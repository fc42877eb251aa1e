/*
 * Panel type that adds no members of its own to PanelBase.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class PanelChengjiu : PanelBase {

}
