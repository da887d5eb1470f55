/*
 * Fetches the signed-in employee's attendance records between two dates and totals their normal
 * hours into summListHours as text.
 */
using VelvoLio.Models.HR;
using VelvoLio.Services;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace VelvoLio.ViewModels.HR
{
    public class AttendanceViewModel 
    {
        public Attendance attendanceList { get; set; }

        private string _uri = Constants.URL.getAttendace;
        public async Task<Attendance> GetAttendace(string initDate,string endDate)
        {
            Attendance value = new Attendance();
            try
            {
                RestService webservice = new RestService();
                // The URL is the base address followed by the employee id, start date and end
                // date, separated by "/".
                string url = String.Format(_uri + Settings.EmployeeId+"/"+initDate+"/"+endDate);
                value.attendaceItemList = await webservice.GetAttendace(url);

                double _sumTotalHours =0;
                // hoursNormal is parsed with the current culture. A parse failure or a null list
                // is caught and logged, and value is returned with only the fields set before the
                // failure.
                foreach (var item in value.attendaceItemList) {
                    _sumTotalHours = _sumTotalHours + double.Parse(item.hoursNormal);

                }

                value.summListHours = _sumTotalHours.ToString();
            }
            catch (Exception e) {

                Console.WriteLine(e.Message);
            }

            return value;
        }

      
    }
}
