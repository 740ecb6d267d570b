// Stand-in for the Google client libraries' GData parts (YouTube API v2: Google.GData.*,
// Google.YouTube): profiles, the uploads of the in-memory Cloud account (listed with query,
// categories and paging, fetched, updated, deleted) and uploads read from the given file with
// progress and completion events. Not the libraries' code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Google.GData.Client;
using Google.GData.Extensions.MediaRss;
using Google.GData.YouTube;
using Google.StandIn;
using Google.YouTube;

namespace Google.GData.Client
{
    public class AtomEntry
    {
        public List<AtomLink> Links { get; private set; } = new List<AtomLink>();
        public AtomFeed Feed { get; internal set; }
    }

    public class AtomFeed
    {
    }

    public class AtomLink
    {
        public AtomLink(string href)
        {
            HRef = href;
        }

        public string HRef { get; private set; }
        public string Rel { get; set; }
    }

    public class AtomCategory
    {
        public AtomCategory(string term, string scheme)
        {
            Term = term;
            Scheme = scheme;
        }

        public string Term { get; private set; }
        public string Scheme { get; private set; }
    }

    public class QueryCategory
    {
        public QueryCategory(AtomCategory category)
        {
            Category = category;
        }

        public AtomCategory Category { get; private set; }
    }

    public class MediaFileSource
    {
        public MediaFileSource(string filePath, string contentType)
        {
            FilePath = filePath;
            ContentType = contentType;
        }

        public string FilePath { get; private set; }
        public string ContentType { get; private set; }

        public static string GetContentTypeForFileName(string fileName)
        {
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".flv": return "video/x-flv";
                case ".mp4": return "video/mp4";
                case ".mov": return "video/quicktime";
                case ".avi": return "video/avi";
                case ".wmv": return "video/x-ms-wmv";
                default: return "application/octet-stream";
            }
        }

        public Stream GetDataStream()
        {
            return new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        }
    }

    public class Authenticator
    {
        internal string Token;
    }

    public class AuthSubAuthenticator : Authenticator
    {
        public AuthSubAuthenticator(string appName, string token)
        {
            // The application name is dropped and only the token is kept, unlike the GData
            // AuthSubAuthenticator, which keeps the name it is given.
            Token = token;
        }

        public string DeveloperKey { get; set; }
    }

    /// <summary>The token of a GData request was refused.</summary>
    public class AuthenticationException : Exception
    {
        public AuthenticationException(string message) : base(message) { }
    }

    /// <summary>Any other error reply of a GData request.</summary>
    public class GDataRequestException : Exception
    {
        public GDataRequestException(string message) : base(message) { }
    }

    public class AsyncOperationProgressEventArgs : EventArgs
    {
        public object UserState { get; internal set; }
        public long Position { get; internal set; }
        public int ProgressPercentage { get; internal set; }
        public Uri Uri { get; internal set; }
        public string HttpVerb { get; internal set; }
    }

    public class AsyncOperationCompletedEventArgs : EventArgs
    {
        public object UserState { get; internal set; }
        public bool Cancelled { get; internal set; }
        public Exception Error { get; internal set; }
        public AtomEntry Entry { get; internal set; }
    }

    public delegate void AsyncOperationProgressEventHandler(object sender, AsyncOperationProgressEventArgs e);

    public delegate void AsyncOperationCompletedEventHandler(object sender, AsyncOperationCompletedEventArgs e);

    /// <summary>Uploads a video's file on a worker thread, raising progress and completion; a failed upload keeps its session URI to be resumed.</summary>
    public class Uploader
    {
        readonly Dictionary<object, bool> _cancelled = new Dictionary<object, bool>();
        readonly Dictionary<Uri, KeyValuePair<Video, long>> _sessions = new Dictionary<Uri, KeyValuePair<Video, long>>();
        readonly int _chunkBytes;

        internal Uploader(int chunkBytes)
        {
            _chunkBytes = chunkBytes;
        }

        public event AsyncOperationProgressEventHandler AsyncOperationProgress;
        public event AsyncOperationCompletedEventHandler AsyncOperationCompleted;

        internal void Start(string token, Video video, Stream data, object userState)
        {
            if (Cloud.ForAccessToken(token) == null)
                throw new AuthenticationException("Token invalid - AuthSub token has wrong scope");
            var uri = new Uri("http://uploads.gdata.youtube.com/resumable/feeds/api/users/default/uploads/" + Cloud.NewId(16));
            lock (_cancelled) _sessions[uri] = new KeyValuePair<Video, long>(video, data.Length);
            Resume(token, uri, data, userState);
        }

        /// <summary>Goes on with the upload session at uri from where the data stream stands.</summary>
        internal void Resume(string token, Uri uri, Stream data, object userState)
        {
            if (Cloud.ForAccessToken(token) == null)
                throw new AuthenticationException("Token invalid - AuthSub token has wrong scope");
            KeyValuePair<Video, long> session;
            lock (_cancelled)
            {
                if (uri == null || !_sessions.TryGetValue(uri, out session))
                    throw new GDataRequestException("No upload session at " + uri);
                _cancelled[userState] = false;
            }
            new Thread(() => Run(token, uri, session.Key, session.Value, data, userState)) { IsBackground = true }.Start();
        }

        void Run(string token, Uri uri, Video video, long length, Stream data, object userState)
        {
            var done = new AsyncOperationCompletedEventArgs { UserState = userState };
            try
            {
                using (data)
                {
                    var buffer = new byte[_chunkBytes];
                    while (data.Position < length)
                    {
                        lock (_cancelled)
                            if (_cancelled[userState]) { done.Cancelled = true; break; }
                        if (Cloud.ForAccessToken(token) == null)
                            throw new AuthenticationException("Token expired");
                        var wanted = (int)Math.Min(buffer.Length, length - data.Position);
                        if (data.Read(buffer, 0, wanted) < wanted)
                            throw new IOException("The file changed while it was uploaded.");
                        Thread.Sleep(20);
                        AsyncOperationProgress?.Invoke(this, new AsyncOperationProgressEventArgs { UserState = userState, Position = data.Position, ProgressPercentage = (int)(100 * data.Position / Math.Max(1, length)), Uri = uri, HttpVerb = "PUT" });
                    }
                }
                lock (_cancelled) _sessions.Remove(uri);
                if (!done.Cancelled)
                {
                    var account = Cloud.ForAccessToken(token);
                    var stored = video.CopyAs(Cloud.NewId());
                    lock (Cloud.Lock)
                        account.Videos.Add(stored);
                    done.Entry = stored.Copy().YouTubeEntry;
                }
            }
            catch (Exception ex)
            {
                done.Error = ex;
            }
            AsyncOperationCompleted?.Invoke(this, done);
        }

        public void CancelAsync(object userState)
        {
            lock (_cancelled)
                if (_cancelled.ContainsKey(userState)) _cancelled[userState] = true;
        }
    }

    /// <summary>The GData service of a YouTube request.</summary>
    public class Service : Uploader
    {
        readonly YouTubeRequestSettings _settings;

        internal Service(YouTubeRequestSettings settings) : base(64 * 1024)
        {
            _settings = settings;
        }

        internal Account Account()
        {
            var account = Cloud.ForAccessToken(_settings.AuthToken);
            if (account == null)
                throw new AuthenticationException("Token invalid - Invalid AuthSub token.");
            return account;
        }

        /// <summary>A profile: users/default, or the account's own user name.</summary>
        public AtomEntry Get(string entryUri)
        {
            var account = Account();
            // Only profile URIs are understood here. The URI's last segment is read as a user
            // name, and anything but default or the account's own name is refused, unlike the
            // GData Service, which fetches whatever entry its URI names.
            var user = entryUri.TrimEnd('/').Split('/').Last();
            if (user != "default" && user != account.Name)
                throw new GDataRequestException("User not found");
            return new ProfileEntry { UserName = account.Name };
        }

        public AtomEntry Insert(AtomFeed feed, AtomEntry entry)
        {
            Account();
            if (feed == null)
                throw new ArgumentNullException("feed");
            // After the token and feed checks this always throws and nothing is stored, unlike the
            // GData Service, which posts the entry to the feed and returns the entry it created.
            throw new GDataRequestException("Cannot insert into this feed");
        }

        /// <summary>The direct (not resumable) upload of a video entry's file.</summary>
        public void InsertAsync(Uri uri, AtomEntry entry, object userState)
        {
            // The uri is ignored: the file always goes to the uploads of the account whose token
            // the settings hold, whatever feed the uri names.
            var youTubeEntry = (YouTubeEntry)entry;
            Start(_settings.AuthToken, youTubeEntry.Video, ((MediaFileSource)youTubeEntry.MediaSource).GetDataStream(), userState);
        }
    }
}

namespace Google.GData.Client.ResumableUpload
{
    /// <summary>Uploads in chunks; an upload that failed goes on from where its data stream stands.</summary>
    public class ResumableUploader : Uploader
    {
        public static string CreateMediaRelation = "http://schemas.google.com/g/2005#resumable-create-media";

        public ResumableUploader(int chunkSizeMB) : base(Math.Max(1, chunkSizeMB) * 1024 * 1024)
        {
        }

        public void InsertAsync(Authenticator authentication, AtomEntry entry, object userState)
        {
            var youTubeEntry = (YouTubeEntry)entry;
            if (!youTubeEntry.Links.Any(l => l.Rel == CreateMediaRelation))
                throw new GDataRequestException("The entry has no create-media link");
            Start(authentication.Token, youTubeEntry.Video, ((MediaFileSource)youTubeEntry.MediaSource).GetDataStream(), userState);
        }

        public void ResumeAsync(Authenticator authentication, Uri resumeUri, string httpVerb, Stream data, string contentType, object userState)
        {
            // The httpVerb and contentType arguments are ignored here, unlike the GData
            // ResumableUploader, which sends its request with them. Only the session at resumeUri
            // and the stream's current position decide what follows.
            Resume(authentication.Token, resumeUri, data, userState);
        }
    }
}

namespace Google.GData.Extensions.MediaRss
{
    public class MediaCategory
    {
        public MediaCategory(string value, string scheme)
        {
            Value = value;
            Attributes = new Dictionary<string, object> { { "scheme", scheme } };
        }

        public string Value { get; private set; }
        public Dictionary<string, object> Attributes { get; private set; }
    }
}

namespace Google.GData.YouTube
{
    public class YouTubeEntry : AtomEntry
    {
        internal YouTubeEntry(Video video)
        {
            Video = video;
        }

        internal Video Video { get; private set; }
        public bool Private { get; set; }
        public List<YtAccessControl> AccessControls { get; private set; } = new List<YtAccessControl>();
        public object MediaSource { get; set; }
        public string VideoId { get { return Video.VideoId; } }
    }

    public class YtAccessControl
    {
        public YtAccessControl(string action, string permission)
        {
            Attributes = new Dictionary<string, string> { { "action", action }, { "permission", permission } };
        }

        public Dictionary<string, string> Attributes { get; private set; }
    }

    public class YouTubeQuery
    {
        public YouTubeQuery(string feedUri)
        {
            Uri = feedUri;
        }

        public string Uri { get; private set; }
        public int NumberToRetrieve { get; set; } = 25;
        public int StartIndex { get; set; } = 1;
        public string Query { get; set; }
        public List<QueryCategory> Categories { get; private set; } = new List<QueryCategory>();
    }

    public class ProfileEntry : AtomEntry
    {
        public string UserName { get; set; }
    }
}

namespace Google.YouTube
{
    public class YouTubeRequestSettings
    {
        public YouTubeRequestSettings(string appName, string developerKey, string authToken)
        {
            AppName = appName;
            DeveloperKey = developerKey;
            AuthToken = authToken;
        }

        internal string AppName, DeveloperKey, AuthToken;
    }

    public class Feed<T>
    {
        internal Feed(IEnumerable<T> entries)
        {
            Entries = entries.ToList();
        }

        public IEnumerable<T> Entries { get; private set; }
    }

    public class Video
    {
        public Video() : this(null) { }

        internal Video(string id)
        {
            VideoId = id;
            YouTubeEntry = new YouTubeEntry(this);
        }

        internal string VideoId;
        public string Title { get; set; }
        public string Description { get; set; }
        public string Keywords { get; set; }
        public List<MediaCategory> Tags { get; private set; } = new List<MediaCategory>();
        public YouTubeEntry YouTubeEntry { get; private set; }
        public AtomEntry AtomEntry { get { return YouTubeEntry; } }
        public int ViewCount { get; internal set; }
        public object MediaSource { get { return YouTubeEntry.MediaSource; } }

        internal Video CopyAs(string id)
        {
            var copy = new Video(id) { Title = Title, Description = Description, Keywords = Keywords, ViewCount = ViewCount };
            copy.Tags.AddRange(Tags.Select(t => new MediaCategory(t.Value, (string)t.Attributes["scheme"])));
            copy.YouTubeEntry.Private = YouTubeEntry.Private;
            copy.YouTubeEntry.AccessControls.AddRange(YouTubeEntry.AccessControls.Select(a => new YtAccessControl(a.Attributes["action"], a.Attributes["permission"])));
            return copy;
        }

        internal Video Copy()
        {
            return CopyAs(VideoId);
        }

        /// <summary>Whether the video has the category (category, keyword or developer tag) a query asks for.</summary>
        internal bool Has(AtomCategory category)
        {
            if (category.Scheme.EndsWith("keywords.cat"))
                return (Keywords ?? "").Split(',').Any(k => string.Equals(k.Trim(), category.Term, StringComparison.OrdinalIgnoreCase));
            return Tags.Any(t => t.Value == category.Term && (string)t.Attributes["scheme"] == category.Scheme);
        }
    }

    public class YouTubeRequest
    {
        public YouTubeRequest(YouTubeRequestSettings settings)
        {
            Service = new Service(settings);
        }

        public Service Service { get; private set; }

        /// <summary>A page of the account's uploads that match the query's text and categories.</summary>
        public Feed<T> Get<T>(YouTubeQuery query) where T : Video
        {
            // The query's feed URI is never read. Every query lists the uploads of the token's own
            // account and matches its text as a case-insensitive substring of title, description
            // and keywords, whereas the YouTube API searches the feed the URI names.
            var account = Service.Account();
            lock (Cloud.Lock)
            {
                var text = (query.Query ?? "").ToLowerInvariant();
                var matches = account.Videos.Where(v => text == "" || (v.Title + " " + v.Description + " " + v.Keywords).ToLowerInvariant().Contains(text))
                    .Where(v => query.Categories.All(c => v.Has(c.Category)));
                return new Feed<T>(matches.Skip(query.StartIndex - 1).Take(query.NumberToRetrieve).Select(v => (T)v.Copy()));
            }
        }

        Video Stored(Account account, string id)
        {
            var video = account.Videos.FirstOrDefault(v => v.VideoId == id);
            if (video == null)
                throw new GDataRequestException("Video not found");
            return video;
        }

        public T Retrieve<T>(Uri uri) where T : Video
        {
            var account = Service.Account();
            lock (Cloud.Lock)
                return (T)Stored(account, uri.AbsolutePath.TrimEnd('/').Split('/').Last()).Copy();
        }

        public Video Update(Video video)
        {
            var account = Service.Account();
            lock (Cloud.Lock)
            {
                var index = account.Videos.IndexOf(Stored(account, video.VideoId));
                account.Videos[index] = video.Copy();
                return video.Copy();
            }
        }

        public void Delete(Video video)
        {
            var account = Service.Account();
            lock (Cloud.Lock)
                account.Videos.Remove(Stored(account, video.VideoId));
        }
    }
}
