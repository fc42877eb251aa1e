/*
 * Shows a reward confirmation and, on claim, plays the matching collect animation. One of the init
 * methods, initBoard or InitCoinAndGem must run first, because each sets type, the counts and the
 * label layout, and claim reads these fields to pick its branch. Type 0 is coin, 1 gem, 2 coin
 * plus gem, 3 board and 5 star. Both claim and onCloseClick close the panel, but only claim passes
 * callbacks on.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class PanelConfirm : PanelBase {
    public Text text_count1;
    public Text text_count2;
    public Text text_count3;
    public Image img_coin;
    public Image img_gem;
    public Image img_gem2;
    public Image img_star;

    /// <summary>
    /// Selects the claim branch; it is 0 until an init method sets it.
    /// </summary>
    int type = 0;
    BigInt coinCount;
    int boardCount;
    /// <summary>
    /// Holds the gem count for types 1 and 2, and also the star count when init(int, int, Action)
    /// is called with type 5.
    /// </summary>
    int gemCount = 0;
    int starCount = 0;
    /// <summary>
    /// callback1 goes with types 0, 1, 2 and 5, callback2 only with the combined type 2 animation,
    /// and callback3 only with boards.
    /// </summary>
    Action callback1 = null;
    Action callback2 = null;
    Action callback3 = null;

    /// <summary>
    /// Coin variant: the BigInt goes to coinCount, which claim reads only for type 0 and the
    /// combined branch.
    /// </summary>
    public void init(int type, BigInt count, Action callback) {
        this.type = type;
        this.coinCount = count;
        this.callback1 = callback;
        img_coin.gameObject.SetActive(type == 0);
        img_gem.gameObject.SetActive(type == 1);
        img_star.gameObject.SetActive(type == 5);
        text_count1.text = "x" + BigIntExpand.getStr2(coinCount);
        // Single-count layout: text_count1 sits at (18, 5) and the other two labels are hidden,
        // while the two-count layouts move it to (130, 5).
        text_count1.transform.localPosition = new Vector3(18, 5);
        text_count2.gameObject.SetActive(false);
        text_count3.gameObject.SetActive(false);
    }

    /// <summary>
    /// Integer variant for gems or stars. For example, init(5, 3, cb) stores 3 in gemCount and
    /// makes claim call ShowStarAnim(3, cb).
    /// </summary>
    public void init(int type, int count, Action callback) {
        this.type = type;
        gemCount = count;
        callback1 = callback;
        img_coin.gameObject.SetActive(type == 0);
        img_gem.gameObject.SetActive(type == 1);
        img_star.gameObject.SetActive(type == 5);
        text_count1.text = "x" + gemCount.ToString();
        text_count1.transform.localPosition = new Vector3(18, 5);
        text_count2.gameObject.SetActive(false);
        text_count3.gameObject.SetActive(false);
    }

    /// <summary>
    /// Combined reward: fixes type 2 and puts the coin label at x 130 and the gem label at x -112.
    /// img_gem is hidden here, while claim animates from img_coin and img_gem2.
    /// </summary>
    public void init(BigInt count1, int count2, Action callback1 = null, Action callback2 = null) {
        type = 2;
        coinCount = count1;
        gemCount = count2;
        this.callback1 = callback1;
        this.callback2 = callback2;
        img_coin.gameObject.SetActive(true);
        img_gem.gameObject.SetActive(false);
        text_count1.text = "x" + BigIntExpand.getStr2(coinCount);
        text_count2.text = "x" + gemCount.ToString();
        text_count1.transform.localPosition = new Vector3(130, 5);
        text_count2.transform.localPosition = new Vector3(-112, 5);
        text_count2.gameObject.SetActive(true);
        text_count3.gameObject.SetActive(false);
    }

    /// <summary>
    /// Board reward: only text_count3 is filled, and claim passes boardCount straight to
    /// UserDataMgr.onBoardChange instead of playing an animation.
    /// </summary>
    public void initBoard(int count, Action callback3 = null) {
        type = 3;
        boardCount = count;
        this.callback3 = callback3;
        text_count1.gameObject.SetActive(false);
        text_count2.gameObject.SetActive(false);
        text_count3.text = "x" + count.ToString();
    }

    /// <summary>
    /// Same layout as the four-argument init, but it sets no callbacks, so callback1 and callback2
    /// keep whatever an earlier init on this instance stored.
    /// </summary>
    public void InitCoinAndGem(BigInt reward, int gemCount) {
        type = 2;
        coinCount = reward;
        this.gemCount = gemCount;

        img_coin.gameObject.SetActive(true);
        img_gem.gameObject.SetActive(false);
        img_star.gameObject.SetActive(type == 5);
        text_count1.text = "x" + BigIntExpand.getStr2(reward);
        text_count2.text = "x" + gemCount.ToString();
        text_count1.transform.localPosition = new Vector3(130, 5);
        text_count2.transform.localPosition = new Vector3(-112, 5);
        text_count2.gameObject.SetActive(true);
        text_count3.gameObject.SetActive(false);
    }

    public void claim() {
        AudioSourceManager.getInstance().PlayAudio("claim");
        if (type == 0) {
            UIMgr.getInstance().showCoinAnim(coinCount, callback1);
        } else if (type == 1) {
            UIMgr.getInstance().showGemAnim(gemCount, callback1);
        } else if (type == 3) {
            UserDataMgr.getInstance().onBoardChange(boardCount);
            if (callback3 != null)
                callback3();
        } else if (type == 5) {
            UIMgr.getInstance().ShowStarAnim(gemCount, callback1);
        } else {
            UIMgr.getInstance().showCoinAndGemAnim(coinCount, gemCount, callback1, callback2, img_coin.transform, img_gem2.transform);
        }
        // Closes as soon as the animation starts; apart from callback3, callbacks are handed to
        // UIMgr and not run here.
        close();
    }
    /// <summary>
    /// Dismisses without audio and without passing on any callback.
    /// </summary>
    public void onCloseClick() {
        close();
    }
}
