/*
 * Exposes each localized UI string as a static property that reads the matching entry of the
 * generated Resources.Resource class. The static constructor runs once, before the first property
 * is read. It asks the platform's ILocalize service for a CultureInfo built from
 * App.defaulLanguage, assigns that culture to the resource class and applies it as the locale, so
 * later reads return text in that language. The getters hold no state of their own; each read goes
 * back to Resources.Resource at the moment it is made.
 */
using VelvoLio.Resources;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace VelvoLio.Helpers.MultiLanguage
{
    public class Languages
    {
        /// <summary>
        /// Runs exactly once per app domain. A later change to App.defaulLanguage does not re-run
        /// it. If DependencyService has no ILocalize registered, the null reference surfaces as a
        /// TypeInitializationException on the first property access, and every later access fails
        /// the same way.
        /// </summary>
        static Languages(){
            // Reads App.defaulLanguage at that single moment; whatever value it holds then fixes
            // the culture used by the lines below.
            CultureInfo ci = DependencyService.Get<ILocalize>().GetCurrentCultureInfo(App.defaulLanguage);
            Resources.Resource.Culture = ci; //set the RESX for resource localization
            DependencyService.Get<ILocalize>().SetLocale(ci); // set the Thread for locale-aware methods
        }

        /// <summary>
        /// Every getter below follows this pattern. Nothing is cached here, so if Resource.Culture
        /// is reassigned elsewhere, the next read returns text for the new culture.
        /// </summary>
        public static String AppName
        {
            get { return Resources.Resource.AppName; }
        }
        public static String EmployeerIdPlaceholder
        {
            get { return Resources.Resource.EmployeerIdPlaceholder; }
        }
        /// <summary>
        /// Property names match resource keys exactly, spelling included. Renaming one needs the
        /// same change to the key, or the call into Resources.Resource no longer compiles.
        /// </summary>
        public static String ForwordPassword
        {
            get { return Resources.Resource.ForwordPassword; }
        }

        public static String PasswordPlaceholder
        {
            get { return Resources.Resource.PasswordPlaceholder; }
        }
        public static String Login
        {
            get { return Resources.Resource.Login; }
        }
        /// <summary>
        /// This and the next two entries are error texts. Like every entry, each one comes from the
        /// resource file for the culture set above, and the generated class falls back to the
        /// neutral resources when that culture lacks a key.
        /// </summary>
        public static String UserError
        {
            get { return Resources.Resource.UserError; }
        }
        public static String PasswordError
        {
            get { return Resources.Resource.PasswordError; }
        }

        public static String UserNotFound
        {
            get { return Resources.Resource.UserNotFound; }
        }

        public static String Language
        {
            get { return Resources.Resource.Language; }
        }
        /// <summary>
        /// From here the entries cover section and menu labels. To add one, add a key to the
        /// resource file and a getter that reads the same-named property.
        /// </summary>
        public static String Covid
        {
            get { return Resources.Resource.Covid; }
        }
        public static String Locations
        {
            get { return Resources.Resource.Locations; }
        }
        public static String Temperature
        {
            get { return Resources.Resource.Temperature; }
        }
        public static String BadgeAccess
        {
            get { return Resources.Resource.BadgeAccess; }
        }
        public static String HumanResource
        {
            get { return Resources.Resource.HumanResource; }
        }

        public static String Profile
        {
            get { return Resources.Resource.Profile; }
        }
        public static String Logout
        {
            get { return Resources.Resource.Logout; }
        }
        public static String QrScann
        {
            get { return Resources.Resource.QrScann; }
        }
        /// <summary>
        /// A string read at call time, so a binding that captured its value earlier keeps the old
        /// text until it reads again.
        /// </summary>
        public static String TempConvertion
        {
            get { return Resources.Resource.TempConvertion; }
        }
        public static String NoTemperature
        {
            get { return Resources.Resource.NoTemperature; }
        }
        public static String LocationOptions
        {
            get { return Resources.Resource.LocationOptions; }
        }
        public static String Symptoms
        {
            get { return Resources.Resource.Symptoms; }
        }
        public static String Save
        {
            get { return Resources.Resource.Save; }
        }
        public static String OnSite
        {
            get { return Resources.Resource.OnSite; }
        }
        public static String Remote
        {
            get { return Resources.Resource.Remote; }
        }
        /// <summary>
        /// Warning, InvalidLocation and the entries after it are message texts looked up the same
        /// way; a value missing from the current culture comes from the neutral file.
        /// </summary>
        public static String Warning
        {
            get { return Resources.Resource.Warning; }
        }
        public static String InvalidLocation
        {
            get { return Resources.Resource.InvalidLocation; }
        }
        public static String InvalidSymptoms
        {
            get { return Resources.Resource.InvalidSymptoms; }
        }
        public static String DataSaved
        {
            get { return Resources.Resource.DataSaved; }
        }
        public static String Ok
        {
            get { return Resources.Resource.Ok; }
        }

        /// <summary>
        /// Connection-related texts read through unchanged from the resource class.
        /// </summary>
        public static String ConnectionInternet
        {
            get { return Resources.Resource.ConnectionInternet; }
        }

        public static String SynchronizeInternet
        {
            get { return Resources.Resource.SynchronizeInternet; }
        }

        /// <summary>
        /// The vacation and profile labels that follow read the same resource class; none of them
        /// adds formatting or logic.
        /// </summary>
        public static String Vacations
        {
            get { return Resources.Resource.Vacations; }
        }
        public static String AvailableDays
        {
            get { return Resources.Resource.AvailableDays; }
        }

        public static String Date
        {
            get { return Resources.Resource.Date; }
        }

        public static String Position
        {
            get { return Resources.Resource.Position; }
        }

        public static String Shift
        {
            get { return Resources.Resource.Shift; }
        }
        public static String Department
        {
            get { return Resources.Resource.Department; }
        }
        public static String Building
        {
            get { return Resources.Resource.Building; }
        }

        public static String Supervisor
        {
            get { return Resources.Resource.Supervisor; }
        }

        /// <summary>
        /// The contact labels below share the same rule: their text depends only on the culture
        /// fixed in the static constructor.
        /// </summary>
        public static String EmergencyContact
        {
            get { return Resources.Resource.EmergencyContact; }
        }
        public static String Name
        {
            get { return Resources.Resource.Name; }
        }

        public static String Phone
        {
            get { return Resources.Resource.Phone; }
        }

        public static String Relationship
        {
            get { return Resources.Resource.Relationship; }
        }

        public static String MyPhone
        {
            get { return Resources.Resource.MyPhone; }
        }

        public static String Error
        {
            get { return Resources.Resource.Error; }
        }

        public static String ContactSaved
        {
            get { return Resources.Resource.ContactSaved; }
        }

        /// <summary>
        /// The key is spelled InvalidaName in the resources, and this property must match it
        /// exactly.
        /// </summary>
        public static String InvalidaName
        {
            get { return Resources.Resource.InvalidaName; }
        }

        public static String Invalidphone
        {
            get { return Resources.Resource.Invalidphone; }
        }

        public static String InvalidRelationShip
        {
            get { return Resources.Resource.InvalidRelationShip; }
        }

        public static String ErrorSaved
        {
            get { return Resources.Resource.ErrorSaved; }
        }
        public static String InvalidQR
        {
            get { return Resources.Resource.InvalidQR; }
        }

        public static String Holidays
        {
            get { return Resources.Resource.Holidays; }
        }


        /// <summary>
        /// Attendance and search labels; Hrs, OverTime and Week below are also plain resource reads
        /// with no number formatting here.
        /// </summary>
        public static String Attendance
        {
            get { return Resources.Resource.Attendance; }
        }

        public static String SearchTittle
        {
            get { return Resources.Resource.SearchTittle; }
        }

        public static String Requests
        {
            get { return Resources.Resource.Requests; }
        }

        public static String RequestPickerTitle
        {
            get { return Resources.Resource.RequestPickerTitle; }
        }

        public static String From
        {
            get { return Resources.Resource.From; }
        }

        public static String To
        {
            get { return Resources.Resource.To; }
        }

        public static String BtnSearch
        {
            get { return Resources.Resource.BtnSearch; }
        }

        public static String AttendanceList
        {
            get { return Resources.Resource.AttendanceList; }
        }

        public static String Entry
        {
            get { return Resources.Resource.Entry; }
        }

        public static String Exit
        {
            get { return Resources.Resource.Exit; }
        }

        public static String Hrs
        {
            get { return Resources.Resource.Hrs; }
        }

        public static String OverTime
        {
            get { return Resources.Resource.OverTime; }
        }

        public static String Week
        {
            get { return Resources.Resource.Week; }
        }

        /// <summary>
        /// Payroll texts. PayrollMessage is returned as stored, with no placeholders filled in by
        /// this class.
        /// </summary>
        public static String Payroll
        {
            get { return Resources.Resource.Payroll; }
        }

        public static String Note
        {
            get { return Resources.Resource.Note; }
        }

        public static String PayrollMessage
        {
            get { return Resources.Resource.PayrollMessage; }
        }


        /// <summary>
        /// Letter-related labels follow. SelectLeter and LettertListTitle keep their keys'
        /// spelling.
        /// </summary>
        public static String Damaged
        {
            get { return Resources.Resource.Damaged; }
        }

        public static String Lost
        {
            get { return Resources.Resource.Lost; }
        }

        public static String SelectLeter
        {
            get { return Resources.Resource.SelectLeter; }
        }

        public static String Motive
        {
            get { return Resources.Resource.Motive; }
        }
        public static String Letter
        {
            get { return Resources.Resource.Letter; }
        }
        public static String Details
        {
            get { return Resources.Resource.Details; }
        }

        public static String LettertListTitle
        {
            get { return Resources.Resource.LettertListTitle; }
        }

        /// <summary>
        /// The last entry. Any new string follows the same one-line getter pattern.
        /// </summary>
        public static String Announcement
        {
            get { return Resources.Resource.Announcement; }
        }
    }
}
