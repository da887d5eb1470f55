namespace VelvoLio.Models.Announcement
{
    public class Announcements
    {
        /// <summary>
        /// The image's name under the server's hrimg folder.
        /// </summary>
        public string Path { get; set; }
    }
}
