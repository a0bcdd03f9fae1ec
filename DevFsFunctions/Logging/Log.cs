/*
 * Keeps messages in memory, each made of a text, a level and an enum category the caller chooses.
 * Add, CountByType and Messages all work under a lock on the same list, so one Log can be shared
 * by several threads. Messages returns a copy, so a caller can enumerate it while others keep
 * adding.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevFsFunctions.Logging
{
    public enum EnumLogLevel
    {
        Info = 0,
        Warning = 1,
        Error = 2
    }

    /// <summary>
    /// One entry of a Log: its text, its level and the caller's category.
    /// </summary>
    public class LogMessage
    {
        public LogMessage(string message, EnumLogLevel level, Enum messageType)
        {
            Message = message;
            Level = level;
            MessageType = messageType;
        }

        public string Message { get; private set; }

        public EnumLogLevel Level { get; private set; }

        public Enum MessageType { get; private set; }

        public override string ToString() => Level + ": " + Message;
    }

    /// <summary>
    /// Collects messages in the order they are added.
    /// </summary>
    public class Log
    {
        /// <summary>
        /// The list is also the lock object for every member below.
        /// </summary>
        private readonly List<LogMessage> _messages = new List<LogMessage>();

        public void Add(string message, EnumLogLevel level, Enum messageType)
        {
            lock (_messages)
                _messages.Add(new LogMessage(message, level, messageType));
        }

        /// <summary>
        /// Counts the entries whose Level equals level; the MessageType category is not used.
        /// </summary>
        public int CountByType(EnumLogLevel level)
        {
            lock (_messages)
                return _messages.Count(x => x.Level == level);
        }

        public IEnumerable<LogMessage> Messages
        {
            get
            {
                lock (_messages)
                    return _messages.ToList();
            }
        }
    }
}
