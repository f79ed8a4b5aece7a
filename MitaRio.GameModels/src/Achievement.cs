/*
 * Plain data holder for an achievement's title, description and image bytes; each property reads
 * or writes its private field with no checks.
 */
using System;
namespace MitaRio.GameModels
{


    public class Achievement
    {
        private string achievementTitle;
        private string achievementDescription;
        private Byte[] achievementImage;

        public string Title { get => achievementTitle; set => achievementTitle = value; }
        public string Description { get => achievementDescription; set => achievementDescription = value; }
        /// <summary>
        /// The setter keeps the caller's array reference, so later changes to that array show
        /// through Image.
        /// </summary>
        public Byte[] Image { get => achievementImage; set => achievementImage = value; }
    }
}
