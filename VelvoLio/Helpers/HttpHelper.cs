/*
 * Wraps remote HTTP calls for the app. A generic GET deserializes a JSON response into the class's
 * type argument, and a second GET turns its JSON into a ScanLocation. Three posts send data out:
 * attendance symptoms as a form, the signed-in user's first emergency contact as a form, and a
 * Letter as JSON. When the app is offline, the contact is written to the local SQLite Contact
 * table instead of being posted. Each call creates and disposes its own HttpClient. Apart from the
 * generic GET, every method wraps its work in a catch-all and reports the outcome as null, 200 or
 * 400 instead of throwing.
 */
using VelvoLio.Models.Covid;
using VelvoLio.Models.HR;
using VelvoLio.Models.LocalDB;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace VelvoLio.Helpers
{
    /// <summary>
    /// The type argument T is used only by GetRestServiceDataAsync; the other methods work on fixed
    /// model types whatever T is.
    /// </summary>
    public class HttpHelper<T>
    {
        /// <summary>
        /// Has no try/catch, so a bad URI, a network failure, a non-2xx status or malformed JSON
        /// all reach the caller as exceptions.
        /// </summary>
        public async Task<T> GetRestServiceDataAsync(string serviceAddress)
        {
            using (var client = new HttpClient())
            {
                // The full address is set as the base address, and that same Uri is then
                // requested, so the caller passes the complete URL including any query string.
                client.BaseAddress = new Uri(serviceAddress);

                var response = await client.GetAsync(client.BaseAddress);
                // Throws HttpRequestException for any non-2xx status, so only a successful body is
                // deserialized.
                response.EnsureSuccessStatusCode();

                var content = await response.Content.ReadAsStringAsync();
                // Json.NET returns default(T) for an empty or "null" body; for a reference type
                // that is null.
                return JsonConvert.DeserializeObject<T>(content);
            }
         }

        /// <summary>
        /// Issues a GET, not a POST, and has three outcomes. A non-success status or any transport
        /// exception returns null. A success with unparsable or "null" JSON returns an empty
        /// ScanLocation. Otherwise it returns the parsed object.
        /// </summary>
        public async Task<ScanLocation> PostLocation(string url)
        {
            try
            {
                using (var client = new HttpClient())
                {
                    client.BaseAddress = new Uri(url);
                    HttpResponseMessage messge = await client.GetAsync(url);
                    if(messge.IsSuccessStatusCode)
                    {
                        string data = await messge.Content.ReadAsStringAsync();
                        try
                        {
                            // The inner catch and the ?? fallback both yield a fresh ScanLocation,
                            // so a reachable server never produces null from this branch.
                            return  JsonConvert.DeserializeObject<ScanLocation>(data) ?? new ScanLocation();
                        }
                        catch
                        {
                            return new ScanLocation();
                        }
                    }
                }
                // Reached only when the status code was not successful.
                return null;
            }
            catch 
            {
                return null;
            }
        }

        /// <summary>
        /// Returns 200 once the form post succeeds, or 400 for any failure. That includes a non-2xx
        /// status and a NullReferenceException from calling ToString on a null field of the
        /// attendance object.
        /// </summary>
        public async Task<int> PostSymtoms(AttendanceSymptoms attendance)
        {
            try
            {
                string url = "http://portal.example/andon/v2/?c=Attendance&m=add";

                // Builds the form-encoded body. attendance_types and action are fixed values;
                // every other field is the string form of the matching property on the argument.
                var values = new Dictionary<string, string>
           {
            { "employees_id", attendance.employee_id.ToString() },
            { "remember_me", attendance.remember_me.ToString()  },

           { "name", attendance.name.ToString() },
           { "report_date", attendance.report_date.ToString() },
           { "location", attendance.location.ToString() },
           { "temperature", attendance.temperature.ToString() },
           { "notes", attendance.notes.ToString() },
           { "no_thermometer", attendance.no_thermometer.ToString() },
           { "attendance_types", "10" },
           { "action", "Save" }
            };
                using (var client = new HttpClient())
                {
                    var content = new FormUrlEncodedContent(values);
                    var response = await client.PostAsync(url, content);
                    // A non-2xx status throws here and becomes 400 in the catch, so 200 means the
                    // server accepted the post.
                    response.EnsureSuccessStatusCode();
                    var responseString = await response.Content.ReadAsStringAsync();
                }
                return 200;
            }
            catch 
            {
                return 400;
            }
        }

        /// <summary>
        /// Always sends or stores contacts[0] only. An empty contacts list throws, and so does a
        /// null UserEmployee, employees or contacts, and each of these becomes 400.
        /// </summary>
        public async Task<int> PostContact()
        {
            try
            {
                // The global connectivity flag chooses the path: online posts to the server,
                // offline writes one row to the local Contact table.
                if(App.isNetworkConnted)
                { 
                    string url = "http://portal.example/andon/v2/?c=Employees&m=update_contacts&_data=json";

                    var values = new Dictionary<string, string>
                    {
                        { "CB_CODIGO", App.UserEmployee.employees.id },
                        { "PRETTYNAME", App.UserEmployee.contacts[0].PRETTYNAME},
                        {"EMP_PHONE", App.UserEmployee.contacts[0].EMP_PHONE},
                        { "NAME_CONT", App.UserEmployee.contacts[0].NAME_CONT },
                        { "CON_PHONE", App.UserEmployee.contacts[0].CON_PHONE },
                       { "RELATIONSHIP", App.UserEmployee.contacts[0].RELATIONSHIP},
   
                    };
                    using (var client = new HttpClient())
                    {
                    var content = new FormUrlEncodedContent(values);
                    var response = await client.PostAsync(url, content);
                    response.EnsureSuccessStatusCode();
                    var responseString = await response.Content.ReadAsStringAsync();
                    }
                }
                else
                {
                    // Maps the same six values sent in the online form onto a Contact_tbl row. Its
                    // id is left unset, so ContactSaveTable inserts rather than updates.
                    Contact_tbl newContact = new Contact_tbl
                    {
                        CB_CODIGO = App.UserEmployee.employees.id,
                        PRETTYNAME = App.UserEmployee.contacts[0].PRETTYNAME,
                        EMP_PHONE = App.UserEmployee.contacts[0].EMP_PHONE,
                        NAME_CONT = App.UserEmployee.contacts[0].NAME_CONT,
                        CON_PHONE = App.UserEmployee.contacts[0].CON_PHONE,
                        RELATIONSHIP= App.UserEmployee.contacts[0].RELATIONSHIP,
                    };

                    LocalDBHelpers<Contact_tbl> localDB = new LocalDBHelpers<Contact_tbl>();
                    // Clearing first keeps the table at a single row, so getContactList afterwards
                    // returns only this contact.
                    await localDB.deleteContactTable();                      //save the new information erasing all last informaiton because it is just one register
                    // The returned task is not awaited, so 200 is returned without waiting for the
                    // insert, and an insert exception does not reach the catch below.
                    localDB.ContactSaveTable(newContact);
                }
              return 200;
            }
            catch
            {
                return 400;
            }
        }

        public async Task<int> PostLetter(Letter letter)
        {
            try
            {
                string url = "http://203.0.113.14:8443/api/LETTERs";

                // The whole Letter is serialized with Json.NET's default settings, so the server
                // receives its property names as written in the model.
                var json = JsonConvert.SerializeObject(letter);

                using (var client = new HttpClient())
                {
                    // Sent as a UTF-8 JSON body with the application/json media type rather than
                    // as form fields.
                    var content = new StringContent(json, Encoding.UTF8, "application/json");

                    var response = await client.PostAsync(url, content);
                    // As in the other posts, a non-2xx status throws and becomes 400.
                    response.EnsureSuccessStatusCode();
                    var responseString = await response.Content.ReadAsStringAsync();
                }
                return 200;
            }
            catch
            {
                return 400;
            }
        }
    }
}
