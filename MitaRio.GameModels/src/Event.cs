/*
 * Data holder for one logged game event: game and category ids, a label, free-form data text and
 * the event's date.
 */
using System;
namespace MitaRio.GameModels
{

    public class Event
    {
        private int gameId;
        private int eventCategoryId;
        private string eventLabel;
        private string eventData;
        private DateTime eventDate;

        /// <summary>
        /// Unset ids stay 0 and unset strings stay null; nothing here checks them against other
        /// records.
        /// </summary>
        public int GameId { get => gameId; set => gameId = value; }
        public int EventCategoryId { get => eventCategoryId; set => eventCategoryId = value; }
        public string EventLabel { get => eventLabel; set => eventLabel = value; }
        public string EventData { get => eventData; set => eventData = value; }
        public DateTime EventDate { get => eventDate; set => eventDate = value; }
    }
}
