/*
 * DataService hands out pages of an in-memory TimelineItem collection after a fixed delay,
 * MenuItems describes one navigation entry and the page type it opens, and TimelineItem is one
 * attendance row of text fields.
 */
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Threading.Tasks;
using VelvoLio.Models.System;

namespace VelvoLio.Models.System
{
    public class DataService
    {
        /// <summary>
        /// Must be assigned before GetUsersAsync is called; the method reads it directly.
        /// </summary>
        public ObservableCollection<TimelineItem> _usersDataSource { get; set; }

        public async Task<IList<TimelineItem>> GetUsersAsync(int pageIndex, int pageSize)
        {
            // Each page request waits 2500 ms before any data is returned.
            await Task.Delay(2500);
            // With pageIndex 2 and pageSize 10, 20 items are skipped and items 21 to 30 come back;
            // a page past the end gives an empty list, and ToList copies the results into a new
            // list.
            return _usersDataSource.Skip(pageIndex * pageSize).Take(pageSize).ToList();
        }
    }

    public class MenuItems
    {
        public string Title { get; set; }
        public string Icon { get; set; }
        /// <summary>
        /// global:: is needed because the enclosing namespace VelvoLio.Models.System would
        /// otherwise hide the root System namespace.
        /// </summary>
        public global::System.Type TargetType { get; set; }
        public bool IsVisible { get; set; }
    }

    public class TimelineItem
    {
        public string date { get; set; }

        public string entry { get; set; }
        public string exit { get; set; }

        public string totalhours { get; set; }

        public string OverTime { get; set; }
        public string weekNunber { get; set; }
    }
}
