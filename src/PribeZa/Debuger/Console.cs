using System;
using System.Collections.Generic;
using UnityEngine;

namespace PribeZa.Debuger
{
	/// <summary>
	/// The in-game console: logs go to the Unity console tagged with their custom type, and
	/// registered commands can be run by name from a command line.
	/// </summary>
	public static class Console
	{
		private class Command
		{
			public Func<string[], object> callback;
			public string description;
		}

		private static readonly Dictionary<string, Command> _commands = new Dictionary<string, Command>();

		public static void Log(object message, string customType)
		{
			Debug.Log(Format(message, customType));
		}

		public static void Log(object message, string customType, Color color)
		{
			Debug.Log(Format(message, customType));
		}

		public static void LogWarning(object message, string customType)
		{
			Debug.LogWarning(Format(message, customType));
		}

		public static void LogError(object message, string customType)
		{
			Debug.LogError(Format(message, customType));
		}

		/// <summary>
		/// Registering a name again replaces its command.
		/// </summary>
		public static void RegisterCommand(string commandString, Func<string[], object> commandCallback, string description)
		{
			_commands[commandString] = new Command { callback = commandCallback, description = description };
		}

		public static void UnRegisterCommand(string commandString)
		{
			_commands.Remove(commandString);
		}

		/// <summary>
		/// Runs "name arg1 arg2 ..." and returns what the command returned, or an error text when
		/// no command has that name. The command gets every word, its own name first (the
		/// registered commands read their arguments from index 1).
		/// </summary>
		public static object ExecuteCommand(string commandLine)
		{
			string[] parts = commandLine.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
				return null;

			Command command;
			if (!_commands.TryGetValue(parts[0], out command))
				return "Unknown command: " + parts[0];

			return command.callback(parts);
		}

		static string Format(object message, string customType)
		{
			return string.IsNullOrEmpty(customType) ? Convert.ToString(message) : "[" + customType + "] " + message;
		}
	}
}
