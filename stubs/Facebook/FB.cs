// Stand-in for the Facebook SDK for Unity (Facebook.Unity): FB (Init, ActivateApp, publish log-in, log-out, AppRequest,
// ShareLink, FeedShare, API, GetAppLink, FB.Mobile), AccessToken, HttpMethod, the result interfaces and delegates.
// Nothing reaches Facebook. Init succeeds; log-in succeeds with a local user unless a test has set TestAnswerCancelled;
// shares are recorded in FB.Shares and answer as posted; app requests are recorded in FB.AppRequests and answer
// as cancelled; Graph API calls and app links answer with the error "offline". Callbacks run inside the call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST
    }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    public interface IAppRequestResult : IResult
    {
        IEnumerable<string> To { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IAppLinkResult : IResult
    {
    }

    public interface IAppInviteResult : IResult
    {
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public AccessToken(string tokenString, string userId, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            Permissions = permissions.ToList();
        }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
    }

    public class FacebookShare
    {
        public string Kind;
        public string Link;
        public string Title;
        public string Description;
        public string Picture;
        public string PostId;
    }

    public static class FB
    {
        // Only a test's own call may set this to true: log-in then answers "cancelled".
        public static bool TestAnswerCancelled = false;

        public static readonly List<FacebookShare> Shares = new List<FacebookShare>();
        public static readonly List<string> AppRequests = new List<string>();
        public static int ActivateAppCount { get; private set; }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        // For tests and the host: back to "not initialised, logged out", records cleared, switch off.
        public static void Reset()
        {
            TestAnswerCancelled = false;
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
            Shares.Clear();
            AppRequests.Clear();
            ActivateAppCount = 0;
        }

        /// <summary>
        /// The real Init needs an app id from the SDK settings and reports Facebook UI showing and
        /// hiding through onHideUnity. Here no app id is needed, and onHideUnity and authResponse
        /// go unused.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
                onInitComplete();
        }

        public static void ActivateApp()
        {
            ActivateAppCount++;
        }

        /// <summary>
        /// No dialog appears: the token gets the permissions asked for (none when null) and the
        /// fixed user id.
        /// </summary>
        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>
        /// Only message is used. The recipients, filters, limits, data and title that the real SDK
        /// passes to its dialog are ignored.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            AppRequests.Add(message);
            if (callback != null)
                callback(new Result(null, "{\"cancelled\":true}", true));
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "",
            Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            Share("link", contentURL, contentTitle, contentDescription, photoURL, callback);
        }

        /// <summary>
        /// toId, linkCaption and mediaSource are dropped, and linkName becomes the recorded share's
        /// Title.
        /// </summary>
        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "",
            string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            Share("feed", link, linkName, linkDescription, picture, callback);
        }

        /// <summary>
        /// query, method and formData go unused, and nothing is sent.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, WWWForm formData = null)
        {
            if (callback != null)
                callback(Result.Offline());
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            if (callback != null)
                callback(Result.Offline());
        }

        private static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Result result;
            if (!TestAnswerCancelled)
            {
                AccessToken.CurrentAccessToken = new AccessToken("local-token", "local-user", permissions ?? new string[0]);
                result = new Result(null, "{\"user_id\":\"local-user\"}", false);
            }
            else
            {
                result = new Result(null, "{\"cancelled\":true}", true);
            }
            if (callback != null)
                callback(result);
        }

        private static void Share(string kind, Uri link, string title, string description, Uri picture, FacebookDelegate<IShareResult> callback)
        {
            // PostId counts shares since the last Reset: after two shares, the next one is
            // local-post-3.
            var share = new FacebookShare
            {
                Kind = kind,
                Link = link != null ? link.ToString() : null,
                Title = title,
                Description = description,
                Picture = picture != null ? picture.ToString() : null,
                PostId = "local-post-" + (Shares.Count + 1)
            };
            Shares.Add(share);
            if (callback != null)
                callback(new Result(null, "{\"postId\":\"" + share.PostId + "\"}", false, share.PostId));
        }

        public static class Mobile
        {
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback = null)
            {
                if (callback != null)
                    callback(Result.Offline());
            }
        }

        private class Result : ILoginResult, IShareResult, IAppRequestResult, IGraphResult, IAppLinkResult, IAppInviteResult
        {
            public Result(string error, string rawResult, bool cancelled, string postId = null)
            {
                Error = error;
                RawResult = rawResult;
                Cancelled = cancelled;
                PostId = postId;
            }

            public static Result Offline()
            {
                return new Result("offline", string.Empty, false);
            }

            public string Error { get; private set; }
            public string RawResult { get; private set; }
            public bool Cancelled { get; private set; }
            public string PostId { get; private set; }
            /// <summary>
            /// To is always empty here, while the real result lists the chosen recipients.
            /// </summary>
            public IEnumerable<string> To { get { return new string[0]; } }
        }
    }
}
