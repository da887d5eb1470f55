/*
 * Loads attendance records for the employee in App.UserEmployee from a REST endpoint into an
 * observable collection, and shows an alert with the date of a tapped item. The constructor
 * creates both commands and then runs the load command at once, so fetching starts as soon as the
 * view model is built. Loading calls GetAttendace, appends each returned item to Data, and clears
 * the busy flag in finally.
 */
using VelvoLio.Helpers;
using VelvoLio.Models.HR;
using VelvoLio.Models.System;
using VelvoLio.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace VelvoLio.ViewModels.HR
{
    public class AttendaceViewModel : INotifyPropertyChanged
    {
        #region Attributes
        public ICommand OnLoadMoreCommand { get; set; }
        public ICommand OnItemTappedCommand { get; set; }
        public ObservableCollection<Attendaceitemlist> Data { get; set; } = new ObservableCollection<Attendaceitemlist>();
        public AttendanceViewModel ViewModel { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;

        public Attendance attendanceList { get; set; }

        private int _pageNumber = 0;

        public DataService _dataService { get; set; } = new DataService();

        private Boolean IsBusy { get; set; }

        #endregion
        #region constructor
        public AttendaceViewModel()
        {

            this.OnLoadMoreCommand = new Command(async () =>
            {
                IsBusy = true;

                try
                {

                    // Empty strings are passed because GetAttendace replaces both date arguments
                    // before building the query.
                    var attendance = await GetAttendace("", "");
                    // If the fetch returned null or its item array is null, this access throws and
                    // the catch below absorbs it, so Data keeps its earlier contents.
                    for (var i = 0; i < attendance.attendaceItemList.Length; i++)
                    {
                        Data.Add(attendance.attendaceItemList[i]);
                    }

                }
                catch (Exception ex)
                {

                }
                finally
                {
                    IsBusy = false;
                }
            });

            this.OnItemTappedCommand = new Command<Attendaceitemlist>(async (item) =>
            {
                await Application.Current.MainPage.DisplayAlert("Selected User", $"You have selected {item.currentdate}", "OK");
            });

            this.OnLoadMoreCommand.Execute(null);
        }

        #endregion
        #region METHODS

        public async Task<Attendance> GetAttendace(string iniDT, string endDT)
        {
            try
            {               
                iniDT = "06-18-2020";
                endDT = "06-23-2020";

                // The URL joins the employee id from App.UserEmployee with the two dates as query
                // parameters, so App.UserEmployee must be set before this runs.
                string url = "http://203.0.113.10:8443//api/ATTENDANCEs/" + App.UserEmployee.employees.id + "?dateini=" + iniDT + "&dateend=" + endDT;

                HttpHelper<Attendance> httpHelper = new HttpHelper<Attendance>();
                return await httpHelper.GetRestServiceDataAsync(url);

            }
            catch (Exception ex)
            {
                // On any failure the field is set to null and returned, so callers get null rather
                // than an exception.
                this.attendanceList = null;
            }
            return this.attendanceList;
        }
        #endregion
    }
}
