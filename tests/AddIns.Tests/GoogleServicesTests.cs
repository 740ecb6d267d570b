/*
 * Tests of the YouTube and Google+ clients: signing in with an authorization code, refreshing and
 * revoking tokens, moving live broadcasts and streams through their states, and uploading,
 * editing, cancelling and resuming videos. The account name is passed as the authorization code,
 * and each test signs in under its own name. Uploads report through the OnVideoUploadProgress and
 * OnVideoUploadCompleted events, so tests wait on an event handle set by the completion handler,
 * capped at 30 seconds.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Google.Apis.Youtube.v3;
using GoogleServicesAPI;
using GoogleServicesAPI.Plus;
using GoogleServicesAPI.YouTube;
using Xunit;

namespace AddIns.Tests
{
    public class GoogleServicesTests
    {
        /// <summary>
        /// Builds a client with a fixed app name, key, client id and secret, and asserts the code
        /// exchange succeeds, so later steps start from an authorized client.
        /// </summary>
        static YouTubeClient SignedIn(string account)
        {
            var client = new YouTubeClient("Tests", "key", "client-id", "client-secret");
            Assert.True(client.Authorize(account));
            return client;
        }

        [Fact]
        public void AuthorizesWithACodeRefreshesAnExpiredTokenAndRevokes()
        {
            var server = Stand.Server;
            var client = SignedIn("carol");
            Assert.Equal("carol", client.UserProfile.UserName);
            Assert.Contains("client_id=client-id", client.GetAuthorizationUri());

            // This client starts from stored tokens: access token "expired", the first client's
            // refresh token, issued two hours ago and expiring one hour ago. Because the expiry
            // has passed, the token gets refreshed, so AccessToken no longer equals "expired" and
            // profile reads work.
            var stored = new YouTubeClient("Tests", "key", "client-id", "client-secret", "expired", client.RefreshToken, DateTime.UtcNow.AddHours(-2), DateTime.UtcNow.AddHours(-1));
            Assert.True(stored.Authorized);
            Assert.NotEqual("expired", stored.AccessToken);
            Assert.NotNull(stored.GetDefaultProfile());

            // The access token is kept before revoking so that a client can later be built around
            // it.
            var revoked = stored.AccessToken;
            Assert.True(stored.RevokeToken());
            Assert.Null(stored.RefreshToken);
            Assert.False(stored.Authorized);
            // Once revoked, the refresh token alone no longer authorizes a client that has no
            // access token and no times.
            Assert.False(new YouTubeClient("Tests", "key", "client-id", "client-secret", null, client.RefreshToken, null, null).Authorized);
            // The revoked access token, given validity until one hour from now, still fails: no
            // profile comes back and a second revoke reports false.
            var again = new YouTubeClient("Tests", "key", "client-id", "client-secret", revoked, null, DateTime.UtcNow, DateTime.UtcNow.AddHours(1));
            Assert.Null(again.GetDefaultProfile());
            Assert.False(again.RevokeToken());

            // An empty code makes Authorize return false and leaves the cause in LastException
            // instead of throwing.
            var refused = new GoogleAuth("client-id", "client-secret", new[] { "scope" });
            Assert.False(refused.Authorize(""));
            Assert.NotNull(refused.LastException);
        }

        [Fact]
        public void ARequestRefusedForItsTokenIsRetriedAfterARefresh()
        {
            var first = SignedIn("dave");
            // The token "stale" has an hour left, so nothing is refreshed up front.
            // InsertLiveStream still returns a stream, the token is replaced and LastException is
            // set, so the refused first request was followed by a refresh and a retry.
            var client = new YouTubeClient("Tests", "key", "client-id", "client-secret", "stale", first.RefreshToken, DateTime.UtcNow, DateTime.UtcNow.AddHours(1));
            Assert.NotNull(client.InsertLiveStream("Main", "camera", YouTubeClient.LiveStreamCdnFormat._720p));
            Assert.NotEqual("stale", client.AccessToken);
            Assert.NotNull(client.LastException);
        }

        [Fact]
        public void LiveBroadcastsAndStreamsGoThroughTheirLifeCycle()
        {
            var client = SignedIn("erin");
            var start = DateTime.UtcNow.AddMinutes(5);
            // The tags string "launch, rocket" becomes the video's keywords, read back through
            // GetUploadedVideo with the broadcast id.
            var broadcast = client.InsertLiveBroadcast("Launch", "The launch event", start, start.AddHours(1), YouTubeClient.YouTubeVideoPrivacy.Unlisted, "Tech", "launch, rocket");
            Assert.Equal("created", broadcast.Status.LifeCycleStatus);
            Assert.Equal("unlisted", broadcast.Status.PrivacyStatus);
            Assert.Contains("rocket", client.GetUploadedVideo(broadcast.Id).Keywords);

            var stream = client.InsertLiveStream("Main", "camera", YouTubeClient.LiveStreamCdnFormat._720p);
            Assert.Equal("720p", stream.Cdn.Format);
            Assert.Equal("rtmp://a.rtmp.youtube.com/live2", stream.Cdn.IngestionInfo.IngestionAddress);
            Assert.StartsWith("erin.", stream.Cdn.IngestionInfo.StreamName);
            Assert.Equal(stream.Id, client.ListLiveStreams(true).Items.Single().Id);
            Assert.Equal("Backup", client.UpdateLiveStream(stream.Id, "Backup", null, YouTubeClient.LiveStreamCdnFormat._480p).Snippet.Title);

            var updated = client.UpdateLiveBroadcast(broadcast.Id, "Launch (new time)", null, start, start.AddHours(2), YouTubeClient.YouTubeVideoPrivacy.Public, "Tech", "launch", true, 0, true, true, false, true, false);
            Assert.Equal("Launch (new time)", updated.Snippet.Title);
            Assert.Equal(stream.Id, client.BindLiveBroadcast(broadcast.Id, stream.Id).ContentDetails.BoundStreamId);
            Assert.Equal("ready", client.ListLiveBroadcasts(broadcast.Id).Items[0].Status.LifeCycleStatus);
            // Going straight from ready to live is refused and returns null; the next two
            // transitions show the broadcast must pass through testing first.
            Assert.Null(client.TransitionLiveBroadcast(broadcast.Id, LiveBroadcastsResource.BroadcastStatus.Live));
            Assert.Equal("testing", client.TransitionLiveBroadcast(broadcast.Id, LiveBroadcastsResource.BroadcastStatus.Testing).Status.LifeCycleStatus);
            Assert.Equal("live", client.TransitionLiveBroadcast(broadcast.Id, LiveBroadcastsResource.BroadcastStatus.Live).Status.LifeCycleStatus);
            Assert.Single(client.ListLiveBroadcasts(true, LiveBroadcastsResource.BroadcastStatusEnum.Active, null, null).Items);
            Assert.Equal("complete", client.TransitionLiveBroadcast(broadcast.Id, LiveBroadcastsResource.BroadcastStatus.Complete).Status.LifeCycleStatus);

            Assert.True(client.DeleteLiveBroadcast(broadcast.Id));
            Assert.True(client.DeleteLiveStream(stream.Id));
            Assert.Empty(client.ListLiveBroadcasts(true).Items);
            Assert.Empty(client.ListLiveStreams(true).Items);
        }

        /// <summary>
        /// Runs one upload to completion. The handlers are attached before UploadVideo so no early
        /// event is missed, and removed afterwards so later uploads on the same client do not call
        /// these closures. It then requires no error and at least one progress event, and returns
        /// the id the completion handler reported. When onProgress is given, it runs with the
        /// client on each progress event.
        /// </summary>
        static string Upload(YouTubeClient client, string title, string category, string tags, string file, Action<YouTubeClient> onProgress = null)
        {
            string videoId = null;
            Exception error = null;
            var done = new ManualResetEvent(false);
            var percents = 0;
            YouTubeClient.VideoUploadProgressEventHandler progress = (f, percent) => { percents++; if (onProgress != null) onProgress(client); };
            YouTubeClient.VideoUploadCompletedEventHandler completed = (f, id, e) => { videoId = id; error = e; done.Set(); };
            client.OnVideoUploadProgress += progress;
            client.OnVideoUploadCompleted += completed;
            Assert.True(client.UploadVideo(title, "described", category, tags, YouTubeClient.YouTubeVideoPrivacy.Public, file));
            Assert.True(done.WaitOne(TimeSpan.FromSeconds(30)));
            client.OnVideoUploadProgress -= progress;
            client.OnVideoUploadCompleted -= completed;
            Assert.Null(error);
            Assert.True(percents > 0);
            return videoId;
        }

        [Fact]
        public void UploadsAreListedFoundUpdatedAndDeletedAndAnUploadCanBeCancelled()
        {
            var client = SignedIn("frank");
            var file = Path.GetTempFileName();
            // 3 × 1024 × 1024 = 3,145,728 zero bytes go to a temp file that the finally block
            // deletes even when an assertion fails.
            File.WriteAllBytes(file, new byte[3 * 1024 * 1024]);
            try
            {
                // An upload that no handler watches is still ended when it finishes.
                var unwatched = SignedIn("henry");
                Assert.True(unwatched.UploadVideo("Unwatched", "", "Howto", "", YouTubeClient.YouTubeVideoPrivacy.Public, file));
                // Polls Uploading at most 300 times, 100 ms apart (about 30 seconds), since no
                // completion handler is attached to signal the end.
                for (int i = 0; i < 300 && unwatched.Uploading; i++)
                    Thread.Sleep(100);
                Assert.False(unwatched.Uploading);

                var cooking = Upload(client, "Cooking pasta", "Howto", "food, pasta", file);
                var racing = Upload(client, "Racing day", "Sports", "cars", file);
                // A query of "pasta" finds only the cooking video, the category Sports only the
                // racing one, and all nulls return both.
                Assert.Equal(new[] { "Cooking pasta" }, client.GetUploadedVideos("pasta", null, null, null).Select(v => v.Title));
                Assert.Equal(new[] { "Racing day" }, client.GetUploadedVideos(null, "Sports", null, null).Select(v => v.Title));
                Assert.Equal(2, client.GetUploadedVideos(null, null, null, null).Count());
                Assert.Equal("Racing day", client.GetVideo("default", racing).Title);

                Assert.True(client.UpdateVideoById(cooking, "Cooking rice", null, null, null, null));
                Assert.False(client.UpdateVideoById("unknown", "Cooking rice", null, null, null, null));
                Assert.Equal("Cooking rice", client.GetUploadedVideo(cooking).Title);
                Assert.True(client.UpdateVideo(client.GetUploadedVideo(racing), null, "Laps and pit stops", null, null, null));
                Assert.Equal("Laps and pit stops", client.GetUploadedVideo(racing).Description);
                Assert.True(client.DeleteVideoById(cooking));
                Assert.True(client.DeleteVideo(client.GetUploadedVideo(racing)));
                Assert.Null(client.GetUploadedVideo(racing));

                var cancelled = new ManualResetEvent(false);
                string cancelledId = "not reported";
                // This progress handler cancels on the first report and stays attached. The
                // completion handler then reports an empty id rather than the "not reported"
                // starting value, so a cancelled upload still raises its completion event.
                client.OnVideoUploadProgress += (f, percent) => client.CancelUpload(f);
                client.OnVideoUploadCompleted += (f, id, e) => { cancelledId = id; cancelled.Set(); };
                Assert.True(client.UploadVideo("Never finished", "", "Howto", "", YouTubeClient.YouTubeVideoPrivacy.Public, file));
                Assert.True(cancelled.WaitOne(TimeSpan.FromSeconds(30)));
                Assert.Equal("", cancelledId);
                // With every upload deleted or cancelled, the listing returns null rather than an
                // empty sequence.
                Assert.Null(client.GetUploadedVideos(null, null, null, null));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AnUploadThatFailedIsResumedFromWhereItStopped()
        {
            var client = SignedIn("grace");
            var file = Path.GetTempFileName();
            var bytes = new byte[3 * 1024 * 1024];
            File.WriteAllBytes(file, bytes);
            try
            {
                // An AutoResetEvent is used because the test waits twice, for the failed attempt
                // and for the resumed one, and each wait consumes the signal.
                var finished = new AutoResetEvent(false);
                Exception error = null;
                string videoId = null;
                var percents = new System.Collections.Generic.List<int>();
                client.OnVideoUploadProgress += (f, percent) =>
                {
                    percents.Add(percent);
                    // On the first progress report the file is cut to zero length;
                    // FileShare.ReadWrite lets this open succeed alongside other handles, and the
                    // upload then ends with the IOException asserted below.
                    if (percents.Count == 1)
                        using (var truncate = new FileStream(file, FileMode.Open, FileAccess.Write, FileShare.ReadWrite)) truncate.SetLength(0);
                };
                client.OnVideoUploadCompleted += (f, id, e) => { videoId = id; error = e; finished.Set(); };
                Assert.True(client.UploadVideo("Half sent", "", "Howto", "", YouTubeClient.YouTubeVideoPrivacy.Public, file));
                Assert.True(finished.WaitOne(TimeSpan.FromSeconds(30)));
                Assert.IsType<IOException>(error);
                // The failed upload stays pending, so Uploading is still true and ResumeUpload can
                // continue it.
                Assert.True(client.Uploading);

                File.WriteAllBytes(file, bytes);
                Assert.True(client.ResumeUpload(file));
                Assert.True(finished.WaitOne(TimeSpan.FromSeconds(30)));
                Assert.Null(error);
                // The percents step in thirds of the 3 MiB file. The first attempt reported 33
                // (one third of 100, truncated) before failing, and the resumed upload added only
                // 66 and 100, so it did not restart from the beginning.
                Assert.Equal(new[] { 33, 66, 100 }, percents);
                Assert.Equal("Half sent", client.GetUploadedVideo(videoId).Title);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TheProfileIsTheSignedInAccountsAndGooglePlusKeepsItsMoments()
        {
            var client = SignedIn("gina");
            Assert.Equal("gina", client.GetDefaultProfile().UserName);
            // Only the signed-in account's own profile is returned; any other name gives null.
            Assert.Equal("gina", client.GetUserProfile("gina").UserName);
            Assert.Null(client.GetUserProfile("someone-else"));
            Assert.True(client.RefreshUserProfile());

            var plus = new GooglePlusClient("client-id", "client-secret");
            // The Google+ authorization link asks for the AddActivity visible action; a client
            // that never signed in gets false from AddMoment.
            Assert.Contains("request_visible_actions=http://schemas.google.com/AddActivity", plus.GetAuthorizationUri());
            Assert.True(plus.Authorize("gina"));
            Assert.Equal("gina", plus.UserProfile.DisplayName);
            Assert.True(plus.AddMoment("m1", "Went live", "A broadcast", null, null));
            Assert.False(new GooglePlusClient("client-id", "client-secret").AddMoment("m2", "Nobody", "", null, null));
        }
    }
}
