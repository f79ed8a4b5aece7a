/*
 * Serializable message class storing a type and an XML string in plain backing fields, with an
 * empty subclass for user navigation messages.
 */
using System;

namespace MitaRio.Common.External.Messaging.External
{
    [Serializable]
    public class Message : IMessage
    {
        #region Properties

        private MessageTypes _messageType;

        public MessageTypes MessageType
        {
            get { return _messageType;}

            set { _messageType = value;}
        }

        private string _serializedXmlData;

        public string SerializedXMLData
        {
            get { return _serializedXmlData; }
            set { _serializedXmlData = value; }
        }

        #endregion
    }


    /// <summary>
    /// Adds no members and sets no type itself, so MessageType stays Event (0) unless a caller
    /// assigns UserNavigation.
    /// </summary>
    [Serializable]
    public class UserNavigationMessage : Message
    {

    }
}
