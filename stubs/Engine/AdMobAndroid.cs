// Stand-in for the AdMob Android plug-in (an ad service, not rebuilt): an interstitial asked for is at once ready,
// and what was asked for and shown is recorded.
public static class AdMobAndroid
{
    public static string Loaded;
    public static readonly List<string> Requested = new(), Shown = new();
    public static bool BannerHidden;

    public static void requestInterstital(string unitId) { Requested.Add(unitId); Loaded = unitId; }

    public static bool isInterstitalReady() => Loaded != null;

    public static void displayInterstital() { Shown.Add(Loaded); Loaded = null; }

    public static void hideBanner(bool hide) => BannerHidden = hide;
}
