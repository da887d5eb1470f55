/*
 * Wraps three calls for the signed-in employee: listing that employee's letters, fetching the pay
 * catalog, and posting a new letter request. Each call swallows exceptions, returning null for the
 * two reads and 400 for the post.
 */
using VelvoLio.Helpers;
using VelvoLio.Models.HR;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VelvoLio.ViewModels.HR
{
    public class LetterViewModel
    {
        public async Task<List<Letter>> GetLetter_List()
        {
            try
            {
                // The employee id from App.UserEmployee is appended to the path, so a signed-in
                // user is required.
                var url = "http://203.0.113.10:8443/Api/LETTERs/" + App.UserEmployee.employees.id;
                var jsonLetter = new HttpHelper<List<Letter>>();
                return await jsonLetter.GetRestServiceDataAsync(url);
            }
            catch
            {
                return null;
            }

        }

        public async Task<List<Catalog>> getCatalog()
        {
            try
            {

                var url = "http://203.0.113.10:8443/api/paycatalogs";
                var jsonCatalog = new HttpHelper<List<Catalog>>();
                return await jsonCatalog.GetRestServiceDataAsync(url);
            }
            catch
            {
                return null;
            }



        }

        public async Task<int> PostLetter(string typeletter,string detail)
        {
            try
            {
                var post_Letter = new HttpHelper<Letter>();
                var letter = new Letter
               {
                    CB_CODIGO= Convert.ToInt32( App.UserEmployee.employees.id),
                    PRETTYNAME = App.UserEmployee.employees.name,
                    SERVI = typeletter,
                    DETAILS = detail
                };

                // The post returns whatever integer PostLetter gives back for the request.
                return await post_Letter.PostLetter(letter);
            }
            catch
            {
                return 400;
            }

        }

    }
}
