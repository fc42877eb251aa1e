// Stand-ins for the outside SDKs: TMPro's text component, DragonBones' armature (animation state
// only), the analytics SDK (Tracking, which logs) and the ad SDK (vidoeScenes, interstitialScenes,
// nativeScenes). No ad network is reached: a rewarded video ends on the next frame and then calls
// IOSToUnity.rewardAdCB(), as the SDK's reward callback does.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text { get; set; } = "";
    }
}

namespace DragonBones
{
    public class UnityArmatureComponent : MonoBehaviour
    {
        public Animation animation { get; } = new Animation();
    }

    public class Animation
    {
        public float timeScale { get; set; } = 1f;
        public string lastAnimationName { get; private set; }
        public bool isPlaying { get; private set; }

        public void Play(string animationName, int playTimes = -1)
        {
            lastAnimationName = animationName;
            isPlaying = true;
        }

        public void Stop(string animationName) => isPlaying = false;
    }
}

public class Tracking
{
    public static Tracking Instance { get; } = new Tracking();
    public void setPrintLog(bool print) => Debug.Log("Tracking.setPrintLog(" + print + ")");
    public void init(string appKey, string channelId) => Debug.Log("Tracking.init(" + appKey + ", " + channelId + ")");
    public string getDeviceId() => SystemInfo.deviceUniqueIdentifier;
    public void register(string accountId) => Debug.Log("Tracking.register(" + accountId + ")");
    public void login(string accountId) => Debug.Log("Tracking.login(" + accountId + ")");
    public void setEvent(string eventName) => Debug.Log("Tracking.setEvent(" + eventName + ")");
}

public class vidoeScenes
{
    static bool ready;

    public static bool isReady() => ready;

    public static void loadVideo() => ready = true;

    /// <summary>Plays the ready video; it ends on the next frame and the SDK then calls the reward callback.</summary>
    public static void showVideo()
    {
        ready = false;
        Debug.Log("Ad: rewarded video shown");
        new GameObject("RewardedVideo").AddComponent<RewardedVideo>();
    }

    class RewardedVideo : MonoBehaviour
    {
        void Update()
        {
            Destroy(gameObject);
            loadVideo();
            IOSToUnity.rewardAdCB();
        }
    }
}

public class interstitialScenes
{
    static bool ready;
    public static bool isReady() => ready;
    public static void loadInterstitialAd() => ready = true;

    public static void showInterstitialAd()
    {
        ready = false;
        Debug.Log("Ad: interstitial shown");
    }
}

public class nativeScenes
{
    static bool ready;
    public static bool isAdReady() => ready;
    public static void loadNative() => ready = true;

    public static void showNative()
    {
        ready = false;
        Debug.Log("Ad: native shown");
    }

    public static void cleanView() => Debug.Log("Ad: native cleared");
}
