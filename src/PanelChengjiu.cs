using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using Utils;
using DG.Tweening;


/// <summary>
/// Declares no members; all behaviour comes from PanelBase.
/// </summary>
public class PanelChengjiu : PanelBase {

}
