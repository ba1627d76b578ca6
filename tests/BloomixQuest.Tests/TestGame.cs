using System;
using System.IO;
using BloomixQuest.Host;
using UnityEngine;

namespace BloomixQuest.Tests
{
	/// <summary>
	/// A game started by the host in its own temp data folder; what the host prints is kept.
	/// </summary>
	public sealed class TestGame : IDisposable
	{
		public readonly string Data;
		public readonly StringWriter Output = new StringWriter();
		public BloomixQuest.Host.Game Game { get; private set; }

		public TestGame(string data = null)
		{
			Data = data ?? Path.Combine(Path.GetTempPath(), "bq-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Data);
		}

		public TestGame Start(int frames = 0)
		{
			Game = new BloomixQuest.Host.Game(Data, Output);
			Game.Start();
			Engine.Step(frames);
			return this;
		}

		public string DataFile(string name)
		{
			return Path.Combine(Data, name);
		}

		public void Dispose()
		{
			Engine.Quit();
		}
	}
}
