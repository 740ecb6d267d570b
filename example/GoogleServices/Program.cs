// The example caller of 005 GoogleServicesAPI: `GoogleServices.exe <code> <video file>` authorizes
// with the sign-in code, uploads the file, lists the uploads, renames the video, deletes it and
// posts a Google+ moment, printing each result. (The Google libraries are the stand-in in stubs/Google.)
using System;
using System.Linq;
using System.Threading;
using GoogleServicesAPI.Plus;
using GoogleServicesAPI.YouTube;

namespace GoogleServices
{
    static class Program
    {
        static int Main(string[] args)
        {
            // Exit code 2 marks wrong usage, 1 a failed authorization or upload start, and 0 a
            // full run.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: GoogleServices.exe <code> <video file>");
                return 2;
            }
            var youtube = new YouTubeClient("Example", "developer-key", "client-id", "client-secret");
            Console.WriteLine("Authorization page: " + youtube.GetAuthorizationUri());
            if (!youtube.Authorize(args[0]))
            {
                // LastException may be null, so the null-conditional keeps the message empty
                // instead of throwing.
                Console.WriteLine("Authorize failed: " + youtube.LastException?.Message);
                return 1;
            }
            Console.WriteLine("Authorized as " + youtube.UserProfile.UserName);

            string videoId = null;
            // The upload finishes through an event, so Main blocks on this handle until the
            // completion handler sets it. videoId is written before Set, so it holds the handler's
            // id once WaitOne returns.
            var done = new ManualResetEvent(false);
            youtube.OnVideoUploadProgress += (file, percent) => Console.WriteLine("Upload: " + percent + "%");
            youtube.OnVideoUploadCompleted += (file, id, error) =>
            {
                videoId = id;
                Console.WriteLine(error == null ? "Uploaded: " + id : "Upload failed: " + error.Message);
                done.Set();
            };
            var uploading = youtube.UploadVideo("Example upload", "Uploaded by the example", "Tech", "example, upload", YouTubeClient.YouTubeVideoPrivacy.Unlisted, args[1]);
            Console.WriteLine("UploadVideo: " + uploading);
            // On false, the run ends here instead of waiting on the handle.
            if (!uploading)
            {
                Console.WriteLine("Upload failed: " + youtube.LastException?.Message);
                return 1;
            }
            // The handler sets the handle on success and on failure alike, so the steps below run
            // even after a failed upload.
            done.WaitOne();

            foreach (var video in youtube.GetUploadedVideos(null, null, null, null))
                Console.WriteLine("Upload listed: " + video.Title);
            Console.WriteLine("UpdateVideoById: " + youtube.UpdateVideoById(videoId, "Example upload, renamed", null, null, null, null));
            Console.WriteLine("Title now: " + youtube.GetUploadedVideo(videoId).Title);
            Console.WriteLine("DeleteVideoById: " + youtube.DeleteVideoById(videoId));

            // The Google+ client reuses the YouTube sign-in's tokens, issue time and expiry, so no
            // second authorization is requested.
            var plus = new GooglePlusClient("client-id", "client-secret", youtube.AccessToken, youtube.RefreshToken, youtube.AccessTokenIssued, youtube.AccessTokenExpiry);
            Console.WriteLine("Google+ profile: " + (plus.RefreshUserProfile() ? plus.UserProfile.DisplayName : "none"));
            Console.WriteLine("AddMoment: " + plus.AddMoment("example-moment", "Example moment", "Posted by the example", null, null));
            return 0;
        }
    }
}
