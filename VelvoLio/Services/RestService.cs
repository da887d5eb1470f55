using VelvoLio.Helpers;
using VelvoLio.Models.HR;
using System.Threading.Tasks;

namespace VelvoLio.Services
{
    public class RestService
    {
        public async Task<Attendaceitemlist[]> GetAttendace(string url)
        {
            var jsonAttendance = new HttpHelper<Attendance>();
            return (await jsonAttendance.GetRestServiceDataAsync(url)).attendaceItemList;
        }
    }
}
