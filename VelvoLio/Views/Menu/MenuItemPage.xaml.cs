/*
 * Builds the master-detail shell shown after login, where each menu entry or button swaps the
 * detail pane for a new page in its own NavigationPage and closes the master pane. Four button
 * handlers also rebind the page through setColor, so one of four highlight colors is set and the
 * rest are transparent, next to the employee's name as title. Logout clears the static employee,
 * awaits destroyLogin on a new view model, then replaces the app's main page with a login page.
 * The constructor reads App.UserEmployee, so it must be set before this page is built.
 */
using VelvoLio.Helpers.MultiLanguage;
using VelvoLio.Models.System;
using VelvoLio.ViewModels;
using VelvoLio.Views.System;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoLio.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuItemPage : MasterDetailPage
    {
        public UserPageViewModel ViewModel { get; set; }
        public List<MenuItems> menuList {get; set; }

        public MenuItemPage()
        {
            // Hides the outer bar and back button, since each detail page gets its own
            // NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
            InitializeComponent();

            // logout is a named XAML element, so this line must follow InitializeComponent.
            logout.Clicked += Logout_Clicked;
            
            menuList = new List<MenuItems>();
            var covidItem = new MenuItems { Title = Languages.Covid, Icon = "covid19", TargetType = typeof(CovidSubMenuPage) };
            var hrItem = new MenuItems { Title = Languages.HumanResource, Icon = "hr_96x96", TargetType = typeof(RHSubMenuPage) };
            var profileItem = new MenuItems { Title = Languages.Profile, Icon = "profile_96x96", TargetType = typeof(EmployeeProfilePage) };
            var transportItem = new MenuItems { Title = "Transporte", Icon = "transporte_96x96", TargetType = typeof(TransportSubMenuPage) };
            var announcementItem = new MenuItems { Title = Languages.Announcement, Icon = "anuncios_96x96", TargetType = typeof(AnunciosSubMenuPage) };
            var sportsItem = new MenuItems { Title = "Deportes", Icon = "deportes_96x96", TargetType = typeof(SportsSubMenuPage) };
            var cafeteriaItem = new MenuItems { Title = "Cafeteria", Icon = "cafeteria_96x96", TargetType = typeof(CafeteriaSubMenuPage) };

            // Only these four entries go into menuList, in this order.
            menuList.Add(covidItem);
            menuList.Add(hrItem);
            menuList.Add(profileItem);
            menuList.Add(announcementItem);

            // The detail pane opens on the announcements page, but no announcement highlight is
            // set until a button calls setColor.
            Detail = new NavigationPage(new AnunciosSubMenuPage());

            // Title reads App.UserEmployee.employees.name, so a null user at this point throws a
            // NullReferenceException.
            BindingContext = new
            {
                covidColor = "",
                Icon = "https://cdn2.iconfinder.com/data/icons/user-interface-180/128/User-Interface-209-512.png",
                Title = App.UserEmployee.employees.name
            };
        }

        async void OnPreviousPageButtonClicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        void OnMenuItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = (MenuItems)e.SelectedItem;
            // Builds the page by reflection, so TargetType needs a public parameterless
            // constructor and must derive from Page for the cast.
            Type page = item.TargetType;

            if (page != null)
            {
                Detail = new NavigationPage((Page)Activator.CreateInstance(page));
                // Closes the master pane so the new detail page is visible.
                IsPresented = false;
            }
        }

        private async void Logout_Clicked(object sender, EventArgs e)
        {
            // The user is cleared first, and the main page is swapped only after destroyLogin
            // finishes.
            App.UserEmployee = null;
            ViewModel = new UserPageViewModel();
            BindingContext = ViewModel;
            await ViewModel.destroyLogin();
            App.Current.MainPage = new NavigationPage(new Login());
        }

        private async void covidPage(object sender, EventArgs e)
        {
            // Arguments are positional (covid, hr, profile, announcement), and the active one gets
            // #0CB3E3.
            setColor("#0CB3E3", "Transparent", "Transparent", "Transparent");

            Detail = new NavigationPage(new CovidSubMenuPage());
            IsPresented = false;
        }

        private async void HrPage(object sender, EventArgs e)
        {
            setColor("Transparent", "#0CB3E3", "Transparent", "Transparent");

            Detail = new NavigationPage(new RHSubMenuPage());
            IsPresented = false;
        }

        private async void ProfilePage(object sender, EventArgs e)
        {
            setColor("Transparent", "Transparent", "#0CB3E3", "Transparent");

            Detail = new NavigationPage(new EmployeeProfilePage());
            IsPresented = false;
        }

        private async void AnnouncementPage(object sender, EventArgs e)
        {
            setColor("Transparent", "Transparent", "Transparent", "#0CB3E3");

            Detail = new NavigationPage(new AnunciosSubMenuPage());
            IsPresented = false;
        }

        private void setColor(string covid, string hr, string profile, string annou)
        { 
            // Replaces the whole binding context, so Icon and Title are set again with the colors.
            // For example, HrPage gives Hrcolor "#0CB3E3" and the other three "Transparent".
            BindingContext = new 
            {
                covidColor = covid,
                Hrcolor = hr,
                Profilecolor = profile,
                Anncolor= annou,
                Icon = "https://cdn2.iconfinder.com/data/icons/user-interface-180/128/User-Interface-209-512.png",
                Title = App.UserEmployee.employees.name
            };
        }
    }

}
