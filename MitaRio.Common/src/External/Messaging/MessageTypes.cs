/*
 * Message kinds with fixed numeric values; an unset MessageType field reads as Event.
 */
namespace MitaRio.Common.External.Messaging
{
    public enum MessageTypes
    {
        Event = 0,
        Device = 1,
        UserNavigation = 2
    }
}
