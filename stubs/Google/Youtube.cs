// Stand-in for the Google client libraries' YouTube Data API v3 (Google.Apis.Youtube.v3): each
// request works on the in-memory Cloud account that its bearer token belongs to. Broadcasts move
// through their life cycle as transitions ask; a stream's ingestion address and name are made from
// its id. Not the library's code.
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Apis.Services;
using Google.Apis.Youtube.v3.Data;
using Google.StandIn;

namespace Google.Apis.Youtube.v3.Data
{
    public class LiveBroadcastList
    {
        public IList<LiveBroadcast> Items { get; set; }
        public string NextPageToken { get; set; }
    }

    public class LiveBroadcast
    {
        public string Id { get; set; }
        public LiveBroadcastSnippet Snippet { get; set; }
        public LiveBroadcastStatus Status { get; set; }
        public LiveBroadcastContentDetails ContentDetails { get; set; }
    }

    public class LiveBroadcastSnippet
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string ScheduledStartTime { get; set; }
        public string ScheduledEndTime { get; set; }
    }

    public class LiveBroadcastStatus
    {
        public string PrivacyStatus { get; set; }
        public string LifeCycleStatus { get; set; }
    }

    public class LiveBroadcastContentDetails
    {
        public bool? EnableDvr { get; set; }
        public bool? RecordFromStart { get; set; }
        public bool? EnableContentEncryption { get; set; }
        public bool? EnableEmbed { get; set; }
        public bool? StartWithSlate { get; set; }
        public string BoundStreamId { get; set; }
        public MonitorStreamData MonitorStream { get; set; }

        public class MonitorStreamData
        {
            public bool? EnableMonitorStream { get; set; }
            public long? BroadcastStreamDelayMs { get; set; }
        }
    }

    public class LiveStreamList
    {
        public IList<LiveStream> Items { get; set; }
        public string NextPageToken { get; set; }
    }

    public class LiveStream
    {
        public string Id { get; set; }
        public LiveStreamSnippet Snippet { get; set; }
        public LiveStreamCdn Cdn { get; set; }
    }

    public class LiveStreamSnippet
    {
        public string Title { get; set; }
        public string Description { get; set; }
    }

    public class LiveStreamCdn
    {
        public string Format { get; set; }
        public string IngestionType { get; set; }
        public IngestionInfo IngestionInfo { get; set; }
    }

    public class IngestionInfo
    {
        public string IngestionAddress { get; set; }
        public string BackupIngestionAddress { get; set; }
        public string StreamName { get; set; }
    }
}

namespace Google.Apis.Youtube.v3
{
    public class YoutubeService
    {
        public YoutubeService(BaseClientService.Initializer initializer)
        {
            Initializer = initializer;
        }

        internal BaseClientService.Initializer Initializer { get; private set; }
    }

    /// <summary>A list page: a page token is the offset of the page's first item.</summary>
    static class Paging
    {
        public static List<T> Page<T>(IEnumerable<T> items, long? max, string pageToken, out string next)
        {
            var all = items.ToList();
            // Page tokens here are decimal offsets read with int.Parse, so a token this code did
            // not hand out throws a FormatException, while the API's tokens are opaque strings to
            // pass back unchanged. For example, MaxResults 5 with token "5" gives items 6 to 10,
            // and the next token is "10" if more items remain.
            int offset = string.IsNullOrEmpty(pageToken) ? 0 : int.Parse(pageToken);
            int count = (int)(max ?? 5);
            next = offset + count < all.Count ? (offset + count).ToString() : null;
            return all.Skip(offset).Take(count).ToList();
        }

        public static T Copy<T>(T value) where T : class
        {
            var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            return value == null ? null : serializer.Deserialize<T>(serializer.Serialize(value));
        }
    }

    public class LiveBroadcastsResource
    {
        public enum BroadcastStatusEnum { All, Upcoming, Active, Completed }

        public enum BroadcastStatus { Testing, Live, Complete }

        static LiveBroadcast Find(Account account, string id)
        {
            var broadcast = account.Broadcasts.FirstOrDefault(b => b.Id == id);
            if (broadcast == null)
                throw new GoogleApiException(404, "Broadcast not found");
            return broadcast;
        }

        public class ListRequest
        {
            readonly YoutubeService _service;

            /// <summary>
            /// The part argument is ignored and every part of each broadcast comes back, unlike the
            /// API, which returns only the parts named.
            /// </summary>
            public ListRequest(YoutubeService service, string part)
            {
                _service = service;
            }

            public string Id { get; set; }
            public bool? Mine { get; set; }
            public BroadcastStatusEnum? BroadcastStatus { get; set; }
            public long? MaxResults { get; set; }
            public string PageToken { get; set; }

            public LiveBroadcastList Fetch()
            {
                var account = _service.Initializer.Account();
                lock (Cloud.Lock)
                {
                    IEnumerable<LiveBroadcast> items = account.Broadcasts;
                    if (!string.IsNullOrEmpty(Id))
                        items = items.Where(b => Id.Split(',').Contains(b.Id));
                    if (BroadcastStatus == BroadcastStatusEnum.Upcoming)
                        items = items.Where(b => b.Status.LifeCycleStatus == "created" || b.Status.LifeCycleStatus == "ready");
                    else if (BroadcastStatus == BroadcastStatusEnum.Active)
                        items = items.Where(b => b.Status.LifeCycleStatus == "testing" || b.Status.LifeCycleStatus == "live");
                    else if (BroadcastStatus == BroadcastStatusEnum.Completed)
                        items = items.Where(b => b.Status.LifeCycleStatus == "complete");
                    string next;
                    var page = Paging.Page(items, MaxResults, PageToken, out next);
                    return new LiveBroadcastList { Items = page.Select(Paging.Copy).ToList(), NextPageToken = next };
                }
            }
        }

        public class InsertRequest
        {
            readonly YoutubeService _service;
            readonly LiveBroadcast _body;

            public InsertRequest(YoutubeService service, LiveBroadcast body, string part)
            {
                _service = service;
                _body = body;
            }

            /// <summary>A new broadcast, with the video it will become.</summary>
            public LiveBroadcast Fetch()
            {
                var account = _service.Initializer.Account();
                // Only the title is checked, unlike the API, which also refuses a broadcast
                // without a scheduled start time.
                if (_body.Snippet == null || string.IsNullOrEmpty(_body.Snippet.Title))
                    throw new GoogleApiException(400, "Title required");
                var broadcast = Paging.Copy(_body);
                broadcast.Id = Cloud.NewId();
                broadcast.Status = broadcast.Status ?? new LiveBroadcastStatus();
                broadcast.Status.PrivacyStatus = broadcast.Status.PrivacyStatus ?? "public";
                broadcast.Status.LifeCycleStatus = "created";
                // What the body leaves out takes YouTube's defaults.
                var details = broadcast.ContentDetails = broadcast.ContentDetails ?? new LiveBroadcastContentDetails();
                details.EnableDvr = details.EnableDvr ?? true;
                details.RecordFromStart = details.RecordFromStart ?? true;
                details.EnableEmbed = details.EnableEmbed ?? true;
                details.EnableContentEncryption = details.EnableContentEncryption ?? false;
                details.StartWithSlate = details.StartWithSlate ?? false;
                details.MonitorStream = details.MonitorStream ?? new LiveBroadcastContentDetails.MonitorStreamData();
                details.MonitorStream.EnableMonitorStream = details.MonitorStream.EnableMonitorStream ?? true;
                details.MonitorStream.BroadcastStreamDelayMs = details.MonitorStream.BroadcastStreamDelayMs ?? 0;
                lock (Cloud.Lock)
                {
                    account.Broadcasts.Add(broadcast);
                    // Like every video, the broadcast's starts in the default category.
                    var video = new YouTube.Video(broadcast.Id) { Title = broadcast.Snippet.Title, Description = broadcast.Snippet.Description };
                    video.Tags.Add(new GData.Extensions.MediaRss.MediaCategory("People", "http://gdata.youtube.com/schemas/2007/categories.cat"));
                    account.Videos.Add(video);
                }
                return Paging.Copy(broadcast);
            }
        }

        public class UpdateRequest
        {
            readonly YoutubeService _service;
            readonly LiveBroadcast _body;

            public UpdateRequest(YoutubeService service, LiveBroadcast body, string part)
            {
                _service = service;
                _body = body;
            }

            public LiveBroadcast Fetch()
            {
                var account = _service.Initializer.Account();
                lock (Cloud.Lock)
                {
                    var broadcast = Find(account, _body.Id);
                    broadcast.Snippet = Paging.Copy(_body.Snippet) ?? broadcast.Snippet;
                    if (_body.Status != null) broadcast.Status.PrivacyStatus = _body.Status.PrivacyStatus;
                    if (_body.ContentDetails != null)
                    {
                        var bound = broadcast.ContentDetails.BoundStreamId;
                        broadcast.ContentDetails = Paging.Copy(_body.ContentDetails);
                        broadcast.ContentDetails.BoundStreamId = bound;
                    }
                    return Paging.Copy(broadcast);
                }
            }
        }

        public class BindRequest
        {
            readonly YoutubeService _service;
            readonly string _id;

            public BindRequest(YoutubeService service, string id, string part)
            {
                _service = service;
                _id = id;
            }

            public string StreamId { get; set; }

            /// <summary>Binds the stream (none unbinds); a bound broadcast is ready.</summary>
            public LiveBroadcast Fetch()
            {
                var account = _service.Initializer.Account();
                lock (Cloud.Lock)
                {
                    var broadcast = Find(account, _id);
                    if (StreamId != null && !account.Streams.Any(s => s.Id == StreamId))
                        throw new GoogleApiException(404, "Stream not found");
                    broadcast.ContentDetails.BoundStreamId = StreamId;
                    if (broadcast.Status.LifeCycleStatus == "created" || broadcast.Status.LifeCycleStatus == "ready")
                        broadcast.Status.LifeCycleStatus = StreamId == null ? "created" : "ready";
                    return Paging.Copy(broadcast);
                }
            }
        }

        public class TransitionRequest
        {
            readonly YoutubeService _service;
            readonly BroadcastStatus _status;
            readonly string _id;

            public TransitionRequest(YoutubeService service, BroadcastStatus status, string id, string part)
            {
                _service = service;
                _status = status;
                _id = id;
            }

            /// <summary>ready → testing (with the monitor stream on) → live → complete; ready → live with it off.</summary>
            public LiveBroadcast Fetch()
            {
                var account = _service.Initializer.Account();
                lock (Cloud.Lock)
                {
                    var broadcast = Find(account, _id);
                    var from = broadcast.Status.LifeCycleStatus;
                    var monitor = broadcast.ContentDetails.MonitorStream.EnableMonitorStream ?? true;
                    bool allowed =
                        _status == BroadcastStatus.Testing ? from == "ready" && monitor :
                        _status == BroadcastStatus.Live ? from == "testing" || (from == "ready" && !monitor) :
                        from == "live" || from == "testing";
                    if (!allowed)
                        throw new GoogleApiException(403, "Invalid transition from " + from + " to " + _status.ToString().ToLowerInvariant());
                    // The new status is set at once, unlike the API, where the broadcast first
                    // passes through testStarting or liveStarting and the bound stream must
                    // already be receiving data.
                    broadcast.Status.LifeCycleStatus = _status.ToString().ToLowerInvariant();
                    return Paging.Copy(broadcast);
                }
            }
        }

        public class DeleteRequest
        {
            readonly YoutubeService _service;
            readonly string _id;

            public DeleteRequest(YoutubeService service, string id)
            {
                _service = service;
                _id = id;
            }

            public string Fetch()
            {
                var account = _service.Initializer.Account();
                lock (Cloud.Lock)
                    account.Broadcasts.Remove(Find(account, _id));
                return "";
            }
        }
    }

    public class LiveStreamsResource
    {
        static LiveStream Find(Account account, string id)
        {
            var stream = account.Streams.FirstOrDefault(s => s.Id == id);
            if (stream == null)
                throw new GoogleApiException(404, "Stream not found");
            return stream;
        }

        public class ListRequest
        {
            readonly YoutubeService _service;

            /// <summary>
            /// As with broadcasts, part is ignored and whole streams come back.
            /// </summary>
            public ListRequest(YoutubeService service, string part)
            {
                _service = service;
            }

            public string Id { get; set; }
            public bool? Mine { get; set; }
            public long? MaxResults { get; set; }
            public string PageToken { get; set; }

            public LiveStreamList Fetch()
            {
                var account = _service.Initializer.Account();
                lock (Cloud.Lock)
                {
                    IEnumerable<LiveStream> items = account.Streams;
                    if (!string.IsNullOrEmpty(Id))
                        items = items.Where(s => Id.Split(',').Contains(s.Id));
                    string next;
                    var page = Paging.Page(items, MaxResults, PageToken, out next);
                    return new LiveStreamList { Items = page.Select(Paging.Copy).ToList(), NextPageToken = next };
                }
            }
        }

        public class InsertRequest
        {
            readonly YoutubeService _service;
            readonly LiveStream _body;

            public InsertRequest(YoutubeService service, LiveStream body, string part)
            {
                _service = service;
                _body = body;
            }

            /// <summary>A new stream: its ingestion name is made from its id.</summary>
            public LiveStream Fetch()
            {
                var account = _service.Initializer.Account();
                var stream = Paging.Copy(_body);
                stream.Id = Cloud.NewId(22);
                stream.Cdn = stream.Cdn ?? new LiveStreamCdn();
                // The ingestion addresses are fixed, and the stream name is built from the account
                // name and the id's first eight characters (for an id starting "abcdEFGH", the
                // name is the account name followed by ".abcd-EFGH"). The API instead issues its
                // own stream key.
                stream.Cdn.IngestionInfo = new IngestionInfo
                {
                    IngestionAddress = "rtmp://a.rtmp.youtube.com/live2",
                    BackupIngestionAddress = "rtmp://b.rtmp.youtube.com/live2?backup=1",
                    StreamName = account.Name + "." + stream.Id.Substring(0, 4) + "-" + stream.Id.Substring(4, 4),
                };
                lock (Cloud.Lock)
                    account.Streams.Add(stream);
                return Paging.Copy(stream);
            }
        }

        public class UpdateRequest
        {
            readonly YoutubeService _service;
            readonly LiveStream _body;

            public UpdateRequest(YoutubeService service, LiveStream body, string part)
            {
                _service = service;
                _body = body;
            }

            public LiveStream Fetch()
            {
                var account = _service.Initializer.Account();
                lock (Cloud.Lock)
                {
                    var stream = Find(account, _body.Id);
                    stream.Snippet = Paging.Copy(_body.Snippet) ?? stream.Snippet;
                    if (_body.Cdn != null)
                    {
                        stream.Cdn.Format = _body.Cdn.Format;
                        stream.Cdn.IngestionType = _body.Cdn.IngestionType;
                    }
                    return Paging.Copy(stream);
                }
            }
        }

        public class DeleteRequest
        {
            readonly YoutubeService _service;
            readonly string _id;

            public DeleteRequest(YoutubeService service, string id)
            {
                _service = service;
                _id = id;
            }

            public string Fetch()
            {
                var account = _service.Initializer.Account();
                lock (Cloud.Lock)
                    account.Streams.Remove(Find(account, _id));
                return "";
            }
        }
    }
}
