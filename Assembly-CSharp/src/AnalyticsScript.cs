using MitaRio.Common;
using MitaRio.GameModels;
using MitaRio.Common.External.Messaging.External;
using UnityEngine;

/// <summary>
/// Analytics script.
/// </summary>
public class AnalyticsScript : BaseScript
{
}
