/*
 * Plain data classes hold an employee dashboard payload: UserData is the root and groups one
 * Employee, one Tests record, one Bus_Status and an array of Contact entries. Every leaf value is
 * a string, so dates, numbers and flags stay as received text and callers must parse them. No
 * JsonProperty attributes are applied, so when Newtonsoft.Json maps these classes the property
 * names themselves serve as the keys.
 */
using Newtonsoft.Json;

namespace VelvoLio.Models
{
    #region Detalles de empleado

    public class UserData
    {
        /// <summary>
        /// Holds a single Employee object, not a collection, despite the plural name.
        /// </summary>
        public Employee employees { get; set; }
        public Tests tests { get; set; }
        public Bus_Status bus_status { get; set; }
        /// <summary>
        /// Stays null if the payload has no contacts, so check it before iterating.
        /// </summary>
        public Contact[] contacts { get; set; }
    }

    //Datos de empleado
    public class Employee
    {
        public string id { get; set; }
        public string name { get; set; }
        public string departamento { get; set; }
        public string puesto { get; set; }
        public string supervisor { get; set; }
        public string clase { get; set; }
        public string supervisor_num__employees_id { get; set; }
        public string site { get; set; }
        public string team { get; set; }
        public string shift { get; set; }
        public string building { get; set; }
        public string fix_variable { get; set; }
        public string offline_online { get; set; }
        public string group_1 { get; set; }
        public string group_2 { get; set; }
        public string name_dept { get; set; }
        public string department_1 { get; set; }
        public string perm { get; set; }
        public string cost_center { get; set; }
        public string msg { get; set; }
    }

    //Pruebas de empleado
    public class Tests
    {
        /// <summary>
        /// Results and their dates are separate strings with no link kept between them beyond their
        /// names.
        /// </summary>
        public string IgG { get; set; }
        public string IgM { get; set; }
        public string IgG_date { get; set; }
        public string IgM_date { get; set; }
        public string PCR { get; set; }
        public string PCR_date { get; set; }

    }

    //Status de empleado
    public class Bus_Status
    {
        /// <summary>
        /// The same three strings are stored locally in BusStatus_tbl, where msg becomes message.
        /// </summary>
        public string code { get; set; }
        public string title { get; set; }
        public string msg { get; set; }
    }

    //Contactos de emergencia
    public class Contact
    {
        public string CB_CODIGO { get; set; }
        public string PRETTYNAME { get; set; }
        public string EMP_PHONE { get; set; }
        public string NAME_CONT { get; set; }
        public string CON_PHONE { get; set; }

        public string RELATIONSHIP { get; set; }

    }

    #endregion
}
