using UnityEngine;

public class SceneHome : SceneBase
{
    static public string sceneName = "SceneHome";

    override public void OnEnter()
    {

    }

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("SceneHome.Awake()");
        // The home layer is opened in Start, not in OnEnter, which is empty.
        UIMgr.getInstance().switchLayer("LayerHome", null);
    }
}
