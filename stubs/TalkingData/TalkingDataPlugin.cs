// Stand-in for the TalkingData analytics SDK's TalkingDataPlugin, written from the calls in src/;
// it is not the SDK's code. The analytics service is not rebuilt: each call is written as one
// line on standard output instead of being sent.
using System;

public static class TalkingDataPlugin
{
    public static void SessionStarted(string appKey, string channelId) => Console.WriteLine("TalkingData SessionStarted " + appKey + " " + channelId);
    public static void TrackEventWithLabel(string eventId, string eventLabel) => Console.WriteLine("TalkingData TrackEventWithLabel " + eventId + " " + eventLabel);
    public static void TrackPageBegin(string pageName) => Console.WriteLine("TalkingData TrackPageBegin " + pageName);
    public static void TrackPageEnd(string pageName) => Console.WriteLine("TalkingData TrackPageEnd " + pageName);
}
