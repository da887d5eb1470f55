/*
 * Shows a splash screen with a centred logo, then picks the first real page from locally stored
 * data. When the page appears, the logo grows for six seconds before decideNextPage runs. If the
 * local employee table has rows, their data is copied into App.UserEmployee, along with the stored
 * bus status, and the menu opens. Otherwise the login page opens inside a NavigationPage.
 */
using System;
using System.Threading.Tasks;
using VelvoLio.Helpers;
using VelvoLio.Models;
using VelvoLio.Views.Menu;
using Xamarin.Forms;

namespace VelvoLio.Views
{
    public class Splash : ContentPage
    {
        Image splashImage;

        public Splash()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            AbsoluteLayout mainStack = new AbsoluteLayout();

            splashImage = new Image
            {
                Source = "Dalbero_100x100",
                WidthRequest = 80,
                HeightRequest = 80,
            };

            // PositionProportional makes the 0.5, 0.5 position a fraction of the layout's size, so
            // the image sits in the centre. AutoSize takes its size from the 80x80 request.
            AbsoluteLayout.SetLayoutFlags(splashImage, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(splashImage,
                new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            mainStack.Children.Add(splashImage);
           
            BackgroundColor = Color.White;
            Content = mainStack;
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Waits for the single scale animation, from the current scale to 3 over 6000 ms, so
            // the page change below happens only after it ends.
            await Task.WhenAll(
                splashImage.ScaleTo(3f, 6000)
            );
            await decideNextPage();
        }

        public async Task decideNextPage()
        {
            LocalDBHelpers<VelvoLio.Models.LocalDB.Employee_tbl> localDB = new LocalDBHelpers<VelvoLio.Models.LocalDB.Employee_tbl>();
            var emp = await localDB.getActualEmployee();
            Employee employee = new Employee();
           
            // Any stored employee row counts as a signed-in user, and zero rows sends the user to
            // login.
            if(emp.Count > 0)
            {
                // Every pass overwrites the same Employee object, so with several rows only the
                // last row's values remain.
                foreach (var item in emp)
                {
                    employee.id = item.id;
                    employee.name = item.name;
                    employee.departamento = item.departamento;
                    employee.puesto = item.puesto;
                    employee.supervisor = item.supervisor;
                    employee.clase = item.clase;
                    employee.supervisor_num__employees_id = item.supervisor_num__employees_id;
                    employee.site = item.site;
                    employee.team = item.team;
                    employee.shift = item.shift;
                    employee.building = item.building;
                    employee.fix_variable = item.fix_variable;
                    employee.offline_online = item.offline_online;
                    employee.group_1 = item.group_1;
                    employee.group_2 = item.group_2;
                    employee.name_dept = item.name_dept;
                    employee.department_1 = item.department_1;
                    employee.perm = item.perm;
                    employee.cost_center = item.cost_center;
                    employee.msg = item.msg;
                }

                // UserData must exist before the bus loop, which writes its bus_status.
                App.UserEmployee = new UserData
                {
                    employees = employee
                };

                var bus = await localDB.ReadBus();

                // Like the employee loop, the last bus row wins, and with no rows bus_status is
                // not assigned here.
                foreach (var b in bus)
                {
                    Bus_Status Bus = new Bus_Status
                    {
                        code = b.code,
                        title = b.title,
                        msg = b.message
                    };

                    App.UserEmployee.bus_status = Bus;
                }

                // Replacing MainPage discards this splash page, so it cannot be navigated back to.
                Application.Current.MainPage = new MenuItemPage();
            }
            else
                Application.Current.MainPage = new NavigationPage(new Login());
        }

    }
}
