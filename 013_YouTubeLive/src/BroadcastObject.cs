/*
 * Wraps a live broadcast together with metadata read from its uploaded video entry. The
 * constructor looks up that entry by the broadcast's Id through the supplied client, then copies
 * the entry's keywords into Tags and a category value into Category.
 */
using Google.Apis.Youtube.v3.Data;
using Google.GData.Extensions.MediaRss;
using GoogleServicesAPI.YouTube;

namespace YouTubeLive
{
    public class BroadcastObject
    {
        public LiveBroadcast Broadcast;
        public string Tags;
        public string Category;

        public BroadcastObject(LiveBroadcast broadcast, YouTubeClient client)
        {
            Broadcast = broadcast;
            var entry = client.GetUploadedVideo(Broadcast.Id);
            Tags = entry.Keywords;
            
            // Pull broadcast category
            foreach (MediaCategory mediaCategory in entry.Tags)
            {
                // Only a category with this exact scheme is kept. If several match, the last one
                // wins; if none match, Category stays null.
                if (mediaCategory.Attributes["scheme"].Equals("http://gdata.youtube.com/schemas/2007/categories.cat"))
                    Category = mediaCategory.Value;
            }  
        }
    }
}
