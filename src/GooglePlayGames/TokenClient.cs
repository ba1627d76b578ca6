/*
 * Internal token contract: the email is available both synchronously and through a status-coded
 * callback, while ID tokens come only by callback.
 */
using System;
using UnityEngine;
using GooglePlayGames.Native;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    internal interface TokenClient
    {
        void SetRationale(string rationale);
        string GetEmail();

        string GetAccessToken();

        /// <summary>
        /// Needs the server client id; the token is delivered asynchronously as a string.
        /// </summary>
        void GetIdToken(string serverClientId, Action<string> idTokenCallback);

        void GetEmail(Action<CommonStatusCodes, string> callback);
    }
}
