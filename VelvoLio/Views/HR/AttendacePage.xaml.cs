using VelvoLio.Models.HR;
using VelvoLio.ViewModels.HR;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelvoLio.Helpers;
using VelvoLio.Views.System;
using System.Threading.Tasks;
using MultiLanguage = VelvoLio.Helpers.MultiLanguage;

namespace VelvoLio.Views.HR
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttendacePage : ContentPage
    {
        #region Properties


        /// <summary>
        /// Supplies the attendance data; created once in the constructor and reused for every
        /// search.
        /// </summary>
        public AttendanceViewModel ViewModel { get; set; }

        public Attendance AttendanceList { get; set; }

        #endregion



        public AttendacePage()
        {
            InitializeComponent();
            ViewModel = new AttendanceViewModel();
            // Runs after InitializeComponent because the search writes to LetterListView, which
            // exists only once the XAML is loaded.
            loadDefaulAttendance();
        }

        public void loadDefaulAttendance() {

            // The default range is the five days before today through today; for example, today
            // 06-10-2024 gives 06-05-2024 to 06-10-2024.
            string dateIni = DateTime.Today.AddDays(-5).ToString("MM-dd-yyyy");               
            string endDate = DateTime.Today.ToString("MM-dd-yyyy");


            searchList(dateIni,endDate);
        }

        public void searchAtttendance(object sender, EventArgs e)
        {           

            // Uses the from and to date pickers, formatted the same way as the default range.
            searchList(from.Date.ToString("MM-dd-yyyy"), to.Date.ToString("MM-dd-yyyy"));
        }


        private async void searchList(string initDate,string endDate)
        {

        
            try
            {

                if (App.isNetworkConnted)
                {
                    isVisibleItem(true);
                    // Clearing the source first keeps earlier rows off screen while the new
                    // request runs.
                    LetterListView.ItemsSource = null;

                    AttendanceList = await ViewModel.GetAttendace(initDate,endDate);
                    LetterListView.ItemsSource = AttendanceList.attendaceItemList;
                    isVisibleItem(false);
                }
                else
                {
                    isVisibleItem(false);
                    await Navigation.PushPopupAsync(new PopupDataSaved(MultiLanguage.Languages.ConnectionInternet, "noInternet.json"), true);
                    await Task.Delay(3000);
                    // The offline popup stays for three seconds, then every open popup is removed.
                    await Navigation.PopAllPopupAsync();
                }
            }
            catch (Exception) {

             
            }

            // Reached after either branch or a caught exception, so the loading indicator is
            // hidden.
            isVisibleItem(false);
        }

        public void isVisibleItem(bool flag)
        {
            // Replaces the whole BindingContext, so XAML bindings can only reach isVisibleImg.
            BindingContext = new { isVisibleImg = flag };
        }



    }

}
