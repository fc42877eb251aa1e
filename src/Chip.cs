/*
 * A puzzle piece that labels itself with its index and loads its sprite from Resources; SetChip
 * forwards to the PanelPinTu found among its parents.
 */
using UnityEngine;
using UnityEngine.UI;
public class Chip : MonoBehaviour
{
    public int index;

    public Image img_icon;
    public void Init(int factoryIndex, int index)
    {
        this.index = index;
        transform.Find("Text").GetComponent<Text>().text = index.ToString();
        // File numbers are one-based: factoryIndex 2 with index 0 loads "Pintu/2/1@2x".
        string path = "Pintu/" + factoryIndex + "/" + (index + 1) + "@2x";
        Debug.Log(path);
        img_icon.overrideSprite = Resources.Load<Sprite>(path);
        // Only z is reset to 0; x and y are kept.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
    }
    public void SetChip()
    {
        GetComponentInParent<PanelPinTu>().SetChip();
    }
    public void MoveToTarget(Transform target)
    {

    }

}
