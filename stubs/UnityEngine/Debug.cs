// Part of the stand-in for the Unity engine: Debug logging, Application and SystemInfo.
using System;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum LogType { Log, Warning, Error, Exception }

    /// <summary>
    /// Only two platforms exist here, while Unity's RuntimePlatform has many more values, so code
    /// that tests for other platforms cannot be run against this stub.
    /// </summary>
    public enum RuntimePlatform { Android, IPhonePlayer }

    /// <summary>
    /// Unity's NetworkReachability also has ReachableViaCarrierDataNetwork; this stub has no such
    /// value, so any up interface that is not loopback counts as local-network reachable.
    /// </summary>
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Debug
    {
        public static void Log(object message) => Emit(LogType.Log, message);
        public static void LogWarning(object message) => Emit(LogType.Warning, message);
        public static void LogError(object message) => Emit(LogType.Error, message);
        public static void LogWarningFormat(string format, params object[] args) => Emit(LogType.Warning, string.Format(CultureInfo.InvariantCulture, format, args));

        public static void LogException(Exception exception) => LogException(exception, null);

        /// <summary>
        /// The context argument is ignored here, while Unity uses it to tie the logged exception to
        /// that object in the Console.
        /// </summary>
        public static void LogException(Exception exception, Object context) =>
            Application.Raise(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);

        static void Emit(LogType type, object message) =>
            Application.Raise(message == null ? "Null" : Convert.ToString(message, CultureInfo.InvariantCulture),
                new System.Diagnostics.StackTrace(2).ToString(), type);
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Every log message. With no handler, messages go to the console (as the player writes its log).</summary>
        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform => EngineHost.Platform;
        public static string identifier => EngineHost.Identifier;

        /// <summary>Reachable when a network interface other than loopback is up.</summary>
        public static NetworkReachability internetReachability
        {
            get
            {
                try
                {
                    foreach (var ni in NetworkInterface.GetAllNetworkInterfaces())
                        if (ni.OperationalStatus == OperationalStatus.Up && ni.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                            return NetworkReachability.ReachableViaLocalAreaNetwork;
                }
                catch (NetworkInformationException) { }
                return NetworkReachability.NotReachable;
            }
        }

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            var handlers = logMessageReceived;
            if (handlers == null)
            {
                (type == LogType.Log ? Console.Out : Console.Error).WriteLine(type == LogType.Log ? condition : type + ": " + condition);
                return;
            }
            foreach (LogCallback handler in handlers.GetInvocationList())
                try { handler(condition, stackTrace, type); } catch (Exception) { }
        }
    }

    public static class SystemInfo
    {
        static string deviceId;

        /// <summary>A stable id of this machine: a SHA-1 of its machine id (or host name), in hex.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (deviceId != null) return deviceId;
                string seed = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(seed));
                return deviceId = Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }
}
