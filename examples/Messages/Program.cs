// The libraries in one go: a navigation message and an exception handler message, each round-tripped
// through Serializer, printed as they came back.
using System;
using MitaRio.Common;
using MitaRio.Common.External.Messaging;
using MitaRio.Common.External.Messaging.External;
using MitaRio.GameModels;
using HandlerMessage = MitaRio.ExceptionHandler.Client.Models.Message;

// The navigation record is serialized on its own and stored as a string inside the message, so it
// passes through Serializer twice.
UserNavigation navigation = new UserNavigation {
	Device = new Device { DeviceName = "Example phone", ModelNumber = "X-1" },
	GameName = "Example game",
	PreviousSceneName = "MainMenu",
	SceneName = "Game",
};
UserNavigationMessage message = new UserNavigationMessage {
	MessageType = MessageTypes.UserNavigation,
	SerializedXMLData = Serializer.SerializeToString (navigation),
};
// Reads the message back as IMessage rather than as its concrete type, the way the analytics stub
// reads incoming messages before unpacking their payload.
IMessage back = Serializer.DeserializeFromString<IMessage> (Serializer.SerializeToString (message));
// The payload needs its own deserialization pass, because it comes back as the XML string it went
// in as.
UserNavigation navigationBack = Serializer.DeserializeFromString<UserNavigation> (back.SerializedXMLData);
Console.WriteLine ("{0}: {1}, {2} -> {3} on {4} ({5})", back.MessageType, navigationBack.GameName, navigationBack.PreviousSceneName,
	navigationBack.SceneName, navigationBack.Device.DeviceName, navigationBack.Device.ModelNumber);

// This Message type keeps its MessageTypes enum nested in the class, separate from the messaging
// library's MessageTypes used above.
HandlerMessage log = new HandlerMessage {
	MessageType = HandlerMessage.MessageTypes.SendLogMessage,
	MessageText = "Crash on level Game",
	LogDate = new DateTime (2026, 12, 13),
};
// One round trip is enough here, because the text and date are fields of the message itself, with
// no nested payload.
HandlerMessage logBack = Serializer.DeserializeFromString<HandlerMessage> (Serializer.SerializeToString (log));
// The format prints only the date part, so any time of day in LogDate is left out of the output.
Console.WriteLine ("{0}: {1} ({2:yyyy-MM-dd})", logBack.MessageType, logBack.MessageText, logBack.LogDate);
