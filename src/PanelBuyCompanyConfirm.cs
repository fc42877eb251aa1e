/*
 * Shows a company-purchase confirmation. On Awake, img_01 and img_02 slide 83 units in opposite
 * directions over one second, and the effect is switched on once that second ends. Init then sets
 * the logo and a message with the company name from the rank config and the count of RankMgr's
 * held-share index list.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelBuyCompanyConfirm : PanelBase {
    public Image img_01;
    public Image img_02;
    public Image img_logo;
    public Transform btn;
    public GameObject effect;
    public Text text_tip;
    private void Awake() {
        img_01.transform.DOBlendableLocalMoveBy(new Vector3(83, 0), 1f);
        img_02.transform.DOBlendableLocalMoveBy(new Vector3(-83, 0), 1f);

        Invoke("ShowEffect", 1f);
        // While the guide is unfinished, the rank panel's guide is hidden and the guide animation
        // points at btn instead.
        if (!UserDataMgr.getInstance().isGuidePassed) {
            UIMgr.getInstance().panelParent.GetComponentInChildren<PanelRank>().HideGuide();
            LayerHome.getInstance().ShowGuideAnim(btn, 1);
        }
    }

    void ShowEffect() {
        effect.SetActive(true);
    }

    public void Init(int index) {
        img_logo.overrideSprite = ResourceMgr.LoadCompanyLogo(index);
        text_tip.text = string.Format("恭喜收购<color=#C92517>{0}</color>，\n您当前总共拥有<color=#C92517>{1}</color>家全资子公司",
            ConfigDataMgr.getInstance().list_ranks[index].company,
            RankMgr.Instance.list_holdShares_index.Count
            );
    }
    public void ClickClose() {
        // During the guide, the rank panel's talk is shown again before this panel closes, pairing
        // with HideGuide in Awake.
        if (!UserDataMgr.getInstance().isGuidePassed) {
            UIMgr.getInstance().panelParent.GetComponentInChildren<PanelRank>().ShowTalk(true);
        }
        close();
    }
}
