/*
 * Builds a colored access badge from how long ago the device last synchronized. The last-connect
 * timestamp is read from the local database. If more than three whole days have passed, the badge
 * is an error asking the user to synchronize; otherwise it mirrors the bus status held in
 * App.UserEmployee.
 */
using VelvoLio.Helpers;
using VelvoLio.Helpers.MultiLanguage;
using VelvoLio.Models.LocalDB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace VelvoLio.ViewModels.Covid
{
    public class AccessBadge {

        public string color { get; set; }
        public string title { get; set; }
        public string msg { get; set; }
    }


    public class AccessBadgeViewModel
    {
        public async Task<AccessBadge> CanAccess()
        {
            DateTime LastConnect =await GetLastConnetDT();
            TimeSpan sinceLastConnect = DateTime.Now - LastConnect;

            AccessBadge accessBadge = new AccessBadge();

            // TimeSpan.Days counts whole days only, so a gap of 3 days 23 hours gives 3 and takes
            // the status branch below.
            if (sinceLastConnect.Days > 3)
            {
                accessBadge.color = "danger";
                accessBadge.title = Languages.Error; 
                accessBadge.msg = Languages.SynchronizeInternet;
            }
            if (sinceLastConnect.Days <= 3)
            {
               // This branch reads App.UserEmployee.bus_status directly, so title and code are
               // expected to be set; only msg may be null, and it becomes an empty string.
               accessBadge.title = App.UserEmployee.bus_status.title.ToString();
                    accessBadge.msg = App.UserEmployee.bus_status.msg == null ? "" : App.UserEmployee.bus_status.msg.ToString();
                    accessBadge.color = App.UserEmployee.bus_status.code.ToString();
            }

            return accessBadge;

        }

        private async Task<DateTime> GetLastConnetDT()
        {
            string lastConnetDT = string.Empty;
            DateTime parseDT = new DateTime();
            LocalDBHelpers<Models.LocalDB.LastConnect_tbl> localDB = new LocalDBHelpers<Models.LocalDB.LastConnect_tbl>();
            List<Models.LocalDB.LastConnect_tbl> lastConnects = await localDB.ReadLastConnet();
            // When several rows exist, each one overwrites the previous value, so the last row
            // read wins.
            foreach (var item in lastConnects)
            {
                lastConnetDT = item.lastConnet_dt;
            }
            // If the table is empty or the text does not parse, parseDT stays at
            // DateTime.MinValue, which makes the gap thousands of days and forces the error badge.
            DateTime.TryParse(lastConnetDT, out parseDT);

            return parseDT;
        }

    }
}
