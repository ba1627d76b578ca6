/*
 * Tracks internet availability by polling: a coroutine started in Start runs every frame and, when
 * the check interval has passed or a check is forced, launches one request to a test URL unless
 * one is already in flight. The result is stored in _isInternetAvailable and announced through the
 * two public callbacks. CheckInternet only reports that stored value and sets the force flag and
 * timeout for the next poll. _pingInWork is the shared flag that keeps requests from overlapping.
 */
using System;
using System.Collections;
using CytaVan.Core;
using UnityEngine;
using PribeZa.Debuger;

namespace CytaVan.Utils
{

	public class CheckInternetService : DonDestroyMonoSingleton<CheckInternetService>
	{
        #region Fields

        [SerializeField]
        bool _isInternetAvailable = false;
        /// <summary>
        /// Toggled by the showInternetStatus console command; when true, each check result is
        /// logged.
        /// </summary>
        bool showconnectionStatus;
        bool _pingInWork = false;
        bool _forceCheck;
        /// <summary>
        /// Index into networksUrl of the URL the next check requests; it advances after each failed
        /// check.
        /// </summary>
        int urlIndex = 0;

        [SerializeField]
        float _checkInterval = 2f;
        /// <summary>
        /// Per-request time limit in seconds, which CheckInternet sets to 5, or to 2 for forced
        /// checks.
        /// </summary>
        float timeout = 5f;
        string[] networksUrl = new string[]{ "http://ya.ru", "http://www.bing.com/", "http://yahoo.com", "http://google.com" };

        #endregion

        #region Callbacks

        public Action onInternetConnectionAppear;
        public Action onInternetConnectionLost;

        #endregion

        #region Properties

        public bool IsInternetAvailable
        {
            get { return _isInternetAvailable; }
        }

        #endregion

        #region LifeCycle

        protected override void OnCreate()
        {
            base.OnCreate();

            // Registered here and unregistered in OnReleaseResource, so the command exists only
            // while this service lives.
            PribeZa.Debuger.Console.RegisterCommand("showInternetStatus", CMDShowInternetStatus, "Show Internet Status");
        }

        void Start()
        {
             urlIndex = UnityEngine.Random.Range(0, networksUrl.Length - 1);
             CytaVanSdkBinding.Instance.AMStartNetworkStateNotification();
            StartCoroutine(_Update());
            // The coroutine's first pass runs at once, before this flag is set and with almost no
            // elapsed time, so it yields; on the next frame the flag triggers the first check
            // without waiting _checkInterval.
            _forceCheck = true;
        }

        protected override void OnReleaseResource()
        {
            base.OnReleaseResource();

            PribeZa.Debuger.Console.UnRegisterCommand("showInternetStatus");
        }

        #endregion

        #region Methods

        /// <summary>
        /// Answers synchronously from the last poll result, so a call made before any check
        /// completes sees false; the flags set here only shape the next poll.
        /// </summary>
        public void CheckInternet(Action OnSuccess, Action<string> OnFail = null, bool isForceCheck = false)
        {
            _forceCheck = isForceCheck;

            // When the OS reports no network, the cached value is cleared at once so this call
            // fails, and the next poll is forced.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _isInternetAvailable = false;
                _forceCheck = true;
            }

            timeout = 5f;
            if (_forceCheck)
            {
                timeout = 2f;
            }

            if (_isInternetAvailable)
            {
                if(OnSuccess != null)
                    OnSuccess();
            }
            else
            {
                if(OnFail != null)
                    OnFail("No Internet Connection");
            }
        }

        IEnumerator _Update()
        {
            float startTime = Time.realtimeSinceStartup;
            float deltaTime = 0f;


            while (true)
            {
                deltaTime = Time.realtimeSinceStartup - startTime;
                if (deltaTime > _checkInterval || _forceCheck == true)
                {
                    // While a request is pending, neither startTime nor _forceCheck is reset, so a
                    // forced check stays queued until that request finishes.
                    if (_pingInWork == false)
                    {
                        startTime = Time.realtimeSinceStartup;
                        _forceCheck = false;
                        StartCoroutine(CheckAndroidConnection());
                    }
                }
                yield return null;
            }
        }

        /// <summary>
        /// Checks the android connection.
        /// </summary>
        /// <returns>The android connection.</returns>
        IEnumerator CheckAndroidConnection(){
            float startTime = Time.realtimeSinceStartup;
            _pingInWork = true;
            urlIndex = Mathf.Clamp(urlIndex, 0, networksUrl.Length-1);
            string testUrl = networksUrl[urlIndex];
            WWW www = new WWW (testUrl);
            while(true){
                // Success needs the request to be done with no error; the appear callback fires on
                // every successful check, not only when the state changes.
                if(www.isDone && www.error == null){
                    _isInternetAvailable = true;
                    _pingInWork = false;
                    OnInternetConnectionAppear();
                    break;
                }
                // A timeout or an error counts as lost and moves to the next URL, wrapping around,
                // so with four URLs index 3 goes back to 0.
                if(Time.realtimeSinceStartup - startTime > timeout || www.error != null){
                    _isInternetAvailable = false;
                    _pingInWork = false;
                    OnInternetConnectionLost();
                    urlIndex++;
                    urlIndex = urlIndex % networksUrl.Length;
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
        }
		/// <summary>
		/// Same loop as CheckAndroidConnection but with a ping, so a ping that finishes within the
		/// timeout counts as available.
		/// </summary>
		IEnumerator CheckiOSConnection()
		{
           float startTime = Time.realtimeSinceStartup;
           Ping ping = new Ping("8.8.8.8");

           
              

			_pingInWork = true;
			while (true)
			{
				if (ping.isDone)
				{
					_isInternetAvailable = true;                    
					_pingInWork = false;
                    OnInternetConnectionAppear();
					break;
				}


				if (Time.realtimeSinceStartup - startTime > timeout)
				{
					_isInternetAvailable = false;                    
					_pingInWork = false;
                    OnInternetConnectionLost();
					break;
				}
				yield return new WaitForEndOfFrame();
			}
		}

		/// <summary>
		/// Вызывается когда соединение появляется
		/// </summary>
		void OnInternetConnectionAppear()
		{
            if(showconnectionStatus)
                Debug.LogWarning("CheckInternetService::OnInternetConnectionAppear Internet connection appear");

            if (onInternetConnectionAppear != null)
                onInternetConnectionAppear();
		}

		/// <summary>
		/// Вызывается когда соединение потеряно
		/// </summary>
		void OnInternetConnectionLost()
		{
            if (showconnectionStatus)
                Debug.LogWarning("CheckInternetService::OnInternetConnectionAppear Internet connection was lost");

            if(onInternetConnectionLost != null)
                onInternetConnectionLost();
		}

        #endregion

        #region CDM          

        /// <summary>
        /// Console handler: args[1] is read as the value, with "1" enabling and "0" disabling
        /// status logging; a null array or a single argument returns help, and any other value
        /// returns the usage with an error.
        /// </summary>
        private object CMDShowInternetStatus(params string[] args)
        {
            if (args == null || args.Length == 1)
            {
                return "For enable output status of Connection enter: \"showInternetStatus 1\" \n" +
                    "For disable output status of Connection enter: \"showInternetStatus 0\" ";
            }

            var action = args[1];

            if (action == "1")
            {
                showconnectionStatus = true;
                return "showconnectionStatus set to true";
            }
            else if (action == "0")
            {
                showconnectionStatus = false;
                return "showconnectionStatus set to false";
            }

            return "ERROR!!!\nUsage: For enable output status of Connection enter: \"showInternetStatus 1\" \n" +
                "For disable output status of Connection enter: \"showInternetStatus 0\" ";

        }
        #endregion
    }
}
