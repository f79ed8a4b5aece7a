// Stand-in for the game's analytics web service: takes POST /api/message on 127.0.0.1 at the port
// given on its command line, decodes each message and prints the user navigation it carries.
using System;
using System.IO;
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using MitaRio.Common;
using MitaRio.Common.External.Messaging.External;
using MitaRio.GameModels;

WebApplication app = WebApplication.Create ();
app.MapPost ("/api/message", async (HttpRequest request) => {
	// The form body is "=DATA": decoding it turns each '+' into a space, as the Serializer expects.
	string body = WebUtility.UrlDecode (await new StreamReader (request.Body).ReadToEndAsync ());
	IMessage message = Serializer.DeserializeFromString<IMessage> (body.Substring (body.IndexOf ('=') + 1));
	UserNavigation navigation = Serializer.DeserializeFromString<UserNavigation> (message.SerializedXMLData);
	Console.WriteLine ("Navigation ({0}): {1}, {2} -> {3}, device {4}", message.MessageType, navigation.GameName,
		navigation.PreviousSceneName, navigation.SceneName, navigation.Device.DeviceName);
	return Results.Ok ();
});
app.Run ("http://127.0.0.1:" + args [0]);
