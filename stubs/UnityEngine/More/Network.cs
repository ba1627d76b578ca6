// Stand-in for the Unity engine (UnityEngine): WWW, WWWForm and Ping. Nothing ever reaches the network:
// a WWW is done at once with a "no network" error and empty content.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        public const string NoNetwork = "No network: the engine stand-in does not connect";

        public readonly string url;

        public WWW(string url)
        {
            this.url = url;
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        public override bool keepWaiting { get { return false; } }
        public bool isDone { get { return true; } }
        public string error { get { return NoNetwork; } }
        public byte[] bytes { get { return new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture { get { return new Texture2D(2, 2); } }
        public AssetBundle assetBundle { get { return null; } }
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

        public Ping(string address)
        {
            ip = address;
        }

        public bool isDone { get { return true; } }
        public int time { get { return -1; } }
    }

    public class AssetBundle : Object
    {
    }
}
