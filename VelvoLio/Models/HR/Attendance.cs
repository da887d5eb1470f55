/*
 * Attendance pairs an array of per-day rows with a summListHours string, and Catalog describes one
 * service entry keyed by an integer ID. Each attendance value, hours included, is text.
 */
using Newtonsoft.Json;

namespace VelvoLio.Models.HR
{
    #region Detalles de caategorias HRportal

    public class Attendance
    {
        public Attendaceitemlist[] attendaceItemList { get; set; }
        /// <summary>
        /// A separate string, not computed here from the item list, so it can disagree with the
        /// rows.
        /// </summary>
        public string summListHours { get; set; }
    }

    public class Attendaceitemlist
    {
        public string employee { get; set; }
        public string currentdate { get; set; }
        public string dateIni { get; set; }
        public string DateOut { get; set; }
        public string hoursNormal { get; set; }
        public string hoursOT { get; set; }
        public string week { get; set; }

    }

    public class Catalog
    {
        public int ID { get; set; }
        public string NameService { get; set; }
        public string Ndetails { get; set; }
        public string Nexpect { get; set; }
    }
    #endregion
}
