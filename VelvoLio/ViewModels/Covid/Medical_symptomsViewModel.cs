/*
 * Keeps the list of medical symptoms in step between a remote service and the local database.
 * Symptoms, when online, downloads the list, rewrites the stored table row by row, and fills both
 * symptomsList and ms. Offline, it rebuilds symptomsList from the stored rows and leaves ms as it
 * was. SaveSymtompsLocal repeats the online refresh without any network check; the login flow
 * calls it. PostSymtoms sends the day's symptom report, or stores it in a local table when there
 * is no connection.
 */
using VelvoLio.Helpers;
using VelvoLio.Models.Covid;
using VelvoLio.Models.LocalDB;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VelvoLio.ViewModels.Covid
{
    public class Medical_symptomsViewModel
    {
        public Medical_symptoms ms { get; set; }
        public List<Symptom> symptomsList { get; set; }
        /// <summary>
        /// Any exception is caught and only clears ms; symptomsList keeps whatever had been added
        /// before the failure.
        /// </summary>
        public async Task Symptoms()
        {
            try
            {
                if (App.isNetworkConnted)
                {
                    var url = "http://hr-portal.example/andon/v2/?c=Medical_symptoms&_data=json";
                    var jsonSymptoms = new HttpHelper<Medical_symptoms>();
                    var results = await jsonSymptoms.GetRestServiceDataAsync(url);

                    LocalDBHelpers<Models.LocalDB.Symptoms_tbl> localDB = new LocalDBHelpers<Models.LocalDB.Symptoms_tbl>();
                    // The table is emptied before the loop, so a failure partway through leaves
                    // only the rows saved up to that point.
                    await localDB.deleteSymptomsTable();

                    symptomsList = new List<Symptom>();


                    // Each downloaded symptom is added to the in-memory list and also written as
                    // one row holding its three name fields.
                    for (int i = 0; i < results.medical_symptoms.Length; i++)
                    {
                        Symptom newSymptoms = results.medical_symptoms[i];
                        symptomsList.Add(newSymptoms);
                        Models.LocalDB.Symptoms_tbl newSymptomsdb = new Models.LocalDB.Symptoms_tbl
                        {
                            name=results.medical_symptoms[i].name,
                            name_en = results.medical_symptoms[i].name_en,
                            name_es = results.medical_symptoms[i].name_es
                        };

                        await localDB.SaveSymptomsTable(newSymptomsdb);
                    }
                    ms = results;
                }
                else
                {
                    // Stored rows carry only name, name_en and name_es, so any other Symptom
                    // fields stay at their defaults when read offline.
                    symptomsList = new List<Symptom>();
                    LocalDBHelpers<Models.LocalDB.Symptoms_tbl> localDB = new LocalDBHelpers<Models.LocalDB.Symptoms_tbl>();
                    List<Models.LocalDB.Symptoms_tbl> jsonSymptoms = await localDB.GetSymptomsList();
                    for (int i = 0; i < jsonSymptoms.Count; i++)
                    {
                        var sym = new Symptom() {
                            name=jsonSymptoms[i].name,
                            name_en = jsonSymptoms[i].name_en,
                            name_es = jsonSymptoms[i].name_es
                        
                        };
                        symptomsList.Add(sym);
                    }
                }




            }
            catch
            {
                ms = null;
            }

        }

        /// <summary>
        /// Unlike Symptoms, this method has no try block, so a failed download or save propagates
        /// to the caller.
        /// </summary>
        public async Task SaveSymtompsLocal()
        {
            var url = "http://hr-portal.example/andon/v2/?c=Medical_symptoms&_data=json";
            var jsonSymptoms = new HttpHelper<Medical_symptoms>();
            var results = await jsonSymptoms.GetRestServiceDataAsync(url);

            LocalDBHelpers<Models.LocalDB.Symptoms_tbl> localDB = new LocalDBHelpers<Models.LocalDB.Symptoms_tbl>();
            await localDB.deleteSymptomsTable();

            symptomsList = new List<Symptom>();


            for (int i = 0; i < results.medical_symptoms.Length; i++)
            {
                Symptom newSymptoms = results.medical_symptoms[i];
                symptomsList.Add(newSymptoms);
                Models.LocalDB.Symptoms_tbl newSymptomsdb = new Models.LocalDB.Symptoms_tbl
                {
                    name = results.medical_symptoms[i].name,
                    name_en = results.medical_symptoms[i].name_en,
                    name_es = results.medical_symptoms[i].name_es
                };

                await localDB.SaveSymptomsTable(newSymptomsdb);
            }


        }


        /// <summary>
        /// The report date comes from the local clock as year-MM-dd, with month and day padded to
        /// two digits (month 3, day 5 gives "-03-05").
        /// </summary>
        public async Task PostSymtoms(string location,string strtemperature,string strnote,string thermomether)
        {
            //Fecha de Hoy
            var currentDate = DateTime.Now.Year.ToString() + "-" + DateTime.Now.Month.ToString().PadLeft(2, '0') + "-" + DateTime.Now.Day.ToString().PadLeft(2, '0');
            // A thermometer flag of "1" replaces whatever temperature was entered with "0".
            if (thermomether =="1") {
                strtemperature = "0";
            }
            // Online, the report goes straight to the server; offline, the same fields are saved
            // in AttendanceSymptoms_tbl.
            if (App.isNetworkConnted)
            {
                var symptomsReport = new AttendanceSymptoms
                {
                    employee_id = App.UserEmployee.employees.id,
                    remember_me = "on",
                    name = App.UserEmployee.employees.name,
                    report_date = currentDate,
                    location = location,
                    temperature = strtemperature,
                    notes = strnote,
                    no_thermometer = thermomether,
                };

                var post_Symptom = new HttpHelper<AttendanceSymptoms>();
                await post_Symptom.PostSymtoms(symptomsReport);
            }
            else
            {
                var symptomsReport = new Models.LocalDB.AttendanceSymptoms_tbl
                {
                     employee_id = App.UserEmployee.employees.id,
                    remember_me = "on",
                    name = App.UserEmployee.employees.name,
                    report_date = currentDate,
                    location = location,
                    temperature = strtemperature,
                    notes = strnote,
                    no_thermometer = thermomether,
                };
                LocalDBHelpers<Models.LocalDB.AttendanceSymptoms_tbl> localDB = new LocalDBHelpers<Models.LocalDB.AttendanceSymptoms_tbl>();
                await localDB.SaveAttendaceSymtoms(symptomsReport);
            }


        }
    }
}
