using VelvoLio.Helpers;
using VelvoLio.Models.HR;
using System;
using System.Threading.Tasks;

namespace VelvoLio.ViewModels.HR
{
    public class AttendanceViewModel
    {
        public Attendance attendanceList { get; set; }
        public async Task<Attendance> GetAttendace(string iniDT, string endDT)
        {
            try
            {
                var url = "http://203.0.113.10:8443/api/ATTENDANCEs/" + App.UserEmployee.employees.id + "?dateini=" + iniDT + "&dateend=" + endDT + "";
                var jsonAttendance = new HttpHelper<Attendance>();
                return await jsonAttendance.GetRestServiceDataAsync(url);
            }
            catch (Exception)
            {
                attendanceList = null;
                return attendanceList;
            }

        }
    }
}
