namespace VelvoLio.Models.HR
{
    public class Letter
    {
        public int CB_CODIGO { get; set; }
        public string PRETTYNAME { get; set; }
        public string SERVI { get; set; }
        public string DETAILS { get; set; }
        public string DATE_SERV { get; set; }
        public string NOTES { get; set; }
    }
}
