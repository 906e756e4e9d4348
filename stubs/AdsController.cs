// Stand-in for the ad service's front (ads are not rebuilt here): each request is only logged.
public class AdsController
{
    private static readonly AdsController instance = new AdsController();

    public static AdsController Instance()
    {
        return instance;
    }

    public void TryToShowLargeBanner()
    {
        UnityEngine.Debug.Log("Ads: large banner requested");
    }
}
