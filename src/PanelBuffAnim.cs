/*
 * Plays a buff banner. init picks the sound, line sprites and icon by type and scales the icon in;
 * two seconds after that tween ends, onCloseClick closes the panel and runs the optional callback.
 * Update scrolls the two line images right at 100 units per second and jumps each one 1000 units
 * behind the other when it reaches x 1000, so they tile without a gap.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class PanelBuffAnim : PanelBase
{
    public Image img_line01, img_line02;
    public Image img_icon;
    public Sprite[] spriteList_line;//0fun,1leaf
    public Sprite[] spriteList_icon;//0chicken,1egg
    public CallBack callback;
    public void init(int type, CallBack callback = null)
    {
        // Types 0 to 2 each call PauseBgmByTimes(4) and play their own sound, and other types play
        // nothing; every type still indexes both sprite arrays, so it must be within both.
        switch (type)
        {
            case 0:
                AudioSourceManager.getInstance().PauseBgmByTimes(4);
                AudioSourceManager.getInstance().PlayAudio("buff_chicken");
                break;
            case 1:
                AudioSourceManager.getInstance().PauseBgmByTimes(4);
                AudioSourceManager.getInstance().PlayAudio("buff_egg");
                break;
            case 2:
                AudioSourceManager.getInstance().PauseBgmByTimes(4);
                AudioSourceManager.getInstance().PlayAudio("buff_double");
                break;

        }
        this.callback = callback;
        img_line01.overrideSprite = spriteList_line[type];
        img_line02.overrideSprite = spriteList_line[type];
        img_icon.overrideSprite = spriteList_icon[type];
        img_icon.SetNativeSize();
        img_icon.transform.localScale = Vector3.zero;
        // The icon grows from zero with an overshooting ease; Invoke finds onCloseClick by name,
        // so renaming that method breaks the auto-close.
        img_icon.transform.DOScale(Vector3.one, 0.6f).SetEase(Ease.InOutBack).OnComplete(delegate ()
  {
      Invoke("onCloseClick", 2);

  });

    }


    private void Update()
    {
        img_line01.transform.Translate(Vector3.right * Time.deltaTime * 100);
        img_line02.transform.Translate(Vector3.right * Time.deltaTime * 100);
        // For example, when line01 reaches 1000 while line02 is at 0, line01 jumps to -1000; y is
        // reset to 0.
        if (img_line01.transform.localPosition.x >= 1000)
        {
            img_line01.transform.localPosition = new Vector3(img_line02.transform.localPosition.x - 1000, 0);
        }
        if (img_line02.transform.localPosition.x >= 1000)
        {
            img_line02.transform.localPosition = new Vector3(img_line01.transform.localPosition.x - 1000, 0);
        }
    }



    void onCloseClick()
    {
        close();
        // The panel is closed first; the callback runs afterwards, if one was given.
        if (callback != null)
        {
            callback();
        }
    }
}
