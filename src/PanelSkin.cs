/*
 * Lets the player pick a skin for one factory. Init stores the factory index and builds one
 * animated preview per toggle, then selects the skin that FactoriesMgr reports. Switching toggles
 * plays the chosen preview and stops the one turned off. ClickConfirm saves the choice and
 * broadcasts ChangeSkin only when it changed, then closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DragonBones;

public class PanelSkin : PanelBase
{

    private Toggle[] toggles;
    private List<UnityArmatureComponent> dragons;
    private int factoryIndex;
    private int selectedIndex;
    private int lastSelectedIndex;

    /// <summary>
    /// This must run before InitToggle, because the preview prefab paths depend on factoryIndex.
    /// </summary>
    public void Init(int factoryIndex)
    {
        this.factoryIndex = factoryIndex;
        InitToggle();
    }

    public void InitToggle()
    {
        toggles = transform.GetComponentsInChildren<Toggle>();
        dragons = new List<UnityArmatureComponent>();
        for (int i = 0; i < toggles.Length; i++)
        {
            Toggle toggle = toggles[i];
            // toggle is declared inside the loop, so each listener captures its own toggle.
            toggle.onValueChanged.AddListener((bool value) => ClickToggle(toggle, value));
            AddDragon(i, toggle.transform);
        }

        selectedIndex = NormalSingleton<FactoriesMgr>.Instance.GetSkinByIndex(factoryIndex);
        lastSelectedIndex = selectedIndex;
        // Turning the toggle on also fires ClickToggle through onValueChanged, which sets
        // selectedIndex again.
        toggles[selectedIndex].isOn = true;
        dragons[selectedIndex].animation.Play("walk");
    }

    private void AddDragon(int index, Transform parent)
    {
        // For example, factory 2 and toggle 1 load ui/prefab/game/chickenAnim/2_1.
        GameObject dragon = Instantiate(Resources.Load($"ui/prefab/game/chickenAnim/{factoryIndex}_{index}")) as GameObject;
        dragon.transform.SetParent(parent);
        dragon.transform.localPosition = new Vector3(0, -50, 0);
        dragon.transform.localScale = new Vector3(30, 30, 0);
        dragon.GetComponent<UnityArmatureComponent>().animation.Stop("walk");
        dragons.Add(dragon.GetComponent<UnityArmatureComponent>());
    }

    private void ClickToggle(Toggle toggle, bool isOn)
    {
        // The index comes from the single character at position 5 of the object name. It therefore
        // covers only 0 to 9, and it must match the toggle's hierarchy order for dragons[index] to
        // be that toggle's preview.
        int index = int.Parse(toggle.gameObject.name[5].ToString());
        if (isOn)
        {
            selectedIndex = index;
            dragons[index].animation.Play("walk");
        }
        else
        {
            dragons[index].animation.Stop("walk");
        }
    }

    public void ClickConfirm()
    {
        if (selectedIndex != lastSelectedIndex)
        {
            NormalSingleton<FactoriesMgr>.Instance.SetSkinIndex(factoryIndex, selectedIndex);
            EventCenter.Broadcast(EventType.ChangeSkin, factoryIndex);
        }
        close();
    }

    public void ClickClose()
    {
        close();
    }

}
