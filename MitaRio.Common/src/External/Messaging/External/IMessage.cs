/*
 * Two interfaces with identical members, pairing a message type with an XML text payload, one for
 * messages and one for responses.
 */
namespace MitaRio.Common.External.Messaging.External
{
    public interface IMessage
    {
        MessageTypes MessageType { get; set; }
        string SerializedXMLData { get; set; }
    }

    public interface IResponse
    {
        MessageTypes MessageType { get; set; }
        string SerializedXMLData { get; set; }
    }
}
