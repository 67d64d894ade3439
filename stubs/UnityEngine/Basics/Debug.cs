// Stand-in for Unity's Debug (UnityEngine): one line per message on standard output, raised to Application.logMessageReceived; drawing does nothing. Not the engine.
using System;
using System.Reflection;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            // The stack trace handed to Application.logMessageReceived is empty here for Log,
            // LogWarning and LogError, unlike Unity, which passes the caller's stack trace by
            // default.
            Write(LogType.Log, ToText(message), string.Empty);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, ToText(message), string.Empty);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, ToText(message), string.Empty);
        }

        public static void LogException(Exception exception)
        {
            if (exception == null)
            {
                Write(LogType.Exception, "Null", string.Empty);
                return;
            }
            // a script's exception reached through reflection: report the script's own one
            while (exception is TargetInvocationException && exception.InnerException != null)
            {
                exception = exception.InnerException;
            }
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty);
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        private static string ToText(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        private static void Write(LogType type, string condition, string stackTrace)
        {
            string prefix;
            switch (type)
            {
                case LogType.Error:
                case LogType.Assert:
                    prefix = "Error: ";
                    break;
                case LogType.Warning:
                    prefix = "Warning: ";
                    break;
                case LogType.Exception:
                    prefix = "Exception: ";
                    break;
                default:
                    prefix = string.Empty;
                    break;
            }
            Console.Out.WriteLine(prefix + condition);
            try
            {
                Application.RaiseLogMessage(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                // a throwing log handler must not break the caller (nor log itself again)
                Console.Out.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
            }
        }
    }
}
