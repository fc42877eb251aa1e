using System;
using UnityEngine;
using UnityEngine.UI;

public class PanelConfirmSpecial : PanelBase {

    BigInt coin = new BigInt();
    public Text text_coin;
    int gem;
    public Text text_gem;

    Action callback;

    /// <summary>
    /// gem defaults to 1. Claiming plays the combined coin and gem animation; callback runs when
    /// its coin part ends.
    /// </summary>
    public void Init(BigInt reward, int gem = 1, Action callback = null) {
        this.coin = reward;
        this.gem = gem;
        this.callback = callback;
        text_coin.text = "x" + BigIntExpand.getStr2(reward);
        text_gem.text = "x" + gem;
    }

    public void OnClaimClick() {
        UIMgr.getInstance().showCoinAndGemAnim(coin, gem, callback);
        close();
    }
}
