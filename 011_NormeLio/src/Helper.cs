/*
 * Hashes passwords, turns JSON into typed objects, and wraps the remote service's HTTP endpoints.
 * Each public Api call names a relative endpoint, and a fresh WebClient resolves it against
 * BASE_URL. GET calls send their parameters in the query string; POST calls send them as form
 * values. The reply text goes through TryParseResponse, which picks a deserializer by the target
 * type's DataContract attribute and throws HttpParseException when the result is null. Network
 * failures reach the caller as WebException.
 */
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Security.Cryptography;
using System.Runtime.Serialization.Json;
using System.Web.Script.Serialization;

namespace NormeLio
{
    static class Helper
    {
        private static JavaScriptSerializer _jsonParser;
        /// <summary>
        /// Created on first use and reused by every later call whose type is not a data contract.
        /// </summary>
        private static JavaScriptSerializer JsonParser
        {
            get 
            {
                if (_jsonParser == null)
                {
                    _jsonParser = new JavaScriptSerializer();
                }

                return _jsonParser;
            }
        }

        public static T DeserializeJson<T>(string json) where T : class
        {
            var type = typeof(T);

            // Types marked [DataContract] follow their DataMember names, such as the "0" key of
            // RProviderSettings. Other types go to JavaScriptSerializer, which matches public
            // fields by name.
            if (Attribute.IsDefined(type, typeof(System.Runtime.Serialization.DataContractAttribute)))
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(type);

                // The JSON string becomes UTF-16 bytes in a stream, because the contract
                // serializer reads from a stream and not from a string.
                using (MemoryStream ms = new MemoryStream(Encoding.Unicode.GetBytes(json)))
                {
                    // The as cast gives null instead of throwing if the reader returns some other
                    // type, and TryParseResponse treats null as a parse failure.
                    return serializer.ReadObject(ms) as T;
                }
            }
            else
            {
                return JsonParser.Deserialize<T>(json);
            }
        }

        /// <summary>
        /// Returns the MD5 of the input's UTF-8 bytes in lowercase hex. Each of the 16 hash bytes
        /// becomes two digits, so the result is 32 characters; a byte of 10 becomes "0a". A null
        /// input throws from GetBytes.
        /// </summary>
        public static string GetMD5HexString(string input)
        {
            byte[] hash;

            using (MD5 md5 = MD5.Create())
            {
                hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
            }

            StringBuilder stringBuilder = new StringBuilder();
            foreach (byte b in hash)
                stringBuilder.Append(b.ToString("x2"));

            return stringBuilder.ToString();
        }
    }

    static class Api
    {
        /// <summary>
        /// The endpoint names below are relative and resolve against this base through
        /// WebClient.BaseAddress.
        /// </summary>
        public readonly static string BASE_URL = "https://api.streamhost.example/api/app/";
        public readonly static string REGISTER_URL = "https://id.streamhost.example/register/index.html";
        public readonly static string GET_SETTINGS = "get-settings";
        public readonly static string GET_CHANNEL_INFO = "channel-info";
        public readonly static string GET_LIVE_CHANNEL_INFO = "get-live-channel-info";
        public readonly static string GET_GAME_LIST = "get-game-list";
        public readonly static string UPDATE_CHANNEL = "update-channel";

        public static RProviderSettings GetProviderSettings()
        {
            return SendGetRequest<RProviderSettings>(GET_SETTINGS);
        }

        public static RChannelInfo GetChannelInfo(string username, string password)
        {
            // Sent as a form POST, with the password replaced by its MD5 hex.
            var queries = new NameValueCollection();
            queries.Add("u", username);
            queries.Add("p", Helper.GetMD5HexString(password));
            return SendPostRequest<RChannelInfo>(GET_CHANNEL_INFO, queries);
        }

        public static RChannelMetrics GetChannelMetrics(string channelName)
        {
            // This is a GET, so the channel name travels in the query string.
            Dictionary<string, string> queries = new Dictionary<string, string>();
            queries.Add("channel", channelName);
            return SendGetRequest<RChannelMetrics>(GET_LIVE_CHANNEL_INFO, queries);
        }

        public static Response UpdateChannel(string username, string password, string gameName)
        {
            string md5Password = string.Empty;

            // If hashing throws, as it does for a null password, the request still goes out with
            // an empty p value.
            try { md5Password = Helper.GetMD5HexString(password); }
            catch { }

            var queries = new NameValueCollection();
            queries.Add("u", username);
            queries.Add("p", md5Password);
            queries.Add("game", gameName);
            return SendPostRequest<Response>(UPDATE_CHANNEL, queries);
        }

        public static RGameList GetGameList()
        {
            return SendGetRequest<RGameList>(GET_GAME_LIST);
        }

        #region Core Methods
        private static T SendGetRequest<T>(string request) where T : Response
        {
            return SendGetRequest<T>(request, null);
        }

        private static T SendGetRequest<T>(string request, Dictionary<string, string> queries) where T : Response
        {
            string jsonResponse;

            using (WebClient client = GetPresetWebClient())
            {
                // A null collection means no query string is added.
                if (queries != null)
                {
                    foreach (var query in queries)
                    {
                        client.QueryString.Add(query.Key, query.Value);
                    }
                }

                // The request path is relative to BaseAddress. A failed request or an error status
                // throws WebException.
                jsonResponse = client.DownloadString(request);
            }

            return TryParseResponse<T>(jsonResponse);
        }

        private static T SendPostRequest<T>(string request, NameValueCollection queries) where T : Response
        {
            string jsonResponse;

            using (WebClient client = GetPresetWebClient())
            {
                // UploadValues sends the collection as form-encoded POST data, and the reply bytes
                // are decoded as UTF-8.
                jsonResponse = Encoding.UTF8.GetString(client.UploadValues(request, queries));
            }

            return TryParseResponse<T>(jsonResponse);
        }

        private static T TryParseResponse<T>(string json) where T : Response
        {
            T response = Helper.DeserializeJson<T>(json);
            // Only a null result becomes HttpParseException, which carries the raw reply.
            // Exceptions the serializers throw on malformed JSON pass through unchanged.
            if (response == null) throw new System.Web.HttpParseException(json);
            return response;
        }
        #endregion

        /// <summary>
        /// Returns a new client on each call. The caller owns it and disposes it with using.
        /// </summary>
        public static WebClient GetPresetWebClient()
        {
            WebClient client = new WebClient();
            client.BaseAddress = BASE_URL;
            return client;
        }
    }
}
