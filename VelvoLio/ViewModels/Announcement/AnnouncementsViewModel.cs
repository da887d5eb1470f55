/*
 * Fetches the announcement list from a fixed REST endpoint through the generic HTTP helper and
 * returns it, turning any exception during the request into a null result.
 */
using VelvoLio.Helpers;
using VelvoLio.Models.Announcement;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VelvoLio.ViewModels.Announcement
{
    public class AnnouncementsViewModel
    {
        public List<Models.Announcement.Announcements> announcementsList { get; set; }
        public async Task<List<Models.Announcement.Announcements>> GetAnnouncements_List()
        {
            try
            {
                var url = "http://203.0.113.10:8443/api/Announcements";
                var jsonAnnouncements = new HttpHelper<List<Models.Announcement.Announcements>>();
                return await jsonAnnouncements.GetRestServiceDataAsync(url);
            }
            catch
            {
                // announcementsList is assigned only here, on failure, so after a successful call
                // it keeps its earlier value.
                announcementsList = null;
                return announcementsList;
            }

        }

    }
}
