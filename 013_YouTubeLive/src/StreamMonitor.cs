/*
 * Polls one YouTube broadcast's lifecycle status and moves it toward live. Init must run first: it
 * stores the client, broadcast id and monitor-stream choice and clears the live flag. Each
 * ManageStatus call after that reads the status once. It then either records that the broadcast is
 * live, after which later calls do nothing, or requests one transition step.
 */
using System;

using QuameLix.ControlLibrary;

using BriviRa.Quamelix.AddinFramework;
using BriviRa.StreamingSdk;

using GoogleServicesAPI.YouTube;
using Google.Apis.Youtube.v3;


using System.Diagnostics;


namespace YouTubeLive
{
    public class StreamMonitor : BriviRa.StreamingSdk.StreamMonitor
    {
        public StreamMonitor() : base()
        {

        }

        public StreamMonitor(int interval) : base()
        {
            Interval = interval;
        }

        GoogleServicesAPI.YouTube.YouTubeClient ytClient;
        string broadcastId;
        /// <summary>
        /// Nullable, but Init always sets it, and ManageStatus reads it only once Initialized is
        /// true.
        /// </summary>
        bool? enableMonitorStream;
        bool isLive = false;

        public bool Initialized = false;

        public void Init(GoogleServicesAPI.YouTube.YouTubeClient ytClient, string broadcastId, bool enableMonitorStream)
        {
            this.ytClient = ytClient;
            this.broadcastId = broadcastId;
            this.enableMonitorStream = enableMonitorStream;
            // A new broadcast starts not live, also when the monitor is reused.
            isLive = false;
            Initialized = true;
        }

        public void ManageStatus()
        {

            if (!isLive && Initialized)
            {
                Debug.WriteLine("YouTubeLive Broadcast Id: " + broadcastId);
                // Uses the first broadcast the API returns for this id.
                string broadcastStatus = ytClient.ListLiveBroadcasts(broadcastId).Items[0].Status.LifeCycleStatus;
                Debug.WriteLine("YouTubeLive LifeCycleStatus: " + broadcastStatus);

                if (broadcastStatus.Equals("live"))
                {
                    // Only a new Init clears this flag, so later calls make no API requests.
                    isLive = true;
                }
                else if(enableMonitorStream.Value)
                {
                    // With monitoring on, each call moves the broadcast one step: a call that sees
                    // ready requests testing, and a later call that sees testing requests live.
                    // With monitoring off, ready goes straight to live.
                    if (broadcastStatus.Equals("ready"))
                        ytClient.TransitionLiveBroadcast(broadcastId, LiveBroadcastsResource.BroadcastStatus.Testing);
                    else if (broadcastStatus.Equals("testing"))
                        ytClient.TransitionLiveBroadcast(broadcastId, LiveBroadcastsResource.BroadcastStatus.Live);
                }
                else {
                    // disable monitorStream checkbox
                    if (broadcastStatus.Equals("ready"))      
                        ytClient.TransitionLiveBroadcast(broadcastId, LiveBroadcastsResource.BroadcastStatus.Live);
                }
            }
        }
    }
}
