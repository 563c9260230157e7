/*
 * Loggers that write errors to System.Diagnostics.Trace. GetLogWrapper names each logger with the
 * given name, or with the type's full name when the name is null. Every message is prefixed with
 * that name.
 */
using System;
using System.Diagnostics;

namespace RaldaNo.Logger
{
    /// <summary>A logger of one type</summary>
    public interface ILogWrapper
    {
        bool IsErrorEnabled { get; }

        void Error(string message);

        void Error(string message, Exception exception);
    }

    /// <summary>Hands out the loggers: they write to System.Diagnostics.Trace</summary>
    public static class LogWrapperManager
    {
        public static ILogWrapper GetLogWrapper(Type type, string name = null)
        {
            return new TraceLogWrapper(name ?? type.FullName);
        }

        private class TraceLogWrapper : ILogWrapper
        {
            private readonly string m_Name;

            public bool IsErrorEnabled
            {
                // Error logging is always reported as enabled.
                get { return true; }
            }

            public TraceLogWrapper(string name)
            {
                m_Name = name;
            }

            public void Error(string message)
            {
                Trace.TraceError("{0}: {1}", m_Name, message);
            }

            public void Error(string message, Exception exception)
            {
                // The exception is formatted through its ToString; a null exception prints as
                // empty text.
                Trace.TraceError("{0}: {1}: {2}", m_Name, message, exception);
            }
        }
    }
}
