/*
 * Routes library log messages to host-supplied callbacks, one per severity. Each public delegate
 * field can be set by the host. A level whose field is null silently drops its messages, because
 * the internal methods invoke through the null-conditional operator.
 */
namespace JaldeMex.SesuBrick
{
    public static class Logger
    {
        public delegate void LogMethod(string msg);

        public static LogMethod FatalLogger;
        public static LogMethod ErrorLogger;
        public static LogMethod WarnLogger;
        public static LogMethod InfoLogger;

        internal static void Fatal(string msg)
        {
            FatalLogger?.Invoke(msg);
        }

        internal static void Error(string msg)
        {
            ErrorLogger?.Invoke(msg);
        }

        internal static void Warn(string msg)
        {
            WarnLogger?.Invoke(msg);
        }

        internal static void Info(string msg)
        {
            InfoLogger?.Invoke(msg);
        }
    }
}
