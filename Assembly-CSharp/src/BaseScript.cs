/*
 * Base class whose Awake tracks scene changes in the static Globals and reports each change as a
 * navigation message. Every derived script runs this Awake, but only the first one after a new
 * level loads sees a name mismatch and starts the send coroutine. Pause callbacks set the shared
 * Globals.GamePaused flag.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using MitaRio.Common.External.Messaging;
using MitaRio.Common.External.Messaging.External;
using MitaRio.GameModels;
using MitaRio.Common;

public abstract class BaseScript : MonoBehaviour
{
    internal bool GamePaused
    {
        get { return Globals.GamePaused; }
        set { Globals.GamePaused = value; }
    }

    public virtual void Awake()
    {
        var shouldRecord = false;

        // The first Awake after launch finds no scene yet, so the first record's previous scene is
        // "New Game".
        if (string.IsNullOrEmpty(Globals.CurrentScene))
        {
            Globals.CurrentScene = "New Game";
        }

        lock (Globals.CurrentScene)
        {
            // For example, going from "MainMenu" to "Game" sets Previous to MainMenu and Current
            // to Game and sends one message; later Awakes in the same level match and send
            // nothing.
            if (Globals.CurrentScene != Application.loadedLevelName)
            {
                Globals.PreviousScene = Globals.CurrentScene;
                Globals.CurrentScene = Application.loadedLevelName;

                shouldRecord = true;
            }
        }

        if (shouldRecord)
        {
            StartCoroutine(SendUserNavigation());
            shouldRecord = false;
        }
    }

    private IEnumerator SendUserNavigation()
    {
        var navigation = new UserNavigation
        {
            Device = new Device
            {
                DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier,
                DeviceName = SystemInfo.deviceName,
                ModelNumber = SystemInfo.deviceModel,
            },
            GameName = "Galaxy Runner",
            PreviousSceneName = Globals.PreviousScene,
            SceneName = Globals.CurrentScene,
        };

        // The navigation is serialized into the message here, and WebService serializes the whole
        // message again.
        var message = new UserNavigationMessage
        {
            MessageType = MessageTypes.UserNavigation,
            SerializedXMLData = Serializer.SerializeToString(navigation),
        };

        
        // Yielding on the WWW suspends the coroutine until the request finishes; the response is
        // not read.
        yield return WebService.SendWebRequest(message);
    }

    private void OnApplicationPause()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            GamePaused = true;
        }
    }

    /// <summary>
    /// Only a pause sets the flag; resuming with false leaves it unchanged.
    /// </summary>
    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            GamePaused = true;
        }
    }

    private void OnApplicationQuit()
    {
    }
}
