namespace TORVEVIK.UnityToolkit.Ads
{
    // Tells whether the ad was watched to the end.
    public delegate void VideoAdCallback(bool watched);
}
