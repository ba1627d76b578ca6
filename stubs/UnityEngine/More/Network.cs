// Stand-in for the Unity engine (UnityEngine): WWW, WWWForm and Ping. No address written in the code is ever
// reached: with Engine.NetworkServer unset a WWW is done at once with a "no network" error and empty content;
// set (a base URL on this machine, e.g. "http://127.0.0.1:8765"), every request goes to that server with the
// request's own path, and is done when the server answered or the connection failed.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Sockets;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        public const string NoNetwork = "No network: the engine stand-in does not connect";

        public readonly string url;

        private readonly byte[] _bytes = new byte[0];
        private readonly string _error = NoNetwork;

        public WWW(string url)
        {
            this.url = url;
            if (string.IsNullOrEmpty(Engine.NetworkServer))
                return;
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(2) })
                using (HttpResponseMessage response = client.GetAsync(Engine.LocalUrl(url)).Result)
                {
                    _bytes = response.Content.ReadAsByteArrayAsync().Result;
                    _error = response.IsSuccessStatusCode ? null : ((int)response.StatusCode + " " + response.ReasonPhrase);
                }
            }
            catch (Exception e)
            {
                _error = (e.InnerException ?? e).Message;
            }
        }

        public override bool keepWaiting { get { return false; } }
        public bool isDone { get { return true; } }
        public string error { get { return _error; } }
        public Texture2D texture { get { return new Texture2D(2, 2); } }
    }

    public class WWWForm
    {
        public readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        public readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

        public void AddField(string fieldName, string value)
        {
            fields[fieldName] = value;
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            files[fieldName] = contents;
        }
    }

    public sealed class Ping
    {
        public readonly string ip;

        private readonly bool _done;

        // Done only when the local server (Engine.NetworkServer) accepts a connection; never done otherwise.
        public Ping(string address)
        {
            ip = address;
            if (string.IsNullOrEmpty(Engine.NetworkServer))
                return;
            try
            {
                var server = new Uri(Engine.NetworkServer);
                using (var client = new TcpClient())
                    _done = client.ConnectAsync(server.Host, server.Port).Wait(2000) && client.Connected;
            }
            catch (Exception)
            {
                _done = false;
            }
        }

        public bool isDone { get { return _done; } }
    }

    public class AssetBundle : Object
    {
    }
}
