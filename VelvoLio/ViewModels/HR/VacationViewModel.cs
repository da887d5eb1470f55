/*
 * Loads vacation records into vacationList, from the server when online and from the local cache
 * otherwise. When online, the cache table is cleared and rewritten from the download, one row per
 * record with four fields. When offline, records are rebuilt from those rows. On any exception
 * vacationList is set to null and the exception is rethrown, so callers must handle it.
 */
using VelvoLio.Helpers;
using VelvoLio.Models.HR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace VelvoLio.ViewModels.HR
{
   public class VacationViewModel
    {
        public List<Vacation> vacationList { get; set; }
        
        public async Task GetVacation()
        {
            try
            {
                if (App.isNetworkConnted)
                {
                    var url = "http://203.0.113.10:8443/api/vacacions/" + App.UserEmployee.employees.id;
                    var jsonVacation = new HttpHelper<List<Vacation>>();
                     vacationList = await jsonVacation.GetRestServiceDataAsync(url); 
                    LocalDBHelpers<Models.LocalDB.Vacation_tbl> localDB = new LocalDBHelpers<Models.LocalDB.Vacation_tbl>(); 
                    // Deletion comes after the download, so a failed request leaves the previous
                    // cache intact, while a failure inside the loop leaves it partly rewritten.
                    await localDB.deleteVacationTable();
                    foreach (var item in vacationList)
                    {

                        var newVacationdb = new Models.LocalDB.Vacation_tbl
                        {
                            CB_CODIGO = item.CB_CODIGO,
                            VA_FEC_INI = item.VA_FEC_INI, 
                            DIAS_TOMADOS = item.DIAS_TOMADOS,
                            DIAS_DISPONIBLES = item.DIAS_DISPONIBLES
                        };
                        await localDB.SaveVacation(newVacationdb); 
                    }
                }
                else
                {
                    // Only CB_CODIGO, VA_FEC_INI, DIAS_TOMADOS and DIAS_DISPONIBLES are cached, so
                    // other Vacation fields stay at their defaults offline.
                    vacationList = new List<Vacation>();
                    LocalDBHelpers<Models.LocalDB.Vacation_tbl> localDB = new LocalDBHelpers<Models.LocalDB.Vacation_tbl>();
                    List<Models.LocalDB.Vacation_tbl> vacations = await localDB.ReadVacation();
                    foreach (var item in vacations)
                    {
                        var vacation = new Vacation()
                        {
                            CB_CODIGO = item.CB_CODIGO,
                            VA_FEC_INI = item.VA_FEC_INI,
                            DIAS_TOMADOS = item.DIAS_TOMADOS,
                            DIAS_DISPONIBLES = item.DIAS_DISPONIBLES 
                        };
                        vacationList.Add(vacation);
                    }
                     
                }
            }
            catch (Exception ms)
            {
                vacationList = null;
                throw ms;
            }
        }
    }
}
