using System;
using UnityEngine;
using UnityEngine.UI;

public class PanelConfirmSpecial : PanelBase {

    BigInt coin = new BigInt();
    public Text text_coin;
    int gem;
    public Text text_gem;

    Action action1;

    /// <summary>
    /// gem defaults to 1. Claiming plays the combined coin and gem animation with action1 as its
    /// callback.
    /// </summary>
    public void Init(BigInt reward, int gem = 1, Action callback = null) {
        this.coin = reward;
        this.gem = gem;
        this.action1 = callback;
        text_coin.text = "x" + BigIntExpand.getStr2(reward);
        text_gem.text = "x" + gem;
    }

    public void OnClaimClick() {
        UIMgr.getInstance().showCoinAndGemAnim(coin, gem, action1);
        close();
    }
}
