/*
 * Signs an employee in and publishes the result through App.UserEmployee, either online against
 * the HR portal or offline against a locally cached copy. Online, Login requests the user data,
 * caches the employee record with a salted password hash, the first emergency contact and the bus
 * status, then refreshes the stored symptom list; any failure leaves App.UserEmployee null.
 * LoginOffline checks the cached employees for a matching id and password hash and restores the
 * bus status from its table. destroyLogin deletes the cached employee, after which offline login
 * finds no match.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using VelvoLio.Models;
using Newtonsoft.Json;
using System.Threading.Tasks;
using VelvoLio.Services;
using Xamarin.Forms.Internals;
using VelvoLio.Helpers;

namespace VelvoLio.ViewModels
{
    public class UserPageViewModel : BaseViewModel
    {
        public ICommand LoginCommand { get; set; }
        public UserPageViewModel()
        {

        }

        /// <summary>
        /// Every cached row is checked; a matching row copies its fields into employee, so if
        /// several rows match, the last one wins.
        /// </summary>
        public async Task LoginOffline(string userID, string password)
        {
            LocalDBHelpers<Models.LocalDB.Employee_tbl> localDB = new LocalDBHelpers<Models.LocalDB.Employee_tbl>();
            List<Models.LocalDB.Employee_tbl> employeedb_tbl = await localDB.getActualEmployee();
            var employee = new Employee();
            for (int i = 0; i < employeedb_tbl.Count; i++)
            {
                // A row is skipped unless both its id equals userID and the password verifies
                // against its stored hash.
                if (employeedb_tbl[i].id != userID || !PasswordMatches(password, employeedb_tbl[i].password_hash))
                    continue;
                employee.id = employeedb_tbl[i].id;
                employee.name = employeedb_tbl[i].name;
                employee.departamento = employeedb_tbl[i].departamento;
                employee.puesto = employeedb_tbl[i].puesto;
                employee.supervisor = employeedb_tbl[i].supervisor;
                employee.clase = employeedb_tbl[i].clase;
                employee.supervisor_num__employees_id = employeedb_tbl[i].supervisor_num__employees_id;
                employee.site = employeedb_tbl[i].site;
                employee.team = employeedb_tbl[i].team;
                employee.shift = employeedb_tbl[i].shift;
                employee.building = employeedb_tbl[i].building;

                employee.fix_variable = employeedb_tbl[i].fix_variable;
                employee.offline_online = employeedb_tbl[i].offline_online;
                employee.group_1 = employeedb_tbl[i].group_1;
                employee.group_2 = employeedb_tbl[i].group_2;
                employee.name_dept = employeedb_tbl[i].name_dept;
                employee.department_1 = employeedb_tbl[i].department_1;

                employee.perm = employeedb_tbl[i].perm;
                employee.cost_center = employeedb_tbl[i].cost_center;
                employee.msg = employeedb_tbl[i].msg;
            }
            // employee.id stays null when no row matched, which marks the offline login as failed.
            if (employee.id == null)
            {
                App.UserEmployee = null;
            }
            else
            {
                App.UserEmployee = new UserData();
                App.UserEmployee.employees = employee;
                // Bus status rows are read through the employee table helper; each row overwrites
                // the previous one, and with no rows bus_status is not assigned here.
                var list_getBus = await localDB.ReadBus();
                foreach (var item in list_getBus)
                {
                    var busStatus = new Bus_Status()
                    {
                        code = item.code,
                        title = item.title,
                        msg = item.message
                    };
                    App.UserEmployee.bus_status = busStatus;
                }
            }
        }

        public async Task Login(string userID, string password)
        {
            try
            {
                // The user id and password travel in the query string, each escaped with
                // Uri.EscapeDataString.
                String url = "http://hr-portal.example/andon/v2/?c=Employees&m=view&id=" + Uri.EscapeDataString(userID) + "&ppp=" + Uri.EscapeDataString(password) + "&_data=json";

                HttpHelper<UserData> httpHelper = new HttpHelper<UserData>();
                var results = await httpHelper.GetRestServiceDataAsync(url);

                // When employees is null no employee row is cached, but contacts and bus status
                // are still processed below.
                if (results.employees != null)
                {

                    // A msg containing "incorrecto" marks rejected credentials. The response is
                    // still published to App.UserEmployee, but the method returns early and skips
                    // all caching and the symptom refresh. A null msg throws and ends in the
                    // catch.
                    if (results.employees.msg.Contains("incorrecto"))
                    {
                        App.UserEmployee = results;
                        return;
                    }
                    else
                    {
                        // The cached row keeps a salted hash instead of the password, which
                        // LoginOffline later verifies.
                        Models.LocalDB.Employee_tbl Newemployee = new Models.LocalDB.Employee_tbl
                        {
                            id = results.employees.id,
                            name = results.employees.name,
                            departamento = results.employees.departamento,
                            puesto = results.employees.puesto,
                            supervisor = results.employees.supervisor,
                            clase = results.employees.clase,
                            supervisor_num__employees_id = results.employees.supervisor_num__employees_id,
                            site = results.employees.site,
                            team = results.employees.team,
                            shift = results.employees.shift,
                            building = results.employees.building,
                            fix_variable = results.employees.fix_variable,
                            offline_online = results.employees.offline_online,
                            group_1 = results.employees.group_1,
                            group_2 = results.employees.group_2,
                            name_dept = results.employees.name_dept,
                            department_1 = results.employees.department_1,
                            perm = results.employees.perm,
                            cost_center = results.employees.cost_center,
                            msg = results.employees.msg,
                            password_hash = PasswordHash(password),
                        };
                        LocalDBHelpers<Models.LocalDB.Employee_tbl> localDB = new LocalDBHelpers<Models.LocalDB.Employee_tbl>();
                        // The table is cleared before saving, so it holds just the latest
                        // signed-in employee.
                        await localDB.deleteEmployee();
                        await localDB.UserSave(Newemployee);
                    }

                }

                // Only the first contact is cached. A null contacts array throws, and the catch
                // then treats the whole login as failed.
                if (results.contacts.Length > 0)
                {

                    Models.LocalDB.Contact_tbl newContact = new Models.LocalDB.Contact_tbl
                    {
                        CB_CODIGO = results.contacts[0].CB_CODIGO,
                        PRETTYNAME = results.contacts[0].PRETTYNAME,
                        EMP_PHONE = results.contacts[0].EMP_PHONE,
                        NAME_CONT = results.contacts[0].NAME_CONT,
                        CON_PHONE = results.contacts[0].CON_PHONE,
                        RELATIONSHIP = results.contacts[0].RELATIONSHIP  
                    };
                   
                    LocalDBHelpers<Models.LocalDB.Contact_tbl> localDB = new LocalDBHelpers<Models.LocalDB.Contact_tbl>();
                    await localDB.deleteContactTable();
                    await localDB.ContactSaveTable(newContact);

                }



                    if (results.bus_status != null)
                    { 

                    Models.LocalDB.BusStatus_tbl newBusStatus = new Models.LocalDB.BusStatus_tbl
                    {
                        code = results.bus_status.code,
                        title = results.bus_status.title,
                        message = results.bus_status.msg,
                    };
                    LocalDBHelpers<Models.LocalDB.BusStatus_tbl> localDB = new LocalDBHelpers<Models.LocalDB.BusStatus_tbl>();
                    await localDB.deleteBustStatusTable();
                    await localDB.BusStatusSaveTable(newBusStatus);
                }

                // The user is published before the symptom refresh, so if SaveSymtompsLocal
                // throws, the catch resets App.UserEmployee to null and the login counts as
                // failed.
                App.UserEmployee = results;

                //Guardar syntompsLocal

                var symptoms = new ViewModels.Covid.Medical_symptomsViewModel();
                await symptoms.SaveSymtompsLocal();
            }
            catch
            {
                App.UserEmployee = null;
            }
        }

        // The password is kept only as a salted PBKDF2 hash, "salt:hash" in base 64, for the offline login.
        static string PasswordHash(string password, byte[] salt = null)
        {
            // A new 16-byte random salt is drawn only when none is passed; verification passes in
            // the salt stored with the hash.
            if (salt == null)
                using (var random = RandomNumberGenerator.Create())
                    random.GetBytes(salt = new byte[16]);
            // Rfc2898DeriveBytes runs 10000 iterations with this constructor's default HMAC-SHA1
            // and yields 20 bytes. A 16-byte salt encodes to 24 base64 characters and the 20-byte
            // hash to 28, so the stored text is 53 characters including the colon.
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, salt, 10000))
                return Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(pbkdf2.GetBytes(20));
        }

        /// <summary>
        /// The salt is taken from the text before the colon and the full string is recomputed and
        /// compared. A null hash returns false, while text that is not valid base64 throws
        /// FormatException to the caller.
        /// </summary>
        static bool PasswordMatches(string password, string hash) =>
            hash != null && PasswordHash(password, Convert.FromBase64String(hash.Split(':')[0])) == hash;

        /// <summary>
        /// Only the employee table is cleared; cached contacts, bus status and symptoms stay in
        /// place.
        /// </summary>
        public async Task destroyLogin()
        {
            LocalDBHelpers<Models.LocalDB.Employee_tbl> localDB = new LocalDBHelpers<Models.LocalDB.Employee_tbl>();
            await localDB.deleteEmployee();
        }

    }
}
