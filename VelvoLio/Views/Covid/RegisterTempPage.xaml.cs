/*
 * Collects a health check made of a work location chosen with two buttons, a set of symptoms
 * toggled in a list, a slider temperature in Celsius or Fahrenheit, and a flag for when no
 * thermometer is available. OnAppearing builds a new view model and fills the symptom list. The
 * click and change handlers only update this page's string fields and colours. SaveTemp_Clicked
 * reads those fields, posts them through the view model, then resets location and symptoms. The
 * symptom selection is held as one comma-terminated string, so adding, removing and the exclusive
 * "no symptoms" entry are all done with string concatenation and Replace.
 */
using VelvoLio.Helpers;
using VelvoLio.Helpers.MultiLanguage;
using VelvoLio.Models.Covid;
using VelvoLio.ViewModels.Covid;
using VelvoLio.Views.Covid;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoLio.Views.Covid
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterTempPage : ContentPage
    {
        /// <summary>
        /// Replaced with a new instance each time the page appears; SaveTemp_Clicked uses it to
        /// post and to rebind the list.
        /// </summary>
        public Medical_symptomsViewModel ViewModel { get; set; }
        /// <summary>
        /// Selected symptom names, each followed by a comma, e.g. "Cough,Fever,". An empty string
        /// means nothing is selected and blocks saving.
        /// </summary>
        public string symtompsListSelect = "";
        /// <summary>
        /// Holds "Remote", "On-site" or empty; empty blocks saving.
        /// </summary>
        public string locationReturn = "";
        /// <summary>
        /// Text sent on save, always formatted with one decimal; the default matches the Celsius
        /// slider's starting value.
        /// </summary>
        public string currentTemperature = "36.0";
        /// <summary>
        /// Sent as "1" while the no-thermometer box is checked, otherwise "0".
        /// </summary>
        public string thermometer = "0";

        public bool disableRemote;
        public bool disableOnsite;


        public RegisterTempPage()
        {
            InitializeComponent();
            saveTemp.Clicked += SaveTemp_Clicked;

            // Both flags are set true here and not reassigned in this page, so the anonymous
            // objects bound in the click handlers carry true.
            disableRemote = true;
            disableOnsite = true;
            onSite.Clicked += OnSite_Clicked;
            remote.Clicked += Remote_Clicked;

            // Both buttons start in the unselected colour with black text; the selected look is
            // the other colour with white text.
            onSite.BackgroundColor = Color.FromHex("#E7FAD9");
            remote.BackgroundColor = Color.FromHex("#E7FAD9");

            onSite.TextColor = Color.Black;
            remote.TextColor= Color.Black;

        }

        /// <summary>
        /// Resets the On-site button's look, then marks Remote as chosen and stores "Remote". Each
        /// BindingContext assignment replaces the page's whole context, so afterwards the page is
        /// bound to an object holding only remoteEnable.
        /// </summary>
        private void Remote_Clicked(object sender, EventArgs e)
        {
            onSite.BackgroundColor = Color.FromHex("#E7FAD9");
            onSite.TextColor = Color.Black;

            locationReturn = "";
            BindingContext = new { onsiteEnable = this.disableRemote };
            remote.BackgroundColor = Color.FromHex("#56A90F");
            remote.TextColor = Color.White;
            locationReturn = "Remote";
            BindingContext = new { remoteEnable = this.disableOnsite };
        }

        /// <summary>
        /// Same steps as Remote_Clicked with the buttons swapped; ends with "On-site" stored and a
        /// context holding only onsiteEnable.
        /// </summary>
        private void OnSite_Clicked(object sender, EventArgs e)
        {
            remote.BackgroundColor = Color.FromHex("#E7FAD9");
            remote.TextColor = Color.Black;
            locationReturn = "";
            BindingContext = new { remoteEnable = this.disableOnsite };
            onSite.BackgroundColor = Color.FromHex("#56A90F"); 
            onSite.TextColor = Color.White;
            locationReturn = "On-site";
            BindingContext = new { onsiteEnable = this.disableRemote };
        }

        /// <summary>
        /// Clearing SelectedItem straight away keeps rows from staying selected, so selection is
        /// shown only by the label colours set in OnLabelClicked.
        /// </summary>
        void OnMenuItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var listView = (ListView)sender;
            listView.SelectedItem = null;
        }

        /// <summary>
        /// Toggles one symptom from a tapped label bound to a Symptom. "No symptoms" is exclusive:
        /// choosing it clears every other label and the string, and choosing any other symptom
        /// first removes it.
        /// </summary>
        private void OnLabelClicked(object sender, EventArgs e)
        {
            try
            {
                var label = (Label)sender;
                string selectedItem = ((Symptom)label.BindingContext).name;
                // Already selected: remove its "name," entry, so "Cough,Fever," minus Fever gives
                // "Cough,".
                if (symtompsListSelect.Contains(selectedItem))
                {
                    symtompsListSelect = symtompsListSelect.Replace(selectedItem + ",", "");
                    label.BackgroundColor = Color.Transparent;
                }
                else
                {
                    var listItems = this.navigationDrawerList.TemplatedItems;
                    if (selectedItem.ToLower() == "No symptoms / Sin Síntomas".ToLower())
                    {
                        // Walks the list's cells and finds each row's label by name, leaving the
                        // highlight only on the "no symptoms" label.
                        foreach (Cell itemC in listItems)
                        {
                            Label _symptomp = (Label)((ViewCell)itemC).View.FindByName("lblSymtomp");

                            if (_symptomp.Text.ToLower() == "No symptoms / Sin Síntomas".ToLower())
                            {
                                _symptomp.BackgroundColor = Color.FromHex("#A5F3E3");
                            }
                            else
                            {
                                _symptomp.BackgroundColor = Color.Transparent;
                            }
                        }
                        // Overwrites the whole selection, e.g. "Cough,Fever," becomes "No symptoms
                        // / Sin Síntomas,".
                        symtompsListSelect = selectedItem + ",";
                    }
                    else
                    {
                        // Finds the "no symptoms" row and drops its entry before the new symptom
                        // is added; the loop stops at the first match.
                        foreach (Cell itemC in listItems)
                        {
                            Label _symptomp = (Label)((ViewCell)itemC).View.FindByName("lblSymtomp");

                            if (_symptomp.Text.ToLower() == "No symptoms / Sin Síntomas".ToLower())
                            {
                                symtompsListSelect = symtompsListSelect.Replace(_symptomp.Text + ",", "");
                                _symptomp.BackgroundColor = Color.Transparent;
                                break;
                            }
                        }
                        // Appends with a trailing comma, so "Cough," plus Fever gives
                        // "Cough,Fever,".
                        symtompsListSelect = symtompsListSelect + selectedItem + ",";
                        label.BackgroundColor = Color.FromHex("#A5F3E3");

                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Checks location, then symptoms, warning and stopping at the first empty one; otherwise
        /// posts and resets.
        /// </summary>
        private async void SaveTemp_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(locationReturn))
            {
                await DisplayAlert(Languages.Warning, Languages.InvalidLocation, Languages.Ok);
                return;
            }
            if (string.IsNullOrEmpty(symtompsListSelect))
            {
                await DisplayAlert(Languages.Warning, Languages.InvalidSymptoms, Languages.Ok);
                return;
            }
            // Setting ItemsSource to null before reassigning makes the list rebind its cells, so
            // label colours from the previous selection are not kept.
            navigationDrawerList.ItemsSource = null;
            navigationDrawerList.ItemsSource = ViewModel.symptomsList;
            await ViewModel.PostSymtoms(locationReturn, currentTemperature, symtompsListSelect,thermometer);
            DependencyService.Get<IMessageAlert>().LongAlert(Languages.DataSaved);

            symtompsListSelect = "";
            // Taken from the slider's current position rather than a default, so the next entry
            // starts from the same reading.
            currentTemperature = temperature.Value.ToString("0.0");
            locationReturn = "";
            onSite.BackgroundColor = Color.FromHex("#E7FAD9");
            remote.BackgroundColor = Color.FromHex("#E7FAD9");

            onSite.TextColor = Color.Black;
            remote.TextColor = Color.Black;
            BindingContext = new { remoteEnable = true, onsiteEnable =true};
            await this.DisplayAlert("", Languages.DataSaved, Languages.Ok);
        }

        /// <summary>
        /// Any failure while building the view model or loading symptoms shows the connectivity
        /// warning instead of leaving the exception unhandled.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                ViewModel = new Medical_symptomsViewModel();
                BindingContext = ViewModel;
                await ViewModel.Symptoms();
                navigationDrawerList.ItemsSource = ViewModel.symptomsList;
            }
            catch
            {
                await DisplayAlert(Languages.Warning, Languages.SynchronizeInternet, Languages.Ok);
            }
            
        }

        /// <summary>
        /// Copies the slider value into the label and currentTemperature and turns the label red at
        /// fever level: 100.4 when the switch selects Fahrenheit, 38.0 otherwise (100.4°F equals
        /// 38°C). Rounding to one decimal first means 37.96 counts as 38.0.
        /// </summary>
        private void temperature_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            var newValue = sender as Slider;
            lblTemperature.Text = newValue.Value.ToString("0.0") + "°";
            currentTemperature = newValue.Value.ToString("0.0");
            if (ShitchToggle.IsToggled)
            {
                if (Math.Round(temperature.Value, 1) >= 100.4)
                {
                    lblTemperature.TextColor =Color.Red;
                }
                else
                {
                    lblTemperature.TextColor = Color.Green;
                }
            }
            else
            {
                if (Math.Round(temperature.Value, 1) >= 38.0)
                {
                    lblTemperature.TextColor = Color.Red;
                }
                else
                {
                    lblTemperature.TextColor = Color.Green;
                }
            }
        }

        /// <summary>
        /// Switches scales. The Fahrenheit bounds 93.2–107.6 and start 96.8 are Celsius 34–42 and
        /// 36 converted. Setting Value fires temperature_ValueChanged, which refreshes the label
        /// and currentTemperature.
        /// </summary>
        private void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            if (e.Value)
            { 
                lblMinimum.Text = "93.2°";
                lblMaximum.Text = "107.6°";
                // Maximum is raised before Minimum, because a slider's minimum may not exceed its
                // maximum, and 93.2 would exceed the old maximum of 42.
                temperature.Maximum =107.6;
                temperature.Minimum = 93.2;
                temperature.Value = 96.8;
            }
            else
            {
                lblMinimum.Text = "34°";
                lblMaximum.Text = "42°";
                // Here Minimum is lowered first for the same reason, so setting Maximum to 42
                // never falls below the old 93.2 minimum.
                temperature.Minimum = 34.0;
                temperature.Maximum = 42.0; 
                temperature.Value = 36.0;
            }
               
        }

        /// <summary>
        /// Only sets the flag and the label highlight; the slider temperature is still sent with it
        /// on save.
        /// </summary>
        private void cbTemperaturaNoDisponible_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (cbTemperaturaNoDisponible.IsChecked)
            {
                this.lblTemperaturaNoDisponible.BackgroundColor = Color.FromHex("#A5F3E3");
                thermometer = "1";
            }
            else
            {
                this.lblTemperaturaNoDisponible.BackgroundColor = Color.Transparent;
                thermometer = "0";
            }
        }
    }
}
