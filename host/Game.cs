using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BloomixQuest.Host
{
	/// <summary>
	/// One running game on the engine stand-in: the scene table, the first scene and the typed
	/// commands. What changes (scenes loaded, files saved, errors logged) is written to the output.
	/// </summary>
	public class Game
	{
		private readonly string _data;
		private readonly TextWriter _out;
		private Dictionary<string, DateTime> _files = new Dictionary<string, DateTime>();

		public Game(string dataFolder, TextWriter output)
		{
			_data = dataFolder;
			_out = output ?? TextWriter.Null;
		}

		public static Assembly GameAssembly
		{
			get { return typeof(BloomixQuest.App.AppController).Assembly; }
		}

		public void Start()
		{
			Engine.Reset(_data, Path.Combine(AppContext.BaseDirectory, "Resources"));
			GooglePlayGames.PlayGamesPlatform.Reset();
			Facebook.Unity.FB.Reset();
			AndroidInAppPurchaseManager.Reset();
			Engine.SceneLoaded += name => _out.WriteLine("scene loaded: " + name);
			Engine.LogMessage += (type, message) =>
			{
				if (type == "Error" || type == "Exception")
					_out.WriteLine(type.ToLowerInvariant() + ": " + message);
			};
			SceneTable.Register();
			_files = SnapshotFiles();
			SceneManager.LoadScene("SplashScene");
			Engine.Step(1);
			ReportFiles();
		}

		/// <summary>
		/// Runs one command; false for quit.
		/// </summary>
		public bool Run(string command)
		{
			string[] words = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			switch (words[0])
			{
				case "frames":
					Engine.Step(words.Length > 1 ? int.Parse(words[1]) : 1);
					break;
				case "tap":
					Tap(words[1]);
					Engine.Step(1);
					break;
				case "swipe":
					FingerGestures.SimulateSwipe((FingerGestures.SwipeDirection)Enum.Parse(typeof(FingerGestures.SwipeDirection), words[1], true));
					Engine.Step(1);
					break;
				case "drag":
					FingerGestures.SimulateDrag(new Vector2(float.Parse(words[1]), float.Parse(words[2])), new Vector2(float.Parse(words[3]), float.Parse(words[4])));
					Engine.Step(1);
					break;
				case "touch":
					FingerGestures.SimulateTap(new Vector2(Screen.width / 2f, Screen.height / 2f));
					Engine.Touch(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
					Engine.Step(1);
					break;
				case "key":
					Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
					Engine.Step(1);
					break;
				case "show":
					Show();
					break;
				case "play":
					Play(words[1]);
					break;
				case "pause":
					Pause(words.Length < 2 || words[1] != "off");
					break;
				case "console":
					Console(command.Substring(command.IndexOf("console") + 7).Trim());
					break;
				case "type":
					TypeText(command.Substring(command.IndexOf("type") + 4).Trim());
					break;
				case "rateus":
					RateUs(words.Length > 1 ? words[1] : null);
					break;
				case "quit":
					return false;
				default:
					_out.WriteLine("unknown command: " + words[0]);
					break;
			}
			ReportFiles();
			return true;
		}

		public void Quit()
		{
			Engine.Quit();
			ReportFiles();
		}

		/// <summary>
		/// What a button wired to Type.Method does: the handler is called on the active instance.
		/// </summary>
		public void Tap(string target)
		{
			// Type.Method@name: the instance on the object of that name or below it (one tile of many);
			// Type.Method#n: the n-th of them (one clone of many).
			int nth = 1;
			int hash = target.IndexOf('#');
			if (hash >= 0)
			{
				nth = int.Parse(target.Substring(hash + 1));
				target = target.Substring(0, hash);
			}
			string owner = null;
			int at = target.IndexOf('@');
			if (at >= 0)
			{
				owner = target.Substring(at + 1);
				target = target.Substring(0, at);
			}
			int dot = target.LastIndexOf('.');
			string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
			Type type = GameAssembly.GetTypes().FirstOrDefault(t => t.Name == typeName || t.FullName == typeName);
			if (type == null)
			{
				_out.WriteLine("no type " + typeName);
				return;
			}
			UnityEngine.Object instance = UnityEngine.Object.FindObjectsOfType(type).Where(o => owner == null || Named((Component)o, owner)).Skip(nth - 1).FirstOrDefault();
			if (instance == null)
			{
				_out.WriteLine("no active " + typeName + (owner == null ? "" : " at " + owner) + (hash < 0 ? "" : " #" + nth));
				return;
			}
			MethodInfo method = null;
			for (Type t = type; t != null && method == null; t = t.BaseType)
				method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == methodName).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			if (method == null)
			{
				_out.WriteLine("no method " + target);
				return;
			}
			object[] arguments = method.GetParameters().Select(p => p.HasDefaultValue ? p.DefaultValue : (p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null)).ToArray();
			try
			{
				method.Invoke(instance, arguments);
			}
			catch (TargetInvocationException e)
			{
				_out.WriteLine("exception: " + e.InnerException);
			}
		}

		private static bool Named(Component component, string name)
		{
			for (Transform t = component.transform; t != null; t = t.parent)
				if (t.gameObject.name == name)
					return true;
			return false;
		}

		/// <summary>
		/// What the map's play button does for the named level (a locked one too): it becomes the
		/// mission and the current level, and its scene loads.
		/// </summary>
		public void Play(string level)
		{
			var model = BloomixQuest.App.AppController.Instance.Model;
			var item = model.Levels.Find(l => l.Scene.Name == level);
			if (item == null)
			{
				_out.WriteLine("no level " + level);
				return;
			}
			model.MissionSetting.Mission = item.Scene;
			BloomixQuest.Domain.Game.UI.LevelItem.Current = item.Order;
			BloomixQuest.Domain.Game.UI.LevelItem.Last = item.Order;
			BloomixQuest.Scene.SceneLoader.LoadScene(item.Scene, true);
			Engine.Step(1);
		}

		/// <summary>
		/// The app goes to the background (on) or comes back (off); the local notifications then
		/// scheduled are printed.
		/// </summary>
		public void Pause(bool paused)
		{
			Engine.Pause(paused);
			Engine.Step(1);
			var scheduled = SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.Scheduled;
			_out.WriteLine("notifications scheduled: " + scheduled.Count);
			foreach (var n in scheduled)
				_out.WriteLine("  " + n.Title + ": " + n.Message + " in " + n.DelaySeconds + " s");
		}

		/// <summary>
		/// A line typed into the in-game debug console: what the command returns and logs.
		/// </summary>
		public void Console(string line)
		{
			Action<string, string> log = (type, message) => _out.WriteLine("  log: " + message);
			Engine.LogMessage += log;
			_out.WriteLine("console: " + PribeZa.Debuger.Console.ExecuteCommand(line));
			Engine.Step(1);
			Engine.LogMessage -= log;
		}

		/// <summary>
		/// Text typed into the active text input, as the keyboard gives it (empty: the field cleared).
		/// </summary>
		public void TypeText(string text)
		{
			var input = UnityEngine.Object.FindObjectOfType<tk2dUITextInput_NativeTextMesh>();
			if (input == null)
			{
				_out.WriteLine("no active text input");
				return;
			}
			input.Text = text;
			Engine.Step(1);
		}

		/// <summary>
		/// The player's answer to the rate-us popup that is up: rate, later or no.
		/// </summary>
		public void RateUs(string answer)
		{
			var popup = AndroidRateUsPopUp.Last;
			int choice = Array.IndexOf(new[] { "rate", "later", "no" }, answer);
			if (popup == null || popup.IsAnswered || choice < 0)
			{
				_out.WriteLine(choice < 0 ? "rateus rate|later|no" : "no rate-us popup");
				return;
			}
			// In the plug-in's order: RATED, REMIND, DECLINED.
			popup.Answer((AndroidDialogResult)choice);
			Engine.Step(1);
		}

		/// <summary>
		/// The active scene, its active windows and popups, the text of their labels and text inputs.
		/// </summary>
		public void Show()
		{
			_out.WriteLine("scene: " + SceneManager.GetActiveScene().name);
			foreach (var view in UnityEngine.Object.FindObjectsOfType<CytaVan.UI.UIView>())
				_out.WriteLine("  window: " + view.GetType().Name);
			foreach (var label in UnityEngine.Object.FindObjectsOfType<TextMesh>())
				if (!string.IsNullOrEmpty(label.text))
					_out.WriteLine("  label " + label.gameObject.name + ": " + label.text);
			foreach (var input in UnityEngine.Object.FindObjectsOfType<tk2dUITextInput_NativeTextMesh>())
				_out.WriteLine("  text input " + input.gameObject.name + ": " + input.Text);
			ShowServices();
		}

		/// <summary>
		/// What the game-service, Facebook and Android stand-ins were asked: sign-in, UI shown, scores,
		/// achievements, shares, purchases, messages, the rate-us popup, the last URL opened and mail composed.
		/// </summary>
		private void ShowServices()
		{
			var games = GooglePlayGames.PlayGamesPlatform.Instance;
			if (games.IsAuthenticated())
				_out.WriteLine("  game services: signed in as " + games.GetUserDisplayName());
			if (GooglePlayGames.PlayGamesPlatform.LastUiShown != null)
				_out.WriteLine("  game services ui: " + GooglePlayGames.PlayGamesPlatform.LastUiShown);
			foreach (var score in GooglePlayGames.PlayGamesPlatform.ReportedScores)
				_out.WriteLine("  score " + score.Value + " reported to " + score.Key);
			foreach (var achievement in GooglePlayGames.PlayGamesPlatform.AchievementProgress)
				_out.WriteLine("  achievement " + achievement.Key + ": " + achievement.Value + "%");
			if (Facebook.Unity.FB.IsLoggedIn)
				_out.WriteLine("  facebook: logged in as " + Facebook.Unity.AccessToken.CurrentAccessToken.UserId);
			foreach (var share in Facebook.Unity.FB.Shares)
				_out.WriteLine("  facebook " + share.Kind + " share: " + share.Title + " / " + share.Description + " / " + share.Link);
			foreach (var answer in AndroidInAppPurchaseManager.Client.PurchaseAnswers)
				_out.WriteLine("  store purchase " + answer.Purchase.SKU + ": " + (answer.IsSuccess ? "paid" : "not paid (response " + answer.Response + ")"));
			if (AndroidMessage.Last != null)
				_out.WriteLine("  android message: " + AndroidMessage.Last.Message);
			var rateUs = AndroidRateUsPopUp.Last;
			if (rateUs != null && !rateUs.IsAnswered)
				_out.WriteLine("  rate-us popup: " + rateUs.Title + " / " + rateUs.Message + " [" + rateUs.YesButton + " | " + rateUs.LaterButton + " | " + rateUs.NoButton + "]");
			if (Engine.OpenedUrls.Count > 0)
				_out.WriteLine("  url opened: " + Engine.OpenedUrls[Engine.OpenedUrls.Count - 1]);
			if (AndroidSocialGate.SentMails.Count > 0)
			{
				var mail = AndroidSocialGate.SentMails[AndroidSocialGate.SentMails.Count - 1];
				_out.WriteLine("  mail composed to " + mail.Recipients + ": " + mail.Subject + " / " + mail.Body);
			}
		}

		private Dictionary<string, DateTime> SnapshotFiles()
		{
			return Directory.GetFiles(_data).ToDictionary(Path.GetFileName, File.GetLastWriteTimeUtc);
		}

		private void ReportFiles()
		{
			var now = SnapshotFiles();
			foreach (var file in now)
			{
				DateTime before;
				if (!_files.TryGetValue(file.Key, out before) || before != file.Value)
					_out.WriteLine("saved: " + file.Key);
			}
			_files = now;
		}
	}
}
