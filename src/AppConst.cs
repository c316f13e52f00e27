//常量：广告编号、链接等（占位值）
public static class AppConst
{
    /// <summary>
    /// The app ID joins its two parts with a tilde, while the ad unit IDs after it use a slash, the
    /// forms AdMob uses for each.
    /// </summary>
    public const string AdMobID = "ca-app-pub-0000000000000000~0000000000";
    public const string AdMobRewardID = "ca-app-pub-0000000000000000/0000000001";
    public const string AdMobInterID = "ca-app-pub-0000000000000000/0000000002";
    public const string AdMobBannerDownID = "ca-app-pub-0000000000000000/0000000003";
    public const string AdMobBannerMed1ID = "ca-app-pub-0000000000000000/0000000004";
    public const string AdMobBannerMed2ID = "ca-app-pub-0000000000000000/0000000005";

    /// <summary>
    /// The Unity Ads game ID, followed by the placement names for the interstitial and rewarded
    /// videos.
    /// </summary>
    public const string UnityAdId = "0000000";
    public const string UnityInterPlaceId = "video";
    public const string UnityRewardPlaceId = "rewardedVideo";

    public const string ByteDanceAppID = "5000000";
    public const string ByteDanceAppName = "PuzzleGame";
    public const string ByteDanceDownID = "900000001";
    public const string ByteDanceMed1ID = "900000002";
    public const string ByteDanceMed2ID = "900000003";
    public const string ByteDanceRewardVideoID = "900000004";
    public const string ByteDanceInterID = "900000005";

    public const string CheatUrl = "https://example.com/answers";
    public const string LikeUrl = "https://example.com/rate";

    /// <summary>
    /// Seconds the result title's letters take to drop in, all together.
    /// </summary>
    public const float ResultTitleTime = 1f;
}
