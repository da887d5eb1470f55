/*
 * Keeps a signed-in employee in memory and uploads locally queued data whenever the device has
 * internet access. At startup a splash page is shown. decideNextPage loads the stored employee and
 * bus status into the static UserEmployee and opens the menu when an employee row exists. OnStart,
 * OnSleep and OnResume share one static stopwatch with a one-second timer, so Synchronize runs at
 * launch, on resume and about every ten seconds while the app is awake. Each sync posts symptom
 * reports, then scan locations, then records the connection time.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VelvoLio.Helpers;
using VelvoLio.Views;
using VelvoLio.Models;
using VelvoLio.Models.LocalDB;
using VelvoLio.Models.Covid;
using Xamarin.Essentials;
using System.Diagnostics;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
// Forms 5.0 no longer holds the Expander: it stands in its own assembly, which the XAML compiler reads
// only when this one references it.
[assembly: System.Runtime.CompilerServices.TypeForwardedTo(typeof(Xamarin.Forms.Expander))]

namespace VelvoLio
{
    public partial class App : Application
    {
        /// <summary>
        /// Seconds between syncs. The timer checks every second, so a sync starts on the first tick
        /// at or after 10 elapsed seconds.
        /// </summary>
        private const int defaultTimespan = 10;
        /// <summary>
        /// Set by the constructor overload that takes a path, before any page is built.
        /// </summary>
        public static string DatabaseLocation = string.Empty;
        /// <summary>
        /// Refreshed by checkConnection at the start of every Synchronize call.
        /// </summary>
        public static bool isNetworkConnted;
        /// <summary>
        /// Measures time since the last sync. Only a running stopwatch lets timer ticks sync, so
        /// stopping it pauses syncing.
        /// </summary>
        private static Stopwatch stopWatch = new Stopwatch();
        /// <summary>
        /// Assigned only by decideNextPage when a stored employee exists, so it stays null until
        /// then.
        /// </summary>
        public static UserData UserEmployee { get; set; }
        public static string defaulLanguage = string.Empty;
        public App()
        {
            InitializeComponent();
            MainPage = new NavigationPage(new Views.Splash());
        }

        public App(string databaseLocation)
        {
            // Stored before InitializeComponent so the path is already set when the splash page is
            // created.
            DatabaseLocation = databaseLocation;
            InitializeComponent();
            MainPage = new NavigationPage(new Views.Splash());
            try
            {
                // Any exception from setting the flag is ignored so startup still completes.
                Device.SetFlags(new string[] { "Expander_Experimental" });
            }
            catch (Exception e)
            {
            }
        }


        /// <summary>
        /// With no employee rows nothing happens and the splash page stays. With several rows each
        /// pass overwrites the same object, so the last row's values win; with two rows, the second
        /// row's name is kept.
        /// </summary>
        public async Task decideNextPage()
        {
            LocalDBHelpers<Employee_tbl> localDB = new LocalDBHelpers<Employee_tbl>();
            List<Employee_tbl> UserEmployee_ = await localDB.getActualEmployee();
            Employee user = new Employee();
            if (UserEmployee_.Count > 0)
            {
                foreach (Employee_tbl employee in UserEmployee_)
                {
                    user.id = employee.id;
                    user.name = employee.name;
                    user.departamento = employee.departamento;
                    user.puesto = employee.puesto;
                    user.supervisor = employee.supervisor;

                    user.clase = employee.clase;
                    user.supervisor_num__employees_id = employee.supervisor_num__employees_id;
                    user.site = employee.site;
                    user.team = employee.team;
                    user.shift = employee.shift;

                    user.building = employee.building;
                    user.fix_variable = employee.fix_variable;
                    user.offline_online = employee.offline_online;
                    user.group_1 = employee.group_1;
                    user.group_2 = employee.group_2;

                    user.name_dept = employee.name_dept;
                    user.department_1 = employee.id;
                    user.perm = employee.perm;
                    user.cost_center = employee.cost_center;
                    user.msg = employee.msg;


                }

                UserEmployee = new UserData();
                UserEmployee.employees = user;

                List<BusStatus_tbl> bus_up_tbl = await localDB.ReadBus();

                // As with employees, only the last bus row is kept. With no bus rows, bus_status
                // is left unset.
                foreach (BusStatus_tbl item in bus_up_tbl)
                {
                    Bus_Status bus_up = new Bus_Status
                    {
                        code = item.code,
                        title = item.title,
                        msg = item.message,

                    };
                    UserEmployee.bus_status = bus_up;
                }

                Current.MainPage = new Views.Menu.MenuItemPage();

            }

        }
        protected override void OnStart()
        {
            // Every defaultTimespan seconds while the app runs, check the network and synchronise.
            stopWatch.Start();
            // Returning true keeps the timer running for the app's lifetime. Ticks while the
            // stopwatch is stopped do nothing.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (stopWatch.IsRunning && stopWatch.Elapsed.TotalSeconds >= defaultTimespan)
                {
                    // Restarting before the sync makes the next interval count from the start of
                    // this sync, so syncs begin about 10, 20, 30 seconds in.
                    stopWatch.Restart();
                    Synchronize();
                }
                return true;
            });
            // Syncs once at launch instead of waiting for the first interval.
            Synchronize();
        }

        private async Task Synchronize()
        {
            // Each step is awaited, so symptoms, scans and the connection date are handled
            // strictly in that order and only while online.
            isNetworkConnted = checkConnection();
            if (isNetworkConnted)
            {
                await Save_AttendaceSymptoms();
                await Send_ScanLocation();
                await Save_LastConnetDate();
            }
        }

        public bool checkConnection()
        {

            // Only NetworkAccess.Internet counts as connected. Any other state skips the sync.
            var state = Connectivity.NetworkAccess;
            if (state == NetworkAccess.Internet)
            {
                return true;
            }
            return false;

        }

        protected override void OnSleep()
        {
            // Reset stops the stopwatch and zeroes it, so timer ticks during sleep do not sync.
            stopWatch.Reset();
        }

        protected override void OnResume()
        {
            // Restarts timing from zero after OnSleep's reset and syncs at once without waiting 10
            // seconds.
            stopWatch.Start();
            Synchronize();
        }

        private async Task Save_LastConnetDate()
        {

            {
                try
                {
                    // The text uses the device culture's short date and time formats.
                    LastConnect_tbl lastConnet = new LastConnect_tbl
                    {
                        lastConnet_dt = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString()

                    };

                    LocalDBHelpers<LastConnect_tbl> localDB = new LocalDBHelpers<LastConnect_tbl>();

                    // Deleting before saving leaves one row holding only the latest connection
                    // time. Errors are swallowed.
                    await localDB.deleteLastConnet();
                    await localDB.SaveLastConnet(lastConnet);
                }
                catch
                { }

            }
        }

        private async Task Save_AttendaceSymptoms()
        {

            {
                try
                {
                    LocalDBHelpers<AttendanceSymptoms_tbl> localDB = new LocalDBHelpers<AttendanceSymptoms_tbl>();
                    List<AttendanceSymptoms_tbl> attendanceSymptoms_tbl_list = await localDB.getAttendaceSymtoms();
                    foreach (AttendanceSymptoms_tbl item in attendanceSymptoms_tbl_list)
                    {
                        // remember_me is always sent as "on", whatever was stored.
                        AttendanceSymptoms popSymtom = new AttendanceSymptoms
                        {
                            employee_id = item.employee_id,
                            remember_me = "on",
                            name = item.name,
                            report_date = item.report_date,
                            location = item.location,
                            temperature = item.temperature,
                            notes = item.notes,
                            no_thermometer = item.no_thermometer

                        };
                        HttpHelper<AttendanceSymptoms> httpHelper = new HttpHelper<AttendanceSymptoms>();
                        // Reports posted before a failure stay stored too. With three queued and
                        // the second failing, the first is posted again on the next sync.
                        if (await httpHelper.PostSymtoms(popSymtom) != 200)
                            return;

                    }
                    // This runs only after every report was posted. If any post fails, the whole
                    // queue stays stored for the next attempt.
                    await localDB.deleteAttendanceSymptoms();
                }
                catch
                { }


            }
        }


        private async Task Send_ScanLocation()
        {
            try
            {
                LocalDBHelpers<ScanLocation_tbl> localDB = new LocalDBHelpers<ScanLocation_tbl>();
                // An exception from reading, sending or deleting ends the loop, and any rows not
                // yet deleted stay queued.
                List<ScanLocation_tbl> scanLocations = await localDB.Read();

                foreach (ScanLocation_tbl item in scanLocations)
                {
                    // Rows are removed one at a time once sent, so a scan that is not sent, or
                    // that the loop does not reach, stays queued.
                    if (await Send_Scan(item.Location))
                        await localDB.Delete(item);

                }

            }
            catch
            { }

        }

        public async Task<bool> Send_Scan(string location)
        {
            try
            {
                HttpHelper<ScanLocation> httpHelper = new HttpHelper<ScanLocation>();
                // A non-null reply counts as sent. Any exception is reported as false, so the
                // caller keeps that scan.
                return await httpHelper.PostLocation(location) != null;
            }
            catch
            {
                return false;
            }

        }

    }
}
