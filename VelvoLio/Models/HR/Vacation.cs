namespace VelvoLio.Models.HR
{
    public class Vacation
    {
        public string CB_CODIGO { get; set; }
        public string VA_FEC_INI { get; set; }
        public string DIAS_TOMADOS { get; set; }
        public string DIAS_DISPONIBLES { get; set; }
    }
}
