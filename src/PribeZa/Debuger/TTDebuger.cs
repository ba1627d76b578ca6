using System;

namespace PribeZa.Debuger
{
    /// <summary>
    /// Static front for the in-game Console. EnableLog gates only the log calls; command
    /// registration always goes through.
    /// </summary>
    public class TTDebuger
    {
        /// <summary>
        /// Setting this false silences Log, LogWarning and LogError alike, errors included.
        /// </summary>
        public static bool EnableLog = true;

        /// <summary>
        /// The short overloads pass a null customType.
        /// </summary>
        public static void Log(object message)
        {
            Log(message,null);
        }
        /// <summary>
        /// Logs the message in console.
        /// </summary> 
        public static void Log(object message, string customType)
        {
            if (EnableLog) Console.Log(message, customType);
        }

        public static void Log(object message, string customType, UnityEngine.Color col)
        {
            if (EnableLog) Console.Log(message, customType, col);
        }

        public static void LogError(object message)
        {
            LogError(message,null);
        }
        /// <summary>
        /// Logs error in console
        /// </summary>
        /// <param name="message"></param>
        public static void LogError(object message, string customType)
        {
            if (EnableLog)  Console.LogError(message, customType);
        }

        public static void LogWarning(object message)
        {
            LogWarning(message,null);
        }
        /// <summary>
        /// Logs waring in console.
        /// </summary>
        /// <param name="message"></param>
        public static void LogWarning(object message, string customType)
        {
            if (EnableLog) Console.LogWarning(message, customType);
        }

        /// <summary>
        /// Registers custom command that you can call in console comand line
        /// </summary>
        /// <param name="commandString"></param>
        /// <param name="commandCallback"></param>
        public static void RegisterCommand(string commandString, Func<string[], object> commandCallback,string description)
        {
            // Not gated by EnableLog, so commands stay callable while logging is off.
            Console.RegisterCommand(commandString, commandCallback, description);
        }

        /// <summary>
        /// Unregister command.
        /// <see cref="PribeZa.Debuger.TTDebuger.RegisterCommand"/>
        /// </summary>
        /// <param name="commandString"></param>
        public static void UnRegisterCommand(string commandString)
        {
            Console.UnRegisterCommand(commandString);
        }
    }
}
