/*
 * Posts a message over HTTP: its serialized form, prefixed with "=", ASCII-encoded, with no extra
 * headers, returning the WWW for the caller to yield on.
 */
using UnityEngine;
using System.Text;
using MitaRio.Common.External.Messaging.External;
using MitaRio.Common;
using System.Collections;

public class WebService
{
    public WebService()
    {
        
    }

    public static WWW SendWebRequest(IMessage msg)
    {
        return new WWW(WEB_SERVICE_URL, Encoding.ASCII.GetBytes("=" + Serializer.SerializeToString(msg)), new Hashtable());
    }

    private const string WEB_SERVICE_URL = "http://analytics.example/api/message";
}
