/*
 * Loads vacation records through VacationViewModel each time the page appears, turns each record's
 * start date, days taken and days available from strings into display strings, and lists them. The
 * last record's available days are shown as the total. A busy indicator is shown during the load
 * and hidden both on success and on any exception, where an alert is shown instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelvoLio.Helpers.MultiLanguage;
using VelvoLio.ViewModels.HR;
using Xamarin.Forms;


namespace VelvoLio.Views.HR
{
    public partial class VacationPage : ContentPage
    {
        public VacationViewModel ViewModel { get; set; }

        public List<Vacations> VacationList { get; set; }

        public List<Vacations> tempList { get; set; }

        public VacationPage()
        {
            InitializeComponent();
            BindingContext = tempList ;

            
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                this.Indicator.IsEnabled = true;
                this.Indicator.IsRunning = true;
                this.Indicator.IsVisible = true;
                // A new view model is created on every appearance, so the data is fetched again
                // each time the page is shown.
                ViewModel = new VacationViewModel();
                BindingContext = ViewModel;
                await ViewModel.GetVacation();
                VacationList = new List<Vacations>();
                foreach (var v in ViewModel.vacationList)
                {
                    // TryParse results are ignored, so an unreadable date becomes
                    // DateTime.MinValue and an unreadable number becomes 0, and the record is
                    // still listed.
                    DateTime.TryParse(v.VA_FEC_INI, out var date);
                    float.TryParse(v.DIAS_TOMADOS, out var number);
                    float.TryParse(v.DIAS_DISPONIBLES, out var temp);
                    Vacations vacation = new Vacations() { Temp = temp.ToString(), Date = date.ToShortDateString(), Number = number.ToString() };
                    VacationList.Add(vacation);
                }
                WeatherForecastList.ItemsSource = VacationList;
                // Uses the last record's available days, so records with 12 then 7 show 7. An
                // empty list gives null, which falls back to "0".
                var availableDays = VacationList.Select(t => t.Temp).LastOrDefault() ?? "0";
                totaldeDias.Text = availableDays;

                this.Indicator.IsEnabled = false;
                this.Indicator.IsRunning = false;
                this.Indicator.IsVisible = false;
            }
            catch
            {
                // Any failure while fetching or building the list ends up here and is reported as
                // a connection problem.
                this.Indicator.IsEnabled = false;
                this.Indicator.IsRunning = false;
                this.Indicator.IsVisible = false;
                await DisplayAlert(Languages.Warning, Languages.ConnectionInternet, Languages.Ok);
            }
           
        }
    }
}
