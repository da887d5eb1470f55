using System.Globalization;

namespace VelvoLio.Helpers
{
    public interface ILocalize
    {
        //method to get the culture of the selected Language
        CultureInfo GetCurrentCultureInfo(string selectedLanguaje);
        //method to change the Language
        void SetLocale(CultureInfo ci);
    }
}
