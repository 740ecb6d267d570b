/*
 * Wraps two generations of the YouTube API behind one authorized client: the v3 live API for
 * broadcasts and streams, and the GData API for profiles, uploads, searches, edits and deletes.
 * Each network call runs in a loop of MaxRetries + 1 attempts. Every failure is stored in
 * LastException and is followed by RefreshAccessToken before the next try. Live calls do this for
 * any exception, while GData calls do it only for authentication errors and stop on any other
 * error. Methods return null or false when the client is not authorized or every attempt fails.
 * Uploads run asynchronously: UploadVideo records an UploadInstance per file path, the two
 * handlers keep it current and raise the public events, and ResumeUpload continues a failed
 * resumable upload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using Google.GData.Client;
using Google.GData.Extensions;
using Google.GData.Extensions.MediaRss;
using Google.GData.YouTube;
using Google.YouTube;

using Google.Apis.Youtube.v3;
using Google.Apis.Youtube.v3.Data;
using Google.Apis.Util;

namespace GoogleServicesAPI.YouTube
{
	public class YouTubeClient : GoogleAuth
	{
		#region YouTube Properties

		/// <summary>
		/// Passed, together with the current access token, into the request settings of every GData
		/// call.
		/// </summary>
		public string AppName { get; private set; }
		public string DeveloperKey { get; private set; }
		/// <summary>
		/// Filled by RefreshUserProfile; it stays null while the client is unauthorized or the
		/// profile fetch fails.
		/// </summary>
		public ProfileEntry UserProfile { get; private set; }

		/// <summary>
		/// Any value above zero makes UploadVideo use the resumable, chunked path; zero or less
		/// sends the file in one non-resumable insert. The value is read only when the resumable
		/// uploader is first created, so later changes do not alter its chunk size.
		/// </summary>
		public int UploadChunkSizeInMB = 1;
		/// <summary>
		/// Loops run i from 0 through MaxRetries, so the default of 1 allows two attempts and 0
		/// allows one. A negative value skips the loop and returns the failure value without any
		/// request.
		/// </summary>
		public int MaxRetries = 1;			// number of consecutive retries on any Request before giving up

		#endregion

		#region Live API

		/// <summary>
		/// Each public overload fills exactly one of id and mine and passes null for the other, so
		/// a request filters either by broadcast id or by the caller's own broadcasts.
		/// </summary>
		public LiveBroadcastList ListLiveBroadcasts(string id)
		{
			return ListLiveBroadcasts(id, null, null, null);
		}

		public LiveBroadcastList ListLiveBroadcasts(string id, LiveBroadcastsResource.BroadcastStatusEnum? broadcastStatus, uint? maxResults, string pageToken)
		{
			return listLiveBroadcasts(id, null, broadcastStatus, maxResults, pageToken);
		}

		public LiveBroadcastList ListLiveBroadcasts(bool mine)
		{
			return ListLiveBroadcasts(mine, null, null, null);
		}

		public LiveBroadcastList ListLiveBroadcasts(bool mine, LiveBroadcastsResource.BroadcastStatusEnum? broadcastStatus, uint? maxResults, string pageToken)
		{
			return listLiveBroadcasts(null, mine, broadcastStatus, maxResults, pageToken);
		}

		/// <summary>
		/// Only filters that were given are set on the request; null or empty values leave that
		/// filter off. A null response is treated as a failure, so the caller gets either a list or
		/// null.
		/// </summary>
		private LiveBroadcastList listLiveBroadcasts(string id, bool? mine, LiveBroadcastsResource.BroadcastStatusEnum? broadcastStatus, uint? maxResults, string pageToken)
		{
			if (this.Authorized == false)
			{
				return null;
			}

			// A fresh service is built from the base class's Initializer on every call, so it uses
			// whatever credentials that initializer holds at this moment.
			_service = new YoutubeService(Initializer);
			// The part string names the resource sections that the response will contain.
			LiveBroadcastsResource.ListRequest requestList = new LiveBroadcastsResource.ListRequest(_service, "id,snippet,contentDetails,slateSettings,status");

			if (Utilities.IsNotNullOrEmpty(id))
			{
				requestList.Id = id;
			}

			if (mine.HasValue)
			{
				requestList.Mine = mine;
			}

			if (broadcastStatus.HasValue)
			{
				requestList.BroadcastStatus = broadcastStatus;
			}

			if (maxResults.HasValue)
			{
				requestList.MaxResults = maxResults.Value;
			}

			if(Utilities.IsNotNullOrEmpty(pageToken))
			{
				requestList.PageToken = pageToken;
			}

			LiveBroadcastList listResponse = null;
			for (int i = 0; i <= this.MaxRetries; i++)
			{
				try
				{
					listResponse = requestList.Fetch();
					if (listResponse == null)
					{
						// Throwing turns an empty response into a failed attempt, so it is
						// recorded in LastException and retried like any other error.
						throw new Exception("The broadcast list came back empty.");
					}

					return listResponse;
				}
				catch (Exception ex)
				{
					this.LastException = ex;
					RefreshAccessToken();
				}
			}

			return null;
		}

		public LiveBroadcast InsertLiveBroadcast(string title, string description, DateTime startTime, DateTime endTime, YouTubeVideoPrivacy privacyStatus, string category, string tags)
		{
			// Passing null for every content-detail option means the contentDetails part is left
			// out of the request entirely.
			return InsertLiveBroadcast(title, description, startTime, endTime, privacyStatus, category, tags,
				null, null, null, null, null, null, null);
		}

		/// <summary>
		/// Builds a broadcast body with a snippet and a status, adds content details only for the
		/// options given, and inserts it. On success it sets category and tags through the GData
		/// video entry and returns the created broadcast.
		/// </summary>
		public LiveBroadcast InsertLiveBroadcast(string title, string description,
			DateTime startTime, DateTime endTime, YouTubeVideoPrivacy privacyStatus, string category, string tags,
			bool? enableMonitorStream, long? broadcastStreamDelayMs, bool? enableDvr, bool? recordFromStart,
			bool? enableContentEncryption, bool? enableEmbed, bool? startWithSlate)
		{
			if (this.Authorized == false)
			{
				return null;
			}

			_service = new YoutubeService(Initializer);
			LiveBroadcast body = new LiveBroadcast();

			string parts = "id,snippet,status";

			body.Snippet = new LiveBroadcastSnippet();
			body.Snippet.Title = title;
			if (Utilities.IsNotNullOrEmpty(description))
			{
				body.Snippet.Description = description;
			}
			// The "o" format writes a round-trip ISO 8601 string. Whether it carries a "Z", an
			// offset or no zone depends on the DateTime's Kind.
			body.Snippet.ScheduledStartTime = startTime.ToString("o");
			body.Snippet.ScheduledEndTime = endTime.ToString("o");

			body.Status = new LiveBroadcastStatus();
			// A privacy value outside these three leaves PrivacyStatus unset in the request.
			if (privacyStatus == YouTubeVideoPrivacy.Public)
			{
				body.Status.PrivacyStatus = "public";
			}
			else if (privacyStatus == YouTubeVideoPrivacy.Unlisted)
			{
				body.Status.PrivacyStatus = "unlisted";
			}
			else if (privacyStatus == YouTubeVideoPrivacy.Private)
			{
				body.Status.PrivacyStatus = "private";
			}

			// if there's at least one ContentDetails parameter...
			if (enableMonitorStream.HasValue || broadcastStreamDelayMs.HasValue || enableDvr.HasValue || recordFromStart.HasValue || enableContentEncryption.HasValue || enableEmbed.HasValue || startWithSlate.HasValue)
			{
				// The part list has to name contentDetails whenever the body carries it, so both
				// are added together.
				parts += ",contentDetails";
				body.ContentDetails = new LiveBroadcastContentDetails();
				// The monitor stream object is created only when one of its two values is given;
				// otherwise it stays null and is not sent.
				if (enableMonitorStream.HasValue || broadcastStreamDelayMs.HasValue)
				{
					body.ContentDetails.MonitorStream = new LiveBroadcastContentDetails.MonitorStreamData();
					if (enableMonitorStream.HasValue)
					{
						body.ContentDetails.MonitorStream.EnableMonitorStream = enableMonitorStream;
					}
					if (broadcastStreamDelayMs.HasValue)
					{
						body.ContentDetails.MonitorStream.BroadcastStreamDelayMs = broadcastStreamDelayMs;
					}
				}
				if (enableDvr.HasValue)
				{
					body.ContentDetails.EnableDvr = enableDvr;
				}
				if (recordFromStart.HasValue)
				{
					body.ContentDetails.RecordFromStart = recordFromStart;
				}
				if (enableContentEncryption.HasValue)
				{
					body.ContentDetails.EnableContentEncryption = enableContentEncryption;
				}
				if (enableEmbed.HasValue)
				{
					body.ContentDetails.EnableEmbed = enableEmbed;
				}
				if (startWithSlate.HasValue)
				{
					body.ContentDetails.StartWithSlate = startWithSlate;
				}
			}

			LiveBroadcastsResource.InsertRequest request = new LiveBroadcastsResource.InsertRequest(_service, body, parts);
			LiveBroadcast response = null;
			for (int i = 0; i <= this.MaxRetries; i++)
			{
				try
				{
					// A null response without an exception moves on to the next attempt without
					// updating LastException.
					response = request.Fetch();
					if (response != null)
					{
						// The broadcast body has no category or tags, so the new broadcast's id is
						// fetched as an uploaded video and those two fields are set there. If that
						// fetch fails, UpdateVideo gets null and does nothing, and the broadcast
						// is still returned.
						Google.YouTube.Video video = this.GetUploadedVideo(response.Id);
						UpdateVideo(video, null, null, category, tags, null);
						return response;
					}
				}
				catch (Exception ex)
				{
					this.LastException = ex;
					RefreshAccessToken();
				}
			}

			return null;
		}

		/// <summary>
		/// Unlike insert, every content-detail option is a non-nullable value, so the update always
		/// sends the full contentDetails part with all seven settings.
		/// </summary>
		public LiveBroadcast UpdateLiveBroadcast(
			string id, string title, string description, DateTime startTime, DateTime endTime, YouTubeVideoPrivacy privacyStatus, string category, string tags,
			bool enableMonitorStream, long broadcastStreamDelayMs, bool enableDvr, bool recordFromStart,
			bool enableContentEncryption, bool enableEmbed, bool startWithSlate)
		{
			if (this.Authorized == false)
			{
				return null;
			}

			_service = new YoutubeService(Initializer);
			LiveBroadcast body = new LiveBroadcast();
			// The id selects which existing broadcast the update replaces.
			body.Id = id;

			string parts = "id,snippet,status,contentDetails";

			body.Snippet = new LiveBroadcastSnippet();
			body.Snippet.Title = title;
			if (Utilities.IsNotNullOrEmpty(description))
			{
				body.Snippet.Description = description;
			}
			// Same round-trip ISO 8601 formatting as in InsertLiveBroadcast.
			body.Snippet.ScheduledStartTime = startTime.ToString("o");
			body.Snippet.ScheduledEndTime = endTime.ToString("o");

			body.Status = new LiveBroadcastStatus();
			if (privacyStatus == YouTubeVideoPrivacy.Public)
			{
				body.Status.PrivacyStatus = "public";
			}
			else if (privacyStatus == YouTubeVideoPrivacy.Unlisted)
			{
				body.Status.PrivacyStatus = "unlisted";
			}
			else if (privacyStatus == YouTubeVideoPrivacy.Private)
			{
				body.Status.PrivacyStatus = "private";
			}

			body.ContentDetails = new LiveBroadcastContentDetails();
			body.ContentDetails.MonitorStream = new LiveBroadcastContentDetails.MonitorStreamData();
			body.ContentDetails.MonitorStream.EnableMonitorStream = enableMonitorStream;
			body.ContentDetails.MonitorStream.BroadcastStreamDelayMs = broadcastStreamDelayMs;
			body.ContentDetails.EnableDvr = enableDvr;
			body.ContentDetails.RecordFromStart = recordFromStart;
			body.ContentDetails.EnableContentEncryption = enableContentEncryption;
			body.ContentDetails.EnableEmbed = enableEmbed;
			body.ContentDetails.StartWithSlate = startWithSlate;

			LiveBroadcastsResource.UpdateRequest request = new LiveBroadcastsResource.UpdateRequest(_service, body, parts);
			LiveBroadcast response = null;
			for (int i = 0; i <= this.MaxRetries; i++)
			{
				try
				{
					response = request.Fetch();
					if (response != null)
					{
						// As in insert, category and tags are applied through the GData entry
						// after the broadcast update succeeds.
						Google.YouTube.Video video = this.GetUploadedVideo(response.Id);
						UpdateVideo(video, null, null, category, tags, null);
						return response;
					}
				}
				catch (Exception ex)
				{
					this.LastException = ex;
					RefreshAccessToken();
				}
			}

			return null;
		}

		/// <summary>
		/// Only the id and status parts are requested back. The stream id is set only when it is
		/// non-empty, and UnbindLiveBroadcast relies on that by sending the bind without a stream
		/// id.
		/// </summary>
		public LiveBroadcast BindLiveBroadcast(string id, string streamId)
		{
			if (this.Authorized == false)
			{
				return null;
			}

			_service = new YoutubeService(Initializer);
			string parts = "id,status";

			LiveBroadcastsResource.BindRequest request = new LiveBroadcastsResource.BindRequest(_service, id, parts);
			if (Utilities.IsNotNullOrEmpty(streamId))
			{
				request.StreamId = streamId;
			}

			for (int i = 0; i <= this.MaxRetries; i++)
			{
				try
				{
					return request.Fetch();
				}
				catch (Exception ex)
				{
					this.LastException = ex;
					RefreshAccessToken();
				}
			}

			return null;
		}

		public LiveBroadcast UnbindLiveBroadcast(string id)
		{
			return BindLiveBroadcast(id, null);
		}

		/// <summary>
		/// Sends a single status transition for the broadcast and returns the broadcast as the
		/// service reports it, or null after all attempts fail.
		/// </summary>
		public LiveBroadcast TransitionLiveBroadcast(string id, LiveBroadcastsResource.BroadcastStatus broadcastStatus)
		{
			if (this.Authorized == false)
			{
				return null;
			}

			_service = new YoutubeService(Initializer);
			string parts = "id,status";

			LiveBroadcastsResource.TransitionRequest request = new LiveBroadcastsResource.TransitionRequest(_service, broadcastStatus, id, parts);

			for (int i = 0; i <= this.MaxRetries; i++)
			{
				try
				{
					return request.Fetch();
				}
				catch (Exception ex)
				{
					this.LastException = ex;
					RefreshAccessToken();
				}
			}

			return null;
		}

		/// <summary>
		/// Reports true when the delete request returns a non-null result. Reports false when the
		/// client is not authorized or every attempt throws.
		/// </summary>
		public bool DeleteLiveBroadcast(string id)
		{
			if (this.Authorized == false)
			{
				return false;
			}

			_service = new YoutubeService(Initializer);
			LiveBroadcastsResource.DeleteRequest request = new LiveBroadcastsResource.DeleteRequest(_service, id);

			for (int i = 0; i <= this.MaxRetries; i++)
			{
				try
				{
					return request.Fetch() != null;
				}
				catch (Exception ex)
				{
					this.LastException = ex;
					RefreshAccessToken();
				}
			}

			return false;
		}

		/// <summary>
		/// The broadcast id is looked up as one of the authenticated user's uploaded videos. The
		/// result is its view count when the video can be fetched and the count is positive, and 0
		/// otherwise.
		/// </summary>
		public int GetBroadcastViewers(string id)
		{
			Google.YouTube.Video videoObject = this.GetUploadedVideo(id);
			if (videoObject != null && this.GetUploadedVideo(id).ViewCount > 0)
			{
				return this.GetUploadedVideo(id).ViewCount;
			}
			return 0;
		}

		/// <summary>
		/// As with broadcasts, each overload sets either an id filter or the mine filter, never
		/// both.
		/// </summary>
		public LiveStreamList ListLiveStreams(string id)
		{
			return ListLiveStreams(id, null, null);
		}

		public LiveStreamList ListLiveStreams(string id, uint? maxResults, string pageToken)
		{
			return listLiveStreams(id, null, maxResults, pageToken);
		}

		public LiveStreamList ListLiveStreams(bool mine)
		{
			return ListLiveStreams(mine, null, null);
		}

		public LiveStreamList ListLiveStreams(bool mine, uint? maxResults, string pageToken)
		{
			return listLiveStreams(null, mine, maxResults, pageToken);
		}
		
		/// <summary>
		/// Unlike the broadcast list, a null result from Fetch is returned as is rather than
		/// retried.
		/// </summary>
		private LiveStreamList listLiveStreams(string id, bool? mine, uint? maxResults, string pageToken)
		{
			if (this.Authorized == false)
			{
				return null;
			}

			_service = new YoutubeService(Initializer);
			LiveStreamsResource.ListRequest requestList = new LiveStreamsResource.ListRequest(_service, "id,snippet,cdn,status");

			if (Utilities.IsNotNullOrEmpty(id))
			{
				requestList.Id = id;
			}

			if (mine.HasValue)
			{
				requestList.Mine = mine;
			}

			if (maxResults.HasValue)
			{
				requestList.MaxResults = maxResults.Value;
			}

			if (Utilities.IsNotNullOrEmpty(pageToken))
			{
				requestList.PageToken = pageToken;
			}

			for (int i = 0; i <= this.MaxRetries; i++)
			{
				try
				{
					return requestList.Fetch();
				}
				catch (Exception ex)
				{
					this.LastException = ex;
					RefreshAccessToken();
				}
			}

			return null;
		}

		/// <summary>
		/// Each numeric value is the frame height that becomes the CDN format string, for example
		/// _480p gives "480p".
		/// </summary>
		public enum LiveStreamCdnFormat
		{
			_240p = 240,
			_360p = 360,
			_480p = 480,
			_720p = 720,
			_1080p = 1080
		}

		public LiveStream InsertLiveStream(string title, string description, LiveStreamCdnFormat format)
		{
			return insertLiveStream(title, description, format, "rtmp");
		}

		/// <summary>
		/// The public overloads always pass the "rtmp" ingestion type, so callers choose only
		/// title, description and format.
		/// </summary>
		private LiveStream insertLiveStream(string title, string description, LiveStreamCdnFormat format, string ingestionType)
		{
			if (this.Authorized == false)
			{
				return null;
			}

			_service = new YoutubeService(Initializer);
			LiveStream body = new LiveStream();

			string parts = "id,snippet,cdn,status";

			body.Snippet = new LiveStreamSnippet();
			body.Snippet.Title = title;
			if (Utilities.IsNotNullOrEmpty(description))
			{
				body.Snippet.Description = description;
			}

			body.Cdn = new LiveStreamCdn();
			// The enum's number plus "p" forms the format: _720p casts to 720 and becomes "720p".
			body.Cdn.Format = ((int)format).ToString() + "p";
			body.Cdn.IngestionType = ingestionType;

			LiveStreamsResource.InsertRequest request = new LiveStreamsResource.InsertRequest(_service, body, parts);
			for (int i = 0; i <= this.MaxRetries; i++)
			{
				try
				{
					return request.Fetch();
				}
				catch (Exception ex)
				{
					this.LastException = ex;
					RefreshAccessToken();
				}
			}

			return null;
		}

		public LiveStream UpdateLiveStream(string id, string title, string description, LiveStreamCdnFormat format)
		{
			return updateLiveStream(id, title, description, format, "rtmp");
		}

		/// <summary>
		/// Replaces the stream with the given id, using the same body layout as insertLiveStream.
		/// Fields that are not set here, such as a description left empty, are not sent.
		/// </summary>
		private LiveStream updateLiveStream(string id, string title, string description, LiveStreamCdnFormat format, string ingestionType)
		{
			if (this.Authorized == false)
			{
				return null;
			}

			_service = new YoutubeService(Initializer);
			LiveStream body = new LiveStream();
			body.Id = id;

			string parts = "id,snippet,cdn,status";

			body.Snippet = new LiveStreamSnippet();
			body.Snippet.Title = title;
			if (Utilities.IsNotNullOrEmpty(description))
			{
				body.Snippet.Description = description;
			}

			body.Cdn = new LiveStreamCdn();
			body.Cdn.Format = ((int)format).ToString() + "p";
			body.Cdn.IngestionType = ingestionType;

			LiveStreamsResource.UpdateRequest request = new LiveStreamsResource.UpdateRequest(_service, body, parts);
			for (int i = 0; i <= this.MaxRetries; i++)
			{
				try
				{
					return request.Fetch();
				}
				catch (Exception ex)
				{
					this.LastException = ex;
					RefreshAccessToken();
				}
			}

			return null;
		}

		/// <summary>
		/// Same result rule as DeleteLiveBroadcast: true only when a request returns a non-null
		/// result.
		/// </summary>
		public bool DeleteLiveStream(string id)
		{
			if (this.Authorized == false)
			{
				return false;
			}

			_service = new YoutubeService(Initializer);
			LiveStreamsResource.DeleteRequest request = new LiveStreamsResource.DeleteRequest(_service, id);

			for (int i = 0; i <= this.MaxRetries; i++)
			{
				try
				{
					return request.Fetch() != null;
				}
				catch (Exception ex)
				{
					this.LastException = ex;
					RefreshAccessToken();
				}
			}

			return false;
		}

		#endregion

		#region YouTube API

		/// <summary>
		/// Starts without stored tokens. The client is then usable once Authorize succeeds,
		/// provided the base class reports it as unauthorized until then.
		/// </summary>
		public YouTubeClient(string appName, string developerKey, string clientIdentifier, string clientSecret)
			: this(appName, developerKey, clientIdentifier, clientSecret, null, null, null, null) { }
		/// <summary>
		/// The scope list passed to the base class covers both the GData and the v3 YouTube APIs,
		/// which this client uses side by side.
		/// </summary>
		public YouTubeClient(string appName, string developerKey, string clientIdentifier, string clientSecret, string accessToken, string refreshToken, DateTime? accessTokenIssued, DateTime? accessTokenExpiry)
			 : base(clientIdentifier, clientSecret, new[] {
				 "https://gdata.youtube.com", 
				 "https://www.googleapis.com/auth/youtube", 
				 "https://www.googleapis.com/auth/youtube.readonly", 
				 "https://www.googleapis.com/auth/youtube.upload", 
				 "https://www.googleapis.com/auth/youtubepartner"
			 }, accessToken, refreshToken, accessTokenIssued, accessTokenExpiry)
		{
			this.AppName = appName;
			this.DeveloperKey = developerKey;
			// Keys are display names and values are the category terms written into a video's
			// category tag. The sorted dictionary lists them in key order, and Add would throw on
			// a repeated key.
			this.Categories = new SortedDictionary<string, string>();
			this.Categories.Add("Film & Animation", "Film");
			this.Categories.Add("Autos & Vehicles", "Autos");
			this.Categories.Add("Music", "Music");
			this.Categories.Add("Pets & Animals", "Animals");
			this.Categories.Add("Sports", "Sports");
			this.Categories.Add("Travel & Events", "Travel");
			this.Categories.Add("Gaming", "Games");
			this.Categories.Add("People & Blogs", "People");
			this.Categories.Add("Comedy", "Comedy");
			this.Categories.Add("Entertainment", "Entertainment");
			this.Categories.Add("News & Politics", "News");
			this.Categories.Add("Howto & Style", "Howto");
			this.Categories.Add("Education", "Education");
			this.Categories.Add("Science & Technology", "Tech");
			this.Categories.Add("Nonprofits & Activism", "Nonprofit");
			// Holds the uploads in progress, keyed by file path. It must exist before any upload
			// or handler call.
			this._currentUploads = new Dictionary<string, UploadInstance>();
			// Runs last so the profile request uses the tokens passed above. If the client is not
			// authorized, UserProfile stays null.
			RefreshUserProfile();
		}

		/// <summary>
		/// After a successful authorization the profile is reloaded, so UserProfile matches the
		/// newly authorized account.
		/// </summary>
		public override bool Authorize(string authCode)
		{
			if (base.Authorize(authCode))
			{
				RefreshUserProfile();
				return true;
			}

			return false;
		}

		public ProfileEntry GetDefaultProfile()
		{
			return GetUserProfile("default");
		}

		/// <summary>
		/// Requests the profile entry for the given user name. "default" stands for the
		/// authenticated user. An authentication error triggers a token refresh and another try,
		/// while any other error ends the loop.
		/// </summary>
		public ProfileEntry GetUserProfile(string userName)
		{
			if (this.Authorized == false)
			{
				return null;
			}

			YouTubeRequestSettings settings = new YouTubeRequestSettings(this.AppName, this.DeveloperKey, this.AccessToken);
			_request = new YouTubeRequest(settings);
			for (int i = 0; i <= this.MaxRetries; i++)
			{
				try
				{
					// The service's Get result is cast to ProfileEntry, so a response of another
					// entry type would throw and be handled as a non-authentication error.
					return (ProfileEntry)_request.Service.Get("http://gdata.youtube.com/feeds/api/users/" + userName);
				}
				catch (Google.GData.Client.AuthenticationException ex)
				{
					this.LastException = ex;
					RefreshAccessToken();
				}
				catch (Exception ex)
				{
					this.LastException = ex;
					break;
				}
			}

			return null;
		}

		public bool RefreshUserProfile()
		{
			UserProfile = GetDefaultProfile();
			return (UserProfile != null);
		}

		public bool CreateYouTubeAccount(string userName)
		{
			// validate the userName format
			Match match = Regex.Match(userName, @"^[0-9a-zA-Z]{6,20}$");
			// The name must be 6 to 20 ASCII letters or digits. For example "abc12" (5 characters)
			// or "ab_cde" fails before any request is made.
			if (!match.Success)
			{
				return false;
			}

			if (this.Authorized == false)
			{
				return false;
			}

			YouTubeRequestSettings settings = new YouTubeRequestSettings(this.AppName, this.DeveloperKey, this.AccessToken);
			_request = new YouTubeRequest(settings);

			ProfileEntry newEntry = new ProfileEntry();
			newEntry.UserName = userName;

			for (int i = 0; i <= this.MaxRetries; i++)
			{
				try
				{
					// The entry's own feed is used as the insert target, and success is reported
					// as soon as the insert returns without throwing.
					_request.Service.Insert(newEntry.Feed, newEntry);
					return true;
				}
				catch (Google.GData.Client.AuthenticationException ex)
				{
					this.LastException = ex;
					RefreshAccessToken();
				}
				catch (Exception ex)
				{
					this.LastException = ex;
					break;
				}
			}

			return false;
		}

		/// <summary>
		/// These overloads fill developer tags, embed permission and MIME type with null, so the
		/// full overload applies its defaults.
		/// </summary>
		public bool UploadVideo(string title, string description, string category, string tags, YouTubeVideoPrivacy privacy, string filePath)
		{
			return this.UploadVideo(title, description, category, tags, privacy, filePath, null);
		}

		public bool UploadVideo(string title, string description, string category, string tags, YouTubeVideoPrivacy privacy, string filePath, string mimeType)
		{
			return this.UploadVideo(title, description, category, tags, null, privacy, filePath, mimeType);
		}

		public bool UploadVideo(string title, string description, string category, string tags, string developerTags, YouTubeVideoPrivacy privacy, string filePath)
		{
			return this.UploadVideo(title, description, category, tags, developerTags, privacy, filePath, null);
		}

		public bool UploadVideo(string title, string description, string category, string tags, string developerTags, YouTubeVideoPrivacy privacy, string filePath, string mimeType)
		{
			return this.UploadVideo(title, description, category, tags, developerTags, privacy, null, filePath, mimeType);
		}

		/// <summary>
		/// Builds the video entry from the arguments and starts an asynchronous upload. It returns
		/// true once the upload has started, not when it finishes. The outcome arrives later
		/// through OnUploadCompleted and the OnVideoUploadCompleted event.
		/// </summary>
		public bool UploadVideo(string title, string description, string category, string tags, string developerTags, YouTubeVideoPrivacy privacy, bool? allowEmbed, string filePath, string mimeType)
		{
			if (this.Authorized == false)
			{
				return false;
			}

			YouTubeRequestSettings settings = new YouTubeRequestSettings(this.AppName, this.DeveloperKey, this.AccessToken);
			_request = new YouTubeRequest(settings);

			Google.YouTube.Video video = new Google.YouTube.Video();
			video.Title = title;
			video.Description = description;
			// The category goes in as a media tag in the categories scheme, and the
			// comma-separated keywords go in as one string.
			video.Tags.Add(new MediaCategory(category, "http://gdata.youtube.com/schemas/2007/categories.cat"));
			video.Keywords = tags;
			if (Utilities.IsNotNullOrEmpty(developerTags))
			{
				// Developer tags are added as a single tag in the developer-tags scheme only when
				// given.
				video.Tags.Add(new MediaCategory(developerTags, "http://gdata.youtube.com/schemas/2007/developertags.cat"));
			}

			// Public clears the private flag, Unlisted adds a "list denied" access control, and
			// Private sets the flag. Any other value leaves the entry at its defaults.
			if (privacy == YouTubeVideoPrivacy.Public)
			{
				video.YouTubeEntry.Private = false;
			}
			else if (privacy == YouTubeVideoPrivacy.Unlisted)
			{
				video.YouTubeEntry.AccessControls.Add(new YtAccessControl("list", "denied"));
			}
			else if (privacy == YouTubeVideoPrivacy.Private)
			{
				video.YouTubeEntry.Private = true;
			}

			if (allowEmbed.HasValue)
			{
				// An embed rule is added only when allowEmbed is given; with null the service's
				// default applies.
				video.YouTubeEntry.AccessControls.Add(new YtAccessControl("embed", allowEmbed.Value ? "allowed" : "denied"));
			}

			if (Utilities.IsNullOrEmpty(mimeType))
			{
				// With no MIME type supplied, it is inferred from the file name.
				mimeType = MediaFileSource.GetContentTypeForFileName(filePath);
			}

			video.YouTubeEntry.MediaSource = new MediaFileSource(filePath, mimeType);

			for (int i = 0; i <= this.MaxRetries; i++)
			{
				try
				{
					UploadInstance upload;

					if (this.UploadChunkSizeInMB > 0)
					{
						AtomLink link = new AtomLink("http://uploads.gdata.youtube.com/resumable/feeds/api/users/default/uploads");
						link.Rel = Google.GData.Client.ResumableUpload.ResumableUploader.CreateMediaRelation;
						video.YouTubeEntry.Links.Add(link);

						// One resumable uploader is created lazily and reused for all later
						// resumable uploads. Its progress and completion handlers are attached
						// only here, once.
						if (_resumableUploader == null)
						{
							_resumableUploader = new Google.GData.Client.ResumableUpload.ResumableUploader(this.UploadChunkSizeInMB);
							_resumableUploader.AsyncOperationProgress += new AsyncOperationProgressEventHandler(this.OnUploadProgress);
							_resumableUploader.AsyncOperationCompleted += new AsyncOperationCompletedEventHandler(this.OnUploadCompleted);
						}

						// The UploadInstance is passed as the async user state, which is how the
						// handlers find the upload record again.
						upload = new UploadInstance(filePath, video, true);

						AuthSubAuthenticator authenticator = new AuthSubAuthenticator(this.AppName, this.AccessToken);
						authenticator.DeveloperKey = this.DeveloperKey;
						_resumableUploader.InsertAsync(authenticator, video.YouTubeEntry, upload);
					}
					else
					{
						upload = new UploadInstance(filePath, video, false);

						// The non-resumable path reports through the request's service instead, so
						// the same two handlers are attached to it.
						_request.Service.AsyncOperationProgress += new AsyncOperationProgressEventHandler(this.OnUploadProgress);
						_request.Service.AsyncOperationCompleted += new AsyncOperationCompletedEventHandler(this.OnUploadCompleted);
						_request.Service.InsertAsync(new Uri("http://uploads.gdata.youtube.com/feeds/api/users/default/uploads"), video.AtomEntry, upload);
					}

					// Uploads are keyed by file path, so a path already in the dictionary makes
					// Add throw. That error lands in the general catch and the method returns
					// false.
					_currentUploads.Add(filePath, upload);

					return true;
				}
				catch (Google.GData.Client.AuthenticationException ex)
				{
					this.LastException = ex;
					RefreshAccessToken();
				}
				catch (Exception ex)
				{
					this.LastException = ex;
					break;
				}
			}

			return false;
		}

		/// <summary>
		/// Restarts a tracked upload only when it is resumable and its last completion reported an
		/// error. It continues from the byte position and session URI saved by OnUploadProgress,
		/// and every other case returns false without a request.
		/// </summary>
		public bool ResumeUpload(string fileName)
		{
			if (this.Authorized == false)
			{
				return false;
			}

			UploadInstance upload;
			if (!_currentUploads.TryGetValue(fileName, out upload)) return false;
			if (!upload.Resumable) return false;
			if (upload.Error == null) return false;

			upload.RetryCounter++;

			// The entry's media source is the MediaFileSource set in UploadVideo, so this cast
			// holds for uploads started by this class.
			MediaFileSource fileSource = (MediaFileSource)upload.VideoObject.MediaSource;
			Stream mediaStream = fileSource.GetDataStream();
			// Seeking to the last reported position means the bytes already accepted by the
			// service are not sent again.
			mediaStream.Seek(upload.CurrentPosition, SeekOrigin.Begin);
			AuthSubAuthenticator authenticator = new AuthSubAuthenticator(this.AppName, this.AccessToken);
			authenticator.DeveloperKey = this.DeveloperKey;

			for (int i = 0; i <= this.MaxRetries; i++)
			{
				try
				{
					// ResumeAsync only starts the transfer; its progress and completion arrive
					// through the same handlers as the original upload.
					_resumableUploader.ResumeAsync(authenticator, upload.ResumeUri, upload.HttpVerb, mediaStream, fileSource.ContentType, upload);
					return true;
				}
				catch (Google.GData.Client.AuthenticationException ex)
				{
					this.LastException = ex;
					RefreshAccessToken();
				}
				catch (Exception ex)
				{
					this.LastException = ex;
					break;
				}
			}

			// No resume started, so the file stream opened for it is released.
			mediaStream.Dispose();
			return false;
		}

		/// <summary>
		/// Tries every tracked upload, and ResumeUpload itself skips those that are not resumable
		/// or have not failed.
		/// </summary>
		public void ResumeAllUploads()
		{
			foreach (var kvp in _currentUploads)
			{
				this.ResumeUpload(kvp.Key);
			}
		}

		/// <summary>
		/// An unknown file name is ignored. A known one is cancelled on whichever uploader started
		/// it, and the completion handler later removes it because the operation reports Cancelled.
		/// </summary>
		public void CancelUpload(string fileName)
		{
			UploadInstance upload;
			if (_currentUploads.TryGetValue(fileName, out upload))
			{
				if (upload.Resumable)
				{
					_resumableUploader.CancelAsync(upload);
				}
				else
				{
					_request.Service.CancelAsync(upload);
				}
			}
		}

		/// <summary>
		/// Raised by the uploader for each chunk. The upload record arrives as the async user state
		/// that UploadVideo or ResumeUpload passed in.
		/// </summary>
		public void OnUploadProgress(object sender, AsyncOperationProgressEventArgs e)
		{
			UploadInstance upload = e.UserState as UploadInstance;
			// The byte position and session reported by the uploader are kept so ResumeUpload can
			// seek the file back to it and go on with the same session.
			upload.CurrentPosition = e.Position;
			upload.ResumeUri = e.Uri;
			upload.HttpVerb = e.HttpVerb;
			if (this.OnVideoUploadProgress != null)
			{
				// The public event receives the file path and the percentage reported by the
				// uploader.
				this.OnVideoUploadProgress(upload.FileName, e.ProgressPercentage);
			}
		}

		/// <summary>
		/// Records the outcome of a finished, failed or cancelled upload, raises
		/// OnVideoUploadCompleted, and decides whether the upload stays tracked for a later resume.
		/// </summary>
		public void OnUploadCompleted(object sender, AsyncOperationCompletedEventArgs e)
		{
			UploadInstance upload = e.UserState as UploadInstance;
			// The bookkeeping below, including removal from _currentUploads and recording Error,
			// runs whether or not a handler is attached to OnVideoUploadCompleted.
			this.LastException = e.Error;
			// Recorded before the handler runs, so the handler can resume the upload.
			if (e.Error != null && upload.Resumable)
			{
				upload.Error = e.Error;
			}

			if (this.OnVideoUploadCompleted != null)
			{
				if (e.Cancelled)
				{
					// A cancelled upload reports an empty video id.
					this.OnVideoUploadCompleted(upload.FileName, "", e.Error);
				}
				else
				{
					// On success the new video's id is read from the returned entry; without an
					// entry the id is empty.
					this.OnVideoUploadCompleted(upload.FileName, e.Entry != null ? ((YouTubeEntry)e.Entry).VideoId : "", e.Error);
				}
			}

			// An upload stays tracked only when it is resumable, was not cancelled and ended with
			// an error. For example, a resumable upload that fails halfway is kept for
			// ResumeUpload, while a failed non-resumable one is removed.
			if (!upload.Resumable || e.Cancelled || e.Error == null)
			{
				_currentUploads.Remove(upload.FileName);
			}
		}

		/// <summary>
		/// True while any upload is tracked, including failed resumable uploads that wait for
		/// ResumeUpload.
		/// </summary>
		public bool Uploading
		{
			get { return (_currentUploads.Count > 0); }
		}

		/// <summary>
		/// The progress event receives the file path and a percentage.
		/// </summary>
		public delegate void VideoUploadProgressEventHandler(string filePath, int percent);
		public event VideoUploadProgressEventHandler OnVideoUploadProgress;
		/// <summary>
		/// The completion event receives the file path, the video id or an empty string, and the
		/// error, which is null on success.
		/// </summary>
		public delegate void VideoUploadCompletedEventHandler(string filePath, string videoId, Exception error);
		public event VideoUploadCompletedEventHandler OnVideoUploadCompleted;

		/// <summary>
		/// Per-upload record shared by the upload, resume and cancel methods and the two async
		/// handlers. Position, resume URI and HTTP verb come from progress events. Error is set
		/// only for resumable uploads that fail.
		/// </summary>
		class UploadInstance
		{
			public string FileName;
			public Google.YouTube.Video VideoObject;
			public bool Resumable;
			public Uri ResumeUri;
			public long CurrentPosition;
			public string HttpVerb;
			public int RetryCounter;
			public Exception Error;

			public UploadInstance(string fileName, Google.YouTube.Video video, bool resumable)
			{
				this.FileName = fileName;
				this.VideoObject = video;
				this.Resumable = resumable;

				this.CurrentPosition = 0;
				this.RetryCounter = 0;
				this.ResumeUri = null;
				this.HttpVerb = null;
				this.Error = null;
			}
		}

		/// <summary>
		/// Display-name to category-term map filled by the constructor.
		/// </summary>
		public SortedDictionary<string, string> Categories;

		/// <summary>
		/// Starts at index 1 with maxResults 0, which means pages are fetched until an empty page
		/// comes back.
		/// </summary>
		public IEnumerable<Google.YouTube.Video> GetUploadedVideos(string query, string category, string tags, string developerTags)
		{
			return this.GetUploadedVideos(query, category, tags, developerTags, false);
		}

		public IEnumerable<Google.YouTube.Video> GetUploadedVideos(string query, string category, string tags, string developerTags, bool enablePrivateSearch)
		{
			return this.GetUploadedVideos(1, 0, query, category, tags, developerTags, enablePrivateSearch);
		}

		public IEnumerable<Google.YouTube.Video> GetUploadedVideos(int startIndex, int maxResults, string query, string category, string tags, string developerTags)
		{
			return this.GetUploadedVideos(startIndex, maxResults, query, category, tags, developerTags, false);
		}

		/// <summary>
		/// Pages through the authenticated user's uploads ten entries at a time. Without private
		/// search, the service filters by query, category and tags. With private search, no server
		/// filters are sent and every entry is filtered here. It returns null instead of an empty
		/// list when nothing matches.
		/// </summary>
		public IEnumerable<Google.YouTube.Video> GetUploadedVideos(int startIndex, int maxResults, string searchQuery, string category, string tags, string developerTags, bool enablePrivateSearch)
		{
			if (this.Authorized == false)
			{
				return null;
			}

			YouTubeRequestSettings settings = new YouTubeRequestSettings(this.AppName, this.DeveloperKey, this.AccessToken);
			_request = new YouTubeRequest(settings);

			YouTubeQuery query = new YouTubeQuery("https://gdata.youtube.com/feeds/api/users/default/uploads");
			query.NumberToRetrieve = 10;
			query.StartIndex = startIndex;
			// The search text is lowercased before it is sent.
			if (Utilities.IsNotNullOrEmpty(searchQuery) && !enablePrivateSearch)
			{
				query.Query = searchQuery.ToLower();
			}
			if (Utilities.IsNotNullOrEmpty(category) && !enablePrivateSearch)
			{
				query.Categories.Add(new QueryCategory(new AtomCategory(category, "http://gdata.youtube.com/schemas/2007/categories.cat")));
			}
			if (Utilities.IsNotNullOrEmpty(tags) && !enablePrivateSearch)
			{
				// Keywords are split on commas, lowercased and trimmed, and each becomes one
				// keyword category in the query.
				string[] tagsArray = tags.ToLower().Split(',');
				foreach (var tag in tagsArray)
				{
					query.Categories.Add(new QueryCategory(new AtomCategory(tag.Trim(), "http://gdata.youtube.com/schemas/2007/keywords.cat")));
				}
			}
			if (Utilities.IsNotNullOrEmpty(developerTags) && !enablePrivateSearch)
			{
				// Developer tags are trimmed but keep their case.
				string[] tagsArray = developerTags.Split(',');
				foreach (var tag in tagsArray)
				{
					query.Categories.Add(new QueryCategory(new AtomCategory(tag.Trim(), "http://gdata.youtube.com/schemas/2007/developertags.cat")));
				}
			}

			List<Google.YouTube.Video> privateResults = new List<Google.YouTube.Video>();
			Feed<Google.YouTube.Video> feed = null;

			for (int i = 0; i <= this.MaxRetries; i++)
			{
				try
				{
					// Each pass fetches one page and moves StartIndex on by the page size. It
					// stops on a null feed, an empty page, or once StartIndex passes maxResults.
					do
					{
						feed = _request.Get<Google.YouTube.Video>(query);
						if (feed == null)
						{
							break;
						}

						// Text, keyword and developer-tag matches are combined with OR. With none
						// of the filters given, matched stays false, so no entry is added.
						if (enablePrivateSearch)
						{
							foreach (var entry in feed.Entries)
							{
								bool matched = false;

								if (Utilities.IsNotNullOrEmpty(searchQuery))
								{
									// Title and description are compared case-insensitively as
									// substrings.
									if (entry.Title.ToLower().Contains(searchQuery.ToLower()) || entry.Description.ToLower().Contains(searchQuery.ToLower()))
									{
										matched = true;
									}
								}

								if (Utilities.IsNotNullOrEmpty(tags))
								{
									string[] tagsArray = tags.ToLower().Split(',');
									foreach (var tagListed in tagsArray)
									{
										foreach (MediaCategory keywordTag in entry.Tags)
										{
											if (keywordTag.Attributes["scheme"].Equals("http://gdata.youtube.com/schemas/2007/keywords.cat") && keywordTag.Value.ToLower().Equals(tagListed))
											{
												matched = true;
											}
										}
									}
								}

								if (Utilities.IsNotNullOrEmpty(developerTags))
								{
									string[] tagsArray = developerTags.ToLower().Split(',');
									foreach (var tag in tagsArray)
									{
										foreach (MediaCategory developerTag in entry.Tags)
										{
											if (developerTag.Attributes["scheme"].Equals("http://gdata.youtube.com/schemas/2007/developertags.cat") && developerTag.Value.ToLower().Equals(tag))
											{
												matched = true;
											}
										}
									}
								}

								if (Utilities.IsNotNullOrEmpty(category))
								{
									// A category filter resets matched, so with a category given
									// only the category decides. For example, an entry whose title
									// matches the query but whose category differs is left out.
									matched = false;
									foreach (MediaCategory cat in entry.Tags)
									{
										// Category values are compared exactly, without
										// lowercasing.
										if (cat.Attributes["scheme"].Equals("http://gdata.youtube.com/schemas/2007/categories.cat") && cat.Value.Equals(category))
										{
											matched = true;
										}
									}
								}

								if (matched)
								{
									privateResults.Add(entry);
								}
							}
						}
						else
						{
							// just merge results together to return at the end...
							privateResults.AddRange(feed.Entries);
						}

						// With startIndex 1 and maxResults 25, pages start at 1, 11 and 21. After
						// the third page StartIndex is 31, which is greater than 25, so the loop
						// stops with up to 30 entries.
						query.StartIndex = query.StartIndex + query.NumberToRetrieve;

						if (maxResults > 0 && query.StartIndex > maxResults)
						{
							break;
						}
					} while (feed.Entries.Count() > 0);

					// An empty result is reported as null, the same value used for failure.
					return privateResults.Count > 0 ? privateResults : null;
				}
				catch (Google.GData.Client.AuthenticationException ex)
				{
					this.LastException = ex;
					RefreshAccessToken();
				}
				catch (Exception ex)
				{
					this.LastException = ex;
					break;
				}
			}

			return null;
		}

		public Google.YouTube.Video GetUploadedVideo(string videoId)
		{
			return GetVideo("default", videoId);
		}

		/// <summary>
		/// Fetches one upload entry of the given user by video id. It returns null when not
		/// authorized or on any error that retrying does not clear.
		/// </summary>
		public Google.YouTube.Video GetVideo(string userName, string videoId)
		{
			if (this.Authorized == false)
			{
				return null;
			}

			YouTubeRequestSettings settings = new YouTubeRequestSettings(this.AppName, this.DeveloperKey, this.AccessToken);
			_request = new YouTubeRequest(settings);

			Uri videoEntryUrl = new Uri(String.Format(@"http://gdata.YouTube.com/feeds/api/users/{0}/uploads/{1}", userName, videoId));

			for (int i = 0; i <= this.MaxRetries; i++)
			{
				try
				{
					return _request.Retrieve<Google.YouTube.Video>(videoEntryUrl);
				}
				catch (Google.GData.Client.AuthenticationException ex)
				{
					this.LastException = ex;
					RefreshAccessToken();
				}
				catch (Exception ex)
				{
					this.LastException = ex;
					break;
				}
			}

			return null;
		}

		public bool UpdateVideoById(string videoId, string title, string description, string category, string tags, YouTubeVideoPrivacy? privacy)
		{
			return this.UpdateVideoById(videoId, title, description, category, tags, null, privacy);
		}

		public bool UpdateVideoById(string videoId, string title, string description, string category, string tags, string developerTags, YouTubeVideoPrivacy? privacy)
		{
			// If the video cannot be fetched, null is passed on and UpdateVideo returns false.
			return UpdateVideo(this.GetUploadedVideo(videoId), title, description, category, tags, developerTags, privacy, null);
		}

		/// <summary>
		/// Sends the entry as it stands, for callers who changed its fields directly.
		/// </summary>
		public bool UpdateVideo(Google.YouTube.Video video)
		{
			return UpdateVideo(video, null, null, null, null, null, null, null);
		}

		public bool UpdateVideo(Google.YouTube.Video video, string title, string description, string category, string tags, YouTubeVideoPrivacy? privacy)
		{
			return this.UpdateVideo(video, title, description, category, tags, null, privacy);
		}

		public bool UpdateVideo(Google.YouTube.Video video, string title, string description, string category, string tags, string developerTags, YouTubeVideoPrivacy? privacy)
		{
			return UpdateVideo(video, title, description, category, tags, developerTags, privacy, null);
		}

		/// <summary>
		/// Changes only the fields given as non-empty or non-null, then sends the whole entry back.
		/// It returns false for a null video, when not authorized, or when the update fails.
		/// </summary>
		public bool UpdateVideo(Google.YouTube.Video video, string title, string description, string category, string tags, string developerTags, YouTubeVideoPrivacy? privacy, bool? allowEmbed)
		{
			if (this.Authorized == false || video == null)
			{
				return false;
			}

			YouTubeRequestSettings settings = new YouTubeRequestSettings(this.AppName, this.DeveloperKey, this.AccessToken);
			_request = new YouTubeRequest(settings);

			if (Utilities.IsNotNullOrEmpty(title))
			{
				video.Title = title;
			}

			if (Utilities.IsNotNullOrEmpty(description))
			{
				video.Description = description;
			}

			if (Utilities.IsNotNullOrEmpty(tags))
			{
				video.Keywords = tags;
			}

			if (Utilities.IsNotNullOrEmpty(category) || Utilities.IsNotNullOrEmpty(developerTags))
			{
				// The tag list is rebuilt in its original order, with the category and developer
				// tags replaced by the new values. Tags of any other scheme are kept. A scheme
				// that has no existing tag gets no new one here.
				MediaCategory[] existingTags = video.Tags.ToArray();
				video.Tags.Clear();
				foreach (MediaCategory existingTag in existingTags)
				{
					if ((existingTag.Attributes["scheme"].Equals("http://gdata.youtube.com/schemas/2007/categories.cat")) && Utilities.IsNotNullOrEmpty(category))
					{
						video.Tags.Add(new MediaCategory(category, "http://gdata.youtube.com/schemas/2007/categories.cat"));
					}
					else if ((existingTag.Attributes["scheme"].Equals("http://gdata.youtube.com/schemas/2007/developertags.cat")) && Utilities.IsNotNullOrEmpty(developerTags))
					{
						video.Tags.Add(new MediaCategory(developerTags, "http://gdata.youtube.com/schemas/2007/developertags.cat"));
					}
					else
					{
						video.Tags.Add(existingTag);
					}
				}
			}

			if (privacy.HasValue)
			{
				// Public and Unlisted clear the private flag and set the first "list" access
				// control to allowed or denied. When the entry has no such control, none is added,
				// and the listing stays as before.
				if (privacy == YouTubeVideoPrivacy.Public || privacy == YouTubeVideoPrivacy.Unlisted)
				{
					video.YouTubeEntry.Private = false;
					foreach (YtAccessControl accessControl in video.YouTubeEntry.AccessControls)
					{
						if (accessControl.Attributes["action"].Equals("list"))
						{
							if (privacy == YouTubeVideoPrivacy.Public)
							{
								accessControl.Attributes["permission"] = "allowed";
							}
							else if (privacy == YouTubeVideoPrivacy.Unlisted)
							{
								accessControl.Attributes["permission"] = "denied";
							}
							break;
						}
					}
				}
				else if (privacy == YouTubeVideoPrivacy.Private)
				{
					video.YouTubeEntry.Private = true;
				}
			}

			if (allowEmbed.HasValue)
			{
				// Only an existing "embed" access control is changed; an entry without one is left
				// without it.
				foreach (YtAccessControl accessControl in video.YouTubeEntry.AccessControls)
				{
					if (accessControl.Attributes["action"].Equals("embed"))
					{
						accessControl.Attributes["permission"] = allowEmbed.Value ? "allowed" : "denied";
						break;
					}
				}
			}

			for (int i = 0; i <= this.MaxRetries; i++)
			{
				try
				{
					// The request was built before the loop with the access token current at that
					// time.
					_request.Update(video);
					return true;
				}
				catch (Google.GData.Client.AuthenticationException ex)
				{
					this.LastException = ex;
					RefreshAccessToken();
				}
				catch (Exception ex)
				{
					this.LastException = ex;
					break;
				}
			}

			return false;
		}

		/// <summary>
		/// Deletes the given entry and reports true when the delete call returns without throwing.
		/// </summary>
		public bool DeleteVideo(Google.YouTube.Video video)
		{
			if (this.Authorized == false)
			{
				return false;
			}

			YouTubeRequestSettings settings = new YouTubeRequestSettings(this.AppName, this.DeveloperKey, this.AccessToken);
			_request = new YouTubeRequest(settings);

			for (int i = 0; i <= this.MaxRetries; i++)
			{
				try
				{
					_request.Delete(video);
					return true;
				}
				catch (Google.GData.Client.AuthenticationException ex)
				{
					this.LastException = ex;
					RefreshAccessToken();
				}
				catch (Exception ex)
				{
					this.LastException = ex;
					break;
				}
			}
			return false;
		}

		/// <summary>
		/// Looks the entry up first. When the lookup fails, null is passed on to DeleteVideo.
		/// </summary>
		public bool DeleteVideoById(string videoId)
		{
			return this.DeleteVideo(this.GetUploadedVideo(videoId));
		}

		/// <summary>
		/// Shared by the live and GData methods, which map each value to their own privacy
		/// settings.
		/// </summary>
		public enum YouTubeVideoPrivacy
		{
			Public = 0,
			Unlisted = 1,
			Private = 2
		}

		/// <summary>
		/// Replaced by every live API call with a service built from the current Initializer.
		/// </summary>
		private YoutubeService _service;
		private Dictionary<string, UploadInstance> _currentUploads;
		/// <summary>
		/// Created on the first resumable upload and reused by resume and cancel.
		/// </summary>
		private Google.GData.Client.ResumableUpload.ResumableUploader _resumableUploader;
		/// <summary>
		/// Replaced by every GData call. CancelUpload uses the latest one for non-resumable
		/// uploads.
		/// </summary>
		private YouTubeRequest _request;
		
		#endregion

	}
}
