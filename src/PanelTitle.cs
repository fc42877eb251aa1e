/*
 * Declares an empty panel type that only inherits PanelBase behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelTitle : PanelBase
{
}
