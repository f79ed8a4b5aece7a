/*
 * Holds one message as plain get/set properties: application key, log date, text, stack trace, a
 * log-levels string and a kind from MessageTypes. No property checks its value, so nulls and any
 * dates pass through as given.
 */
using System;

namespace MitaRio.ExceptionHandler.Client.Models
{
    /// <summary>
    /// Runtime serialization needs this attribute, and it then copies the private backing fields
    /// below.
    /// </summary>
    [Serializable]
    public class Message
    {
        private string _ApplicationKey;
        private DateTime _LogDate;
        private string _MessageText;
        private string _StackTrace;
        private string _LogLevels;
        /// <summary>
        /// If never set, this field is GetLogLevels, the first enum member with value 0.
        /// </summary>
        private MessageTypes _MessageType;

        [Serializable]
        public enum MessageTypes
        {
            GetLogLevels,
            SendLogMessage,
            LogLevelsResponse,
            LogMessageResponse,
            IncorrectApplicationKey
        }

        public string ApplicationKey
        {
            get { return _ApplicationKey; }
            set { _ApplicationKey = value; }
        }

        public DateTime LogDate
        {
            get { return _LogDate; }
            set { _LogDate = value; }
        }

        public string MessageText
        {
            get { return _MessageText; }
            set { _MessageText = value; }
        }

        public string StackTrace
        {
            get { return _StackTrace; }
            set { _StackTrace = value; }
        }

        public string LogLevels
        {
            get { return _LogLevels; }
            set { _LogLevels = value; }
        }

        public MessageTypes MessageType
        {
            get { return _MessageType; }
            set { _MessageType = value; }
        }
    }
}
