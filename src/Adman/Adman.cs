/*
 * Declares the contract for an ad source, the ad-related enums, and the delegate signatures for ad
 * results, state changes and playback progress. No logic runs here; implementers and subscribers
 * agree only on these shapes.
 */
namespace Adman
{
    /// <summary>
    /// The events give a source a way to report a request's outcome: OnSuccess carries AdmanData,
    /// and OnFail carries a message string.
    /// </summary>
    public interface IAdmanSource
    {
        void Request(AdmanId id, UserId userId, string preview);

        event OnErrorDelegate OnFail;
        event OnSuccessDelegate OnSuccess;
    }

    public enum TagName
    {
        CompanionAds,
        Duration,
        Impression,
        Creative,
        TrackingEvents,
        StaticResource,
        MediaFiles,
        Extensions,
    }

    /// <summary>
    /// Values are numbered by declaration order, so inserting a member shifts the numeric value of
    /// every member after it.
    /// </summary>
    public enum AdmanState
    {
        Initial,
        FetchingInfo,
        FirstQuartile,
        Midpoint,
        SecondQuartile,
        ThirdQuartile,
        ReadyForPlayback,
        MissingAd,
        PlaybackAction,

        Playing,
        Rewind,
        Paused,
        Impression,
        PlaybackStarted,
        PlaybackResumed,
        PlaybackStopped,
        PlaybackCompleted,
        Error
    }

    public delegate void BannerStringDelegate(string val);

    public delegate void BannerEmptyDelegate();

    public delegate void OnSuccessDelegate(AdmanData data);

    public delegate void OnErrorDelegate(string msg);

    public delegate void StateChangedDelegate(AdmanState state);

    public delegate void ChangeProgressDelegate(float position, float length);
}
