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

            await Task.WhenAll(
                splashImage.ScaleTo(3f, 6000)
            );
            await decideNextPage();
        }

        public async Task decideNextPage()
        {
            LocalDBHelpers<VelvoLio.Models.LocalDB.Employee_tbl> localDB = new LocalDBHelpers<VelvoLio.Models.LocalDB.Employee_tbl>();
            var emp = await localDB.getActualEmployee();
            Employee emp1 = new Employee();
           
            if(emp.Count > 0)
            {
                foreach (var item in emp)
                {
                    emp1.id = item.id;
                    emp1.name = item.name;
                    emp1.departamento = item.departamento;
                    emp1.puesto = item.puesto;
                    emp1.supervisor = item.supervisor;
                    emp1.clase = item.clase;
                    emp1.supervisor_num__employees_id = item.supervisor_num__employees_id;
                    emp1.site = item.site;
                    emp1.team = item.team;
                    emp1.shift = item.shift;
                    emp1.building = item.building;
                    emp1.fix_variable = item.fix_variable;
                    emp1.offline_online = item.offline_online;
                    emp1.group_1 = item.group_1;
                    emp1.group_2 = item.group_2;
                    emp1.name_dept = item.name_dept;
                    emp1.department_1 = item.department_1;
                    emp1.perm = item.perm;
                    emp1.cost_center = item.cost_center;
                    emp1.msg = item.msg;
                }

                App.UserEmployee = new UserData
                {
                    employees = emp1
                };

                var bus = await localDB.ReadBus();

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

                Application.Current.MainPage = new MenuItemPage();
            }
            else
                Application.Current.MainPage = new NavigationPage(new Login());
        }

    }
}
