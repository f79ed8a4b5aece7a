/*
 * Serializable record of one device: a numeric id, a unique identifier string, model number, name,
 * and when it was first and last seen.
 */
using System;
namespace MitaRio.GameModels
{


    /// <summary>
    /// Lets field-based serializers store this type, which UserNavigation needs because it embeds a
    /// Device.
    /// </summary>
    [Serializable]
    public class Device
    {
        private int deviceId;
        private string deviceUniqueId;
        private string modelNumber;
        private string deviceName;
        private DateTime firstSeen;
        private DateTime lastSeen;

        public int DeviceId { get => deviceId; set => deviceId = value; }
        public string DeviceUniqueIdentifier { get => deviceUniqueId; set => deviceUniqueId = value; }
        public string ModelNumber { get => modelNumber; set => modelNumber = value; }
        public string DeviceName { get => deviceName; set => deviceName = value; }
        /// <summary>
        /// Nothing keeps FirstSeen at or before LastSeen; both default to DateTime.MinValue when
        /// unset.
        /// </summary>
        public DateTime FirstSeen { get => firstSeen; set => firstSeen = value; }
        public DateTime LastSeen { get => lastSeen; set => lastSeen = value; }
    }
}
