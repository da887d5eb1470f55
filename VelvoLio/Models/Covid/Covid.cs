namespace VelvoLio.Models.Covid
{
    #region Covid

    /// <summary>
    /// One temperature and symptoms report, sent as the form fields of HttpHelper.PostSymtoms.
    /// </summary>
    public class AttendanceSymptoms
    {
        public string employee_id { get; set; }
        public string remember_me { get; set; }
        public string name { get; set; }
        public string report_date { get; set; }
        public string location { get; set; }
        public string temperature { get; set; }
        public string notes { get; set; }
        public string no_thermometer { get; set; }
    }

    /// <summary>
    /// The server's answer to a scanned location.
    /// </summary>
    public class ScanLocation
    {
    }

    public class Medical_symptoms
    {
        public Symptom[] medical_symptoms { get; set; }
    }

    public class Symptom
    {
        public string name { get; set; }
        public string name_es { get; set; }
        public string name_en { get; set; }
    }

    #endregion
}
