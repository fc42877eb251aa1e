/// <summary>
/// Holds the analytics key and channel id, the app id, and the ad app key and placement ids as
/// compile-time string constants for the SDK setup code.
/// </summary>
public class SDKConst {
    public const string UM_KEY = "YOUR_UM_KEY";
    public const string UM_CHANNEL_ID = "topon_toutiao";
    public const string REYUN_APPID = "YOUR_REYUN_APPID";
    public const string AD_APPKEY = "YOUR_AD_APPKEY";
    public const string AD_APPID = "YOUR_AD_APPID";
    public const string AD_REWARD = "YOUR_AD_REWARD_PLACEMENT_ID";
    public const string AD_INTER = "YOUR_AD_INTER_PLACEMENT_ID";
    public const string AD_NATIVE = "YOUR_AD_NATIVE_PLACEMENT_ID";
    public const string AD_OPEN = "YOUR_AD_OPEN_PLACEMENT_ID";
}
