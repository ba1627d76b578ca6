/*
 * Wraps the Facebook Unity SDK in one long-lived controller that initializes the SDK and logs the
 * player in with publish permission. It also runs invite, share, feed, screenshot-upload and
 * like-check requests. Most public actions first pass an internet check, then go through
 * IsInitialized or IsLogined, which subscribe the action to OnInitialized or OnLoggedIn so it runs
 * again once init or login finishes. The _isExecuting flag blocks a new request while one waits
 * for its SDK callback, and each callback clears it. Callbacks raise static events, and the
 * controller's own handlers turn login, share, invite and a one-time like into OnRewardSuccess
 * with a FacebookRewardType.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CytaVan.UI;
using CytaVan.Utils;
using BloomixQuest.UI;
using BloomixQuest.UI.Popup;
using Facebook.Unity;
using PribeZa.Debuger;
using UnityEngine;
using Console = PribeZa.Debuger.Console;

namespace CytaVan.Core.Facebook
{
	/// <summary>
	/// OnCreate destroys any copy that is not the registered Instance before that copy can touch
	/// the SDK.
	/// </summary>
	public class FacebookController : DonDestroyMonoSingleton<FacebookController>
	{
		/// <summary>
		/// GetRewardCost returns these amounts per reward type; CMDBrag also passes
		/// ACTION_COST_SHARE as a score, so the console brag reports 300 points.
		/// </summary>
		public const int ACTION_COST_LOGIN = 500;
		public const int ACTION_COST_SHARE = 300;
		public const int ACTION_COST_LIKE = 200;
		public const int ACTION_COST_INVITE = 500;

		private const string SHARE_PIC_URL = "https://images.example/share.png";
		private const string APP_LINK = "https://link.example/app";

		/// <summary>
		/// True from the moment an SDK request is sent until its callback runs; most public actions
		/// return at once while it is set.
		/// </summary>
		private bool _isExecuting;
		/// <summary>
		/// Holds the last internet-error popup and is reassigned each time a connectivity check
		/// fails.
		/// </summary>
		private PopupConfirmView _popupConfirm;

		/// <summary>
		/// Static events shared by all subscribers. Besides the handlers added in OnEnable,
		/// IsInitialized and IsLogined temporarily add deferred actions to OnInitialized and
		/// OnLoggedIn.
		/// </summary>
		public static event Action OnInitialized;
		public static event Action OnLoggedIn;
		public static event Action OnInviteSuccess;
		public static event Action OnShared;
		public static event Action OnUploadScreenshot;
		public static event Action OnAppLiked;

		/// <summary>
		/// Raised with the reward type when the controller's handlers accept a login, share, invite
		/// or first like.
		/// </summary>
		public static event Action<FacebookRewardType> OnRewardSuccess;

		public bool IsExecuting { get { return _isExecuting; } }
		/// <summary>
		/// Set true by OnAppLikedHandler whenever a likes fetch matches; nothing here sets it back
		/// to false.
		/// </summary>
		public bool IsAppLiked { get; private set; }
		/// <summary>
		/// Localization key for the screenshot caption; TakeScreenshot puts win_title back if it
		/// has been emptied.
		/// </summary>
		public string postTitle = "win_title";

		protected override void OnCreate()
		{
			base.OnCreate ();
			// A second copy destroys itself and returns, so it never calls Init or ActivateApp.
			if (Instance != this)
			{
				Destroy (gameObject);
				return;
			}

			// Either starts SDK init, after which InitCallback follows, or, when the SDK is
			// already initialized, only logs an app activation.
			if ( !FB.IsInitialized )
			{
				FB.Init (InitCallback, OnHideUnity);
			}
			else
			{
				FB.ActivateApp();
			}
		}

		/// <summary>
		/// Subscribes the handlers that turn SDK results into rewards and registers three debug
		/// console commands; OnDisable undoes exactly these, so the two lists must stay in step.
		/// </summary>
		private void OnEnable() {
			OnInitialized += OnInitializedHandler;
			OnAppLiked += OnAppLikedHandler;
			OnInviteSuccess += OnInviteSuccessHandler;
			OnLoggedIn += OnLoginHandler;
			OnShared += OnSharedHandler;
			OnUploadScreenshot += OnUploadScreenshotHandler;

			Console.RegisterCommand("recommendGame", CMDRecommendGame, "recommend game over facebook friends");
			Console.RegisterCommand("sendFbGift", CMDSendFBGift, "Send Gift");
			Console.RegisterCommand("SendBrag", CMDBrag, "Seng Game");
		}

		private void OnDisable() {
			OnInitialized -= OnInitializedHandler;
			OnAppLiked -= OnAppLikedHandler;
			OnInviteSuccess -= OnInviteSuccessHandler;
			OnLoggedIn -= OnLoginHandler;
			OnShared -= OnSharedHandler;
			OnUploadScreenshot -= OnUploadScreenshotHandler;

			Console.UnRegisterCommand("recommendGame");
			Console.UnRegisterCommand("sendFbGift");
			Console.UnRegisterCommand("SendBrag");
		}

		/// <summary>
		/// Any type without a case, such as an undefined enum value, yields 0.
		/// </summary>
		public static int GetRewardCost(FacebookRewardType rewardType)
		{
			switch(rewardType)
			{
			case FacebookRewardType.Login:
				return ACTION_COST_LOGIN;
			case FacebookRewardType.Like:
				return ACTION_COST_LIKE;
			case FacebookRewardType.Share:
				return ACTION_COST_SHARE;
			case FacebookRewardType.Invite:
				return ACTION_COST_INVITE;
			default:
				return 0;
			}
		}

		/// <summary>
		/// When the SDK is not ready, IsInitialized queues Login on OnInitialized and it runs again
		/// after InitCallback. When already logged in, nothing happens.
		/// </summary>
		public void Login() {
			if (IsExecuting) {
                return;
            }

            CheckInternetService.Instance.CheckInternet(() =>
            {
				if (!IsInitialized(Login))
                {
                    return;
                }

				if (!FB.IsLoggedIn)
				{
					// Set before the dialog opens; AuthCallback clears it whether login succeeded
					// or was cancelled.
					SetExecuteState(true);

					// publish_actions is what UploadScreenshot and the gift, brag and recommend
					// commands later look for on the access token.
					var perms = new List<string>{ "publish_actions" };
					FB.LogInWithPublishPermissions(perms, AuthCallback);
				}
                
            }, errorMsg =>
            {
                // A failed connectivity check shows the registered confirm popup with the
                // internet-error key and an empty close action.
                _popupConfirm = PopupManager.Instance.GetRegisteredPopup<PopupConfirmView>();
                _popupConfirm.Show("alert_internet_error", () =>
                {

                });
            });
		}
 
		/// <summary>
		/// Does nothing when the SDK is not initialized or nobody is logged in.
		/// </summary>
		public void Logout() {
			if (!FB.IsInitialized)
			{
				return;
			}

			if (FB.IsLoggedIn)
			{
				FB.LogOut();
			}
		}

		/// <summary>
		/// Initialization is checked first, so a query made before init returns false without
		/// asking the SDK for login state.
		/// </summary>
		public bool IsLoggedIn() {
			if (!FB.IsInitialized)
			{
				return false;
			}

			if (!FB.IsLoggedIn)
			{
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// Returns an empty string, not null, when there is no current access token.
		/// </summary>
		public string GetUserID()
		{
			if (AccessToken.CurrentAccessToken != null) {
				return AccessToken.CurrentAccessToken.UserId;
			}
			return string.Empty;
		}

        /// <summary>
        /// Needs initialization but not login. AppRequestCallback pays the invite reward only when
        /// at least one recipient was picked.
        /// </summary>
        public void Invite() {
			Debug.Log("FacebookController::Invite " + IsExecuting);
			if (IsExecuting) {
				return;
			}
            
            CheckInternetService.Instance.CheckInternet(() =>
            {
                if (!IsInitialized(Invite))
                {
                    return;
                }

                SetExecuteState(true);
                // The six nulls leave recipients, filters, exclusions, max count, data and title
                // unset.
                FB.AppRequest(
                    "Come play this game!",
                    null, null, null, null, null, null,
                    AppRequestCallback
                );
            }, errorMsg =>
            {
                _popupConfirm = PopupManager.Instance.GetRegisteredPopup<PopupConfirmView>();
                _popupConfirm.Show("alert_internet_error", () => {});
            });
		}

		/// <summary>
		/// Needs login: if logged out, IsLogined starts Login and queues ShareLink on OnLoggedIn,
		/// so it runs after AuthCallback succeeds. ShareCallback then rewards only when a post id
		/// comes back.
		/// </summary>
		public void ShareLink() {
			Debug.Log("FacebookController::ShareLink " + IsExecuting);
			if (IsExecuting) {
				return;
			}
            
            CheckInternetService.Instance.CheckInternet(() =>
            {
				if (!IsLogined(ShareLink))
                {
                    return;
                }

				SetExecuteState(true);
				FB.ShareLink(new System.Uri("https://community.example/page/?fref=ts"),
				             "Mivezo. Dark waters",
				             "Play the game!", 
				             new System.Uri(SHARE_PIC_URL),
				             ShareCallback);
                
            }, errorMsg =>
            {
                _popupConfirm = PopupManager.Instance.GetRegisteredPopup<PopupConfirmView>();
                _popupConfirm.Show("alert_internet_error", () =>
                {
                    
                });
            });
		}

		/// <summary>
		/// Proceeds only when the token carries publish_actions. Otherwise it just logs, and
		/// _isExecuting stays clear, so no request is pending.
		/// </summary>
		public void UploadScreenshot() {
			Debug.Log("FacebookController::UploadScreenshot " + IsExecuting);
			if (IsExecuting) {
				return;
			}
            
            CheckInternetService.Instance.CheckInternet(() =>
            {
				if (!IsLogined(UploadScreenshot))
                {
                    return;
                }

				if (AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions")) {
					Debug.LogWarning("FacebookController::UploadScreenshot have \"publish_actions\" permission");
					SetExecuteState(true);
					// Runs as a coroutine because the pixels must be read after the frame finishes
					// rendering.
					StartCoroutine(TakeScreenshot());
				}
				else {
					Debug.LogWarning("FacebookController::UploadScreenshot have \"publish_actions\" permission");
				}
                
            }, errorMsg =>
            {
                _popupConfirm = PopupManager.Instance.GetRegisteredPopup<PopupConfirmView>();
                _popupConfirm.Show("alert_internet_error", () =>
                {
                    
                });
            });
		}

		/// <summary>
		/// Unlike the other share actions, it skips the internet check and does not set
		/// _isExecuting, though FeedCallback clears it.
		/// </summary>
		public void FeedShare() {
			if (IsExecuting) {
				return;
			}
			if (!IsLogined(FeedShare)) {
				return;
			}

			FB.FeedShare(
				string.Empty,
				new System.Uri("https://video.example/watch?v=trailer?autoplay=1"),
                "Bloomix Quest",
				string.Empty,
                Localization.Instance.GetValueByKey("facebook_text_1"),
				null,
				"https://video.example/watch?v=trailer",
				FeedCallback
			);
		}

		/// <summary>
		/// Only opens the page in a browser. A like is noticed later, when the app resumes and
		/// OnApplicationPause triggers FetchUserLikes.
		/// </summary>
		public void LikeApp() {
            CheckInternetService.Instance.CheckInternet(() =>
            {
				if (!IsLogined(LikeApp))
                {
                    return;
                }
                Application.OpenURL("https://community.example/page/");
            }, errorMsg =>
            {
                _popupConfirm = PopupManager.Instance.GetRegisteredPopup<PopupConfirmView>();
                _popupConfirm.Show("alert_internet_error", () =>
                {
                    
                });
            });
		}

		/// <summary>
		/// Returns an empty string when there is no token or its token string is null or empty.
		/// </summary>
		public string GetAccessToken()
        {
            string result = string.Empty;
			if (AccessToken.CurrentAccessToken != null && !string.IsNullOrEmpty (AccessToken.CurrentAccessToken.TokenString))
            {
				result = AccessToken.CurrentAccessToken.TokenString;
            }
            return result;
        }

		private void SetExecuteState(bool isActive)
		{
			_isExecuting = isActive;
		}

		/// <summary>
		/// On resume (pauseStatus false), refreshes deep links and likes; nothing happens before
		/// the SDK is initialized.
		/// </summary>
		private void OnApplicationPause(bool pauseStatus)
		{
			if ( !FB.IsInitialized )
				return;

			if (!pauseStatus) {
				FetchDeepLinks();
				FetchUserLikes();
			}
		}

		/// <summary>
		/// Likes can be read only when logged in; LikeAppCallback scans the raw response.
		/// </summary>
		private void FetchUserLikes()
		{
			if (!FB.IsLoggedIn)
				return;

			FB.API("me/likes", HttpMethod.GET, LikeAppCallback);
		}

		/// <summary>
		/// Fetches deferred and regular app link data; both callbacks only check for errors and
		/// log.
		/// </summary>
		private void FetchDeepLinks()
		{
			FB.Mobile.FetchDeferredAppLinkData(DefferedAppLinkCallback);
			FB.GetAppLink(AppLinkCallback);
		}

		private void FetchFacebookActionsData()
		{
		}

		/// <summary>
		/// Waits for end of frame so ReadPixels copies the finished image. It encodes the full
		/// screen as PNG and posts it, with a localized caption plus APP_LINK, to me/photos.
		/// ScreenshotUploadCallback then clears _isExecuting.
		/// </summary>
		private IEnumerator TakeScreenshot()
		{
			Debug.Log("FacebookController::TakeScreenshot");
			yield return new WaitForEndOfFrame();

			var width = Screen.width;
			var height = Screen.height;
			var t = new Texture2D( width, height, TextureFormat.RGB24, false );
			t.ReadPixels( new Rect( 0, 0, width, height ), 0, 0 );
			t.Apply();
			byte[] screenshot = t.EncodeToPNG();

			var wwwForm = new WWWForm();
			wwwForm.AddBinaryData("image", screenshot, "Screenshot.png");

			if (string.IsNullOrEmpty(postTitle))
			{
				postTitle = "win_title";
			}

			string localizedTitle = Localization.Instance.GetValueByKey(postTitle, postTitle);

			wwwForm.AddField ("caption", 
            localizedTitle + 
			                  "\n" + APP_LINK + 
			                  "\nFacebook Group: https://link.example/app");

			FB.API("me/photos", HttpMethod.POST, ScreenshotUploadCallback, wwwForm);
		}

		/// <summary>
		/// A null result or any non-empty Error counts as failure and is logged. Cancellation is
		/// not treated as an error here, so callers check Cancelled separately.
		/// </summary>
		private bool IsCorrectResult(IResult result)
		{
			if (result == null || !string.IsNullOrEmpty(result.Error)) {
				string error = (result == null) ? "null" : result.Error;
				Debug.Log("something goes wrong with result:" + error);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Removes and then re-adds the callback only if needed, so repeated calls leave at most
		/// one subscription, and a rerun after init drops it. Returns false and starts Init when
		/// the SDK is not ready.
		/// </summary>
		private bool IsInitialized(System.Action callback)
		{
			OnInitialized -= callback;
			if (!FB.IsInitialized)
			{
                OnInitialized += callback;
				FB.Init (InitCallback, OnHideUnity);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Same pattern for login: while logged out, the action waits on OnLoggedIn and Login is
		/// started. If Login is already executing it returns early, but the action stays queued.
		/// </summary>
		private bool IsLogined(System.Action callback)
		{
			OnLoggedIn -= callback;
			if (!FB.IsLoggedIn)
			{
				OnLoggedIn += callback;
                Login();
				return false;
			}
			return true;			
		}

		/// <summary>
		/// Stores a boolean as 1 or 0; any stored int other than 1 reads as false.
		/// </summary>
		private bool GetBoolPrefs(string key, bool defaultValue = true)
		{
			int val = defaultValue ? 1 : 0;
			return PlayerPrefs.GetInt(key, val) == 1;
		}

		private void SetBoolPrefs(string key, bool value)
		{
			PlayerPrefs.SetInt(key, value ? 1 : 0);
		}

		// CALLBACKS
		private void AuthCallback(ILoginResult result) {
			// Cleared first so that a cancelled or failed login does not block later actions.
			SetExecuteState(false);
			Debug.Log("FacebookController::Login raw: \n" + result.RawResult);

			if (FB.IsLoggedIn) {
				var aToken = AccessToken.CurrentAccessToken;
				var permissions = new List<string>(aToken.Permissions);
				string strPerm = string.Empty;
				for (int i = 0; i < permissions.Count; i++)
				{
					strPerm += permissions[i] + " ";
				}
				Debug.Log("User id:" + aToken.UserId + " Permissions: " + strPerm);
                // Stores the user id for other services, then checks likes so a like reward can
                // follow the login.
                GameServiceContext.FaceBookPlayerID = AccessToken.CurrentAccessToken.UserId;
				FetchUserLikes();

				// Raising OnLoggedIn both pays the Login reward, through OnLoginHandler, on each
				// successful login and reruns any action queued by IsLogined.
				RaiseOnLoggedInEvent();
			} else {
				Debug.Log("User cancelled login");
			}
		}

		/// <summary>
		/// Raising OnInitialized runs OnInitializedHandler's fetches and any action queued by
		/// IsInitialized.
		/// </summary>
		private void InitCallback()
		{
			SetExecuteState(false);
			if (FB.IsInitialized) {
				FB.ActivateApp();
				RaiseOnInitialized();
			} else {
				Debug.LogWarning("Failed to Initialize the Facebook SDK");
			}
		}

		/// <summary>
		/// Freezes game time while an SDK view hides the game and restores normal speed when the
		/// game is shown again.
		/// </summary>
		private void OnHideUnity(bool isGameShown)
		{
			if (!isGameShown)
			{
				//Pause the game - we want to stop the game running when it is in the background.
				Time.timeScale = 0;
			}
			else
			{
				//Resume the game - we're getting focus again
				Time.timeScale = 1;
			}
		}

		private void AppInviteCallback(IAppInviteResult result)
		{
			SetExecuteState(false);
			Debug.Log("FACEBOOK::INVITE RAW:" + result.RawResult);
			if (!IsCorrectResult(result))
			{
				return;
			}
			if (result.Cancelled)
			{
				Debug.Log("User canceled invite");
				return;
			}
			RaiseOnInviteSuccess();
		}

		/// <summary>
		/// Rewards only when the result lists recipients; for example, closing the picker with none
		/// chosen gives count 0 and no OnInviteSuccess.
		/// </summary>
		private void AppRequestCallback(IAppRequestResult result)
		{
			SetExecuteState(false);
			Debug.Log("FACEBOOK::APP REQUEST:" + result.RawResult);
			if (!IsCorrectResult(result))
			{
				return;
			}
			if (result.Cancelled)
			{
				Debug.Log("User canceled request/invite");
				return;
			}

			//Reward only if there are any invited friends
			int count = result.To.Count();
			if (count > 0) {
				RaiseOnInviteSuccess();
			}
		}

		private void ShareCallback(IShareResult result) {
			SetExecuteState(false);
			Debug.Log("FACEBOOK::SHARE RAW:" + result.RawResult);
			Debug.Log("FACEBOOK::SHARE POSTID:" + result.PostId);

			if (!IsCorrectResult(result))
			{
				return;
			}

			if (result.Cancelled)
			{
				Debug.Log("Sharing canceled");
				return;
			}

			// Counts as shared when PostId is set or the raw response text contains postId.
			if (!string.IsNullOrEmpty(result.PostId) || result.RawResult.Contains("postId")) 
			{
				RaiseOnShared();
			}
		}

		private void FeedCallback(IShareResult result)
		{
			SetExecuteState(false);

			if (!IsCorrectResult(result))
			{
				return;
			}

			if (result.Cancelled)
			{
				Debug.Log("Feedshare canceled");
				return;
			}

			// Any result without error or cancellation counts as a share; no post id check is made
			// here, unlike ShareCallback.
			RaiseOnShared();
		}

		private void ScreenshotUploadCallback(IGraphResult result) {
			SetExecuteState(false);
			Debug.Log("FacebookController::ScreenshotUploadCallback result: " + result.RawResult);

			if (!IsCorrectResult(result))
			{
				return;
			}

			if (result.Cancelled)
			{
				Debug.Log("User canceled upload screenshot");
				return;
			}

			// OnUploadScreenshotHandler has no body, so no reward follows an upload.
			RaiseOnUploadScreenshot();
		}

		private void AppLinkCallback(IAppLinkResult result)
		{
			SetExecuteState(false);

			if (!IsCorrectResult(result))
			{
				return;
			}

			Debug.Log("App link raw:" + result.RawResult);
		}

		private void DefferedAppLinkCallback(IAppLinkResult result)
		{
			SetExecuteState(false);

			if (!IsCorrectResult(result))
			{
				return;
			}

			Debug.Log("Deffered app link raw:" + result.RawResult);
		}

		private void LikeAppCallback(IGraphResult result)
		{
			SetExecuteState(false);
			Debug.Log("FACEBOOK::LIKE app raw:" + result.RawResult);

			if (!IsCorrectResult(result))
			{
				return;
			}

			// A match in the raw likes text raises OnAppLiked on every such fetch;
			// OnAppLikedHandler limits the reward.
			if (result.RawResult.Contains("Mivezo: Dark Waters"))
			{
				Debug.Log("app is liked");
				RaiseOnAppLiked();
			}
		}

		//Range actions
		private void RaiseOnInitialized()
		{
			// Each Raise method skips the call when nothing is subscribed.
			if (OnInitialized != null)
				OnInitialized ();
		}

		private void RaiseOnLoggedInEvent() 
		{
			if (OnLoggedIn != null)
				OnLoggedIn ();
		}

		private void RaiseOnInviteSuccess()
		{
			if (OnInviteSuccess != null)
				OnInviteSuccess ();
		}

		private void RaiseOnShared()
		{
			if (OnShared != null)
				OnShared ();
		}

		private void RaiseOnUploadScreenshot()
		{
			if (OnUploadScreenshot != null)
				OnUploadScreenshot();
		}

		private void RaiseOnAppLiked() {
			if (OnAppLiked != null)
				OnAppLiked();
		}

		private void RaiseOnRewardSuccess(FacebookRewardType rewardType)
		{
			if (OnRewardSuccess != null)
				OnRewardSuccess(rewardType);
		}
		//End range actions

		private void OnInitializedHandler()
		{
			// After init, fetches deep links and, if a session is already logged in, likes.
			FetchDeepLinks();
			FetchUserLikes();
			FetchFacebookActionsData();
		}

		private void OnAppLikedHandler()
		{
			// IsAppLiked is set on every successful fetch, but the Like reward is raised only once.
			IsAppLiked = true;

			// The fb_like_rewarded pref, which defaults to false, makes the Like reward a one-time
			// event that lasts across restarts.
			if (GetBoolPrefs("fb_like_rewarded", false))
				return;
			SetBoolPrefs("fb_like_rewarded", true);
			RaiseOnRewardSuccess(FacebookRewardType.Like);
		}

		private void OnInviteSuccessHandler()
		{
			RaiseOnRewardSuccess(FacebookRewardType.Invite);
		}

		private void OnLoginHandler()
		{
			RaiseOnRewardSuccess(FacebookRewardType.Login);
		}

		private void OnSharedHandler()
		{
			RaiseOnRewardSuccess(FacebookRewardType.Share);
			
		}

		private void OnUploadScreenshotHandler()
		{
		}

		/// <summary>
		/// Console-only action that needs login and publish_actions. It sends an app request and
		/// only logs the result, with no reward.
		/// </summary>
		private void RecommendGame()
		{
			if (IsExecuting) {
				return;
			}
            
            CheckInternetService.Instance.CheckInternet(() =>
            {
				if (!IsLogined(RecommendGame))
                {
                    return;
                }

				if (AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions")) {
					Debug.LogWarning("FacebookController::RecommendGame have \"publish_actions\" permission");
					SetExecuteState(true);
					FB.AppRequest(
						"Come play this great game!",
						null, null, null, null, null, null,
						(IAppRequestResult result) => {
							Debug.Log(result.RawResult);
							SetExecuteState(false);
						}
					);
				}
                
            });
		}

		private void SendFBGift()
		{
			if (IsExecuting) {
				return;
			}
            
            CheckInternetService.Instance.CheckInternet(() =>
            {
				if (!IsLogined(SendFBGift))
                {
                    return;
                }

				if (AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions")) {
					Debug.LogWarning("FacebookController::SendFBGift have \"publish_actions\" permission");
					SetExecuteState(true);
					// Limits the recipient picker to the app_users filter.
					FB.AppRequest(
						"Here is a free gift!",
						null,
						new List<object>() { "app_users" },
						null, null, null, null,
						(IAppRequestResult result) => {
							Debug.Log(result.RawResult);
							SetExecuteState(false);
						}
					);
				}
                
            });
			
		}

		/// <summary>
		/// Puts the score in the message and as JSON data; for example, CMDBrag's 300 gives
		/// {"challenge_score":300}.
		/// </summary>
		private void SendBrag(int score)
		{
			if (IsExecuting) {
				return;
			}
            
            CheckInternetService.Instance.CheckInternet(() =>
            {
				if (!IsLogined(SendFBGift))
                {
                    return;
                }

				if (AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions")) {
					Debug.LogWarning("FacebookController::SendBrag have \"publish_actions\" permission");
					SetExecuteState(true);
					FB.AppRequest(
						"I Just got " + score.ToString() + " points! Can you beat it?", //message  
						null,//to  
						null,//filters  
						null,//excludeids  
						null,//max recipents  
						"{\"challenge_score\":" + score.ToString() + "}",//data  
						"Mivezo: Dark Waters",//title  
						(IAppRequestResult result) =>  
						{  
							Debug.Log(result.RawResult);
							SetExecuteState(false);
						}
					);
				}
                
            });
		}

		/// <summary>
		/// Console handlers ignore their arguments and return a confirmation string that the
		/// console shows.
		/// </summary>
		private object CMDRecommendGame(string[] args)
		{
			RecommendGame();
			return ("Call RecommendGame");
		}

		private object CMDSendFBGift(string[] args)
		{
			SendFBGift();
			return ("Call SendFBGift");
		}

		private object CMDBrag(string[] args)
		{
			SendBrag(ACTION_COST_SHARE);
			return ("Call SendBrag");
		}
	}
}
