namespace VelvoLio.Services
{
    public static class Constants
    {
        public static class URL
        {
            // Followed by {employee}/{from}/{to}, dates MM-dd-yyyy.
            public const string getAttendace = "http://203.0.113.10:8443/api/ATTENDANCEs/";
        }
    }
}
