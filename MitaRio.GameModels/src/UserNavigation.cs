/*
 * Serializable record of one scene change in a game: the device it happened on, the new and
 * previous scene names, and when.
 */
using System;
namespace MitaRio.GameModels
{




    /// <summary>
    /// Serializing this object also serializes the nested Device, which works because Device
    /// carries the same attribute.
    /// </summary>
    [Serializable]
    public class UserNavigation
    {
        private Device device;
        private string gameName;
        private string sceneName;
        private string previousSceneName;
        private DateTime navigationDate;

        public Device Device { get => device; set => device = value; }
        public string GameName { get => gameName; set => gameName = value; }
        public string SceneName { get => sceneName; set => sceneName = value; }
        public string PreviousSceneName { get => previousSceneName; set => previousSceneName = value; }
        public DateTime NavigationDate { get => navigationDate; set => navigationDate = value; }
    }
}
