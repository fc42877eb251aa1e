/*
 * Builds the lookup table from short names to prefab paths in folders such as ui/prefab/home and
 * ui/prefab/game/panel. The class is a MonoBehaviour but holds only static members, so callers use
 * it without an instance. In every entry the key equals the last segment of its path.
 */
using System.Collections.Generic;
using UnityEngine;


public class ClassDictionary : MonoBehaviour {

    //类名和类路径的映射字典
    public static Dictionary<string, string> classDic;

    /// <summary>
    /// Allocates a new dictionary and fills it on each call. classDic stays null until the first
    /// call, and each later call replaces the table while references taken earlier still point at
    /// the old copy.
    /// </summary>
    public static Dictionary<string, string> getClassDictionary()
    {
        classDic = new Dictionary<string, string>();
        
        // Dictionary.Add throws ArgumentException on a repeated key, so each new name added below
        // must be unique or the whole call fails.
        classDic.Add("SceneHome", "ui/prefab/home/SceneHome");

        // Home screen layers live under ui/prefab/home, beside the SceneHome entry.
        classDic.Add("LayerHome", "ui/prefab/home/LayerHome");
        classDic.Add("LayerBuild", "ui/prefab/home/LayerBuild");
        classDic.Add("Layer2", "ui/prefab/home/Layer2");

        // The play layer sits alone in ui/prefab/play.
        classDic.Add("LayerPlay", "ui/prefab/play/LayerPlay");

        
        // Shared panels such as the mask and tip use ui/prefab/common; all remaining entries use
        // ui/prefab/game/panel.
        classDic.Add("PanelParent", "ui/prefab/common/PanelParent");
        classDic.Add("PanelMask", "ui/prefab/common/PanelMask");
        classDic.Add("PanelTip", "ui/prefab/common/PanelTip");
        classDic.Add("PanelGemAnim", "ui/prefab/common/PanelGemAnim");
        classDic.Add("PanelPlayerLvup", "ui/prefab/game/panel/PanelPlayerLvup");
        classDic.Add("PanelStoreroomLvup", "ui/prefab/game/panel/PanelStoreroomLvup");
        classDic.Add("PanelFactoryLvup", "ui/prefab/game/panel/PanelFactoryLvup");
        classDic.Add("PanelFactoryStarup", "ui/prefab/game/panel/PanelFactoryStarup");

        // Default string comparison is ordinal and case-sensitive, so keys such as Paneloutline
        // and Panelunlock must be requested with this exact casing.
        classDic.Add("Paneloutline", "ui/prefab/game/panel/Paneloutline");
        classDic.Add("Panelunlock", "ui/prefab/game/panel/Panelunlock");
        classDic.Add("PanelunlockTip", "ui/prefab/game/panel/PanelunlockTip");
        classDic.Add("PanelFlyEgg", "ui/prefab/game/panel/PanelFlyEgg");
        classDic.Add("PanelTitle", "ui/prefab/game/panel/PanelTitle");
        
        classDic.Add("PanelSetting", "ui/prefab/game/panel/PanelSetting");
        classDic.Add("PanelBuff", "ui/prefab/game/panel/PanelBuff");
        classDic.Add("PanelNormalBuff", "ui/prefab/game/panel/PanelNormalBuff");
        classDic.Add("PanelTask", "ui/prefab/game/panel/PanelTask");
        classDic.Add("PanelOrder", "ui/prefab/game/panel/PanelOrder");
        classDic.Add("PanelAddGem", "ui/prefab/game/panel/PanelAddGem");
        classDic.Add("PanelConfirm", "ui/prefab/game/panel/PanelConfirm");
        classDic.Add("PanelConfirmSpecial", "ui/prefab/game/panel/PanelConfirmSpecial");
        
        classDic.Add("PanelBuffAnim", "ui/prefab/game/panel/PanelBuffAnim");
        classDic.Add("PanelBook", "ui/prefab/game/panel/PanelBook");
        classDic.Add("PanelGuide", "ui/prefab/game/panel/PanelGuide");
        classDic.Add("PanelSignin", "ui/prefab/game/panel/PanelSignin");
        classDic.Add("PanelOrderConfirm", "ui/prefab/game/panel/PanelOrderConfirm");
        // Cell_prop is the only key here without the Panel prefix, yet it follows the same rule
        // that the key equals the file name.
        classDic.Add("Cell_prop", "ui/prefab/game/panel/Cell_prop");
        classDic.Add("PanelTurntable", "ui/prefab/game/panel/PanelTurntable");
        classDic.Add("PanelTurntableRatio", "ui/prefab/game/panel/PanelTurntableRatio");
        
        classDic.Add("PanelBuildTip", "ui/prefab/game/panel/PanelBuildTip");
        classDic.Add("Panelwanfa", "ui/prefab/game/panel/Panelwanfa");

        classDic.Add("PanelVisitorGlory", "ui/prefab/game/panel/PanelVisitorGlory");

        classDic.Add("PanelOldmanTip", "ui/prefab/game/panel/PanelOldmanTip");
        classDic.Add("PanelNewBuildLvTip", "ui/prefab/game/panel/PanelNewBuildLvTip");
       
        classDic.Add("PanelMyRecord", "ui/prefab/game/panel/PanelMyRecord");

        classDic.Add("PanelGetGem", "ui/prefab/game/panel/PanelGetGem");


        classDic.Add("PanelSigninWeekly", "ui/prefab/game/panel/PanelSigninWeekly");
        classDic.Add("PanelSigninConfirm", "ui/prefab/game/panel/PanelSigninConfirm");

        classDic.Add("PanelUnlockInAdvance", "ui/prefab/game/panel/PanelUnlockInAdvance");
        classDic.Add("PanelPinTu", "ui/prefab/game/panel/PanelPinTu");

        
        classDic.Add("PanelAccident", "ui/prefab/game/panel/PanelAccident");
       
        classDic.Add("PanelFastBuild", "ui/prefab/game/panel/PanelFastBuild");
        classDic.Add("PanelRank", "ui/prefab/game/panel/PanelRank");

        
        classDic.Add("PanelGiftConfirm", "ui/prefab/game/panel/PanelGiftConfirm");
        classDic.Add("PanelGetBoard", "ui/prefab/game/panel/PanelGetBoard");

        classDic.Add("PanelSkin", "ui/prefab/game/panel/PanelSkin");

       
        classDic.Add("PanelAddCoin", "ui/prefab/game/panel/PanelAddCoin");
        classDic.Add("PanelTitleList", "ui/prefab/game/panel/PanelTitleList");

        classDic.Add("PanelBuyCompanyConfirm", "ui/prefab/game/panel/PanelBuyCompanyConfirm");
        classDic.Add("PanelStarupAnim", "ui/prefab/game/panel/PanelStarupAnim");

        // Returns the same object just stored in classDic.
        return classDic;
    }

   
}
