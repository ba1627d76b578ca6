/*
 * Internal client contract covering player stats fetched through a native API client pointer, plus
 * the creation of token clients and platform configurations.
 */
using System;
using UnityEngine;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native;
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames
{
    internal interface IClientImpl
    {
        /// <summary>
        /// The result arrives through the callback as a status code together with the stats.
        /// </summary>
        void GetPlayerStats(IntPtr apiClientPtr,
            Action<CommonStatusCodes, PlayerStats> callback);
        TokenClient CreateTokenClient(string playerId, bool reset);
        PlatformConfiguration CreatePlatformConfiguration();
    }

}
