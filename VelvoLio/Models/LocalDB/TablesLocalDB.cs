/*
 * The classes are sqlite-net table mappings, one table per class, named after the class. Each has
 * an int key marked PrimaryKey and AutoIncrement, so the database assigns it on insert and a new
 * object carries 0 until then. Several tables copy the JSON models field by field, so a change to
 * a model needs the matching column here.
 */
using SQLite;
namespace VelvoLio.Models.LocalDB
{
    #region Tablas de datos del usuario

    public class AttendanceSymptoms_tbl
    {
        /// <summary>
        /// Row key only. employee_id is an ordinary column, so nothing stops several rows for one
        /// employee.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public string employee_id { get; set; }
        public string remember_me { get; set; }
        public string name { get; set; }
        public string report_date { get; set; }
        public string location { get; set; }
        public string temperature { get; set; }
        public string notes { get; set; }
        public string no_thermometer { get; set; }
    }

    public class BusStatus_tbl
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public string code { get; set; }
        public string title { get; set; }
        /// <summary>
        /// Named message, not msg as in Bus_Status, so copying between the two needs an explicit
        /// assignment.
        /// </summary>
        public string message { get; set; }

    }

    public class Contact_tbl
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public string CB_CODIGO { get; set; }
        public string PRETTYNAME { get; set; }
        public string EMP_PHONE { get; set; }
        public string NAME_CONT { get; set; }
        public string CON_PHONE { get; set; }

        public string RELATIONSHIP { get; set; }

    }

    public class Employee_tbl
    {
        /// <summary>
        /// rowITem is the key, so id, the employee's own identifier, is not unique and an employee
        /// saved twice gives two rows.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int rowITem { get; set; }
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
        /// <summary>
        /// This column has no counterpart in Employee and must be filled separately when a row is
        /// built from it.
        /// </summary>
        public string password_hash { get; set; }
    }

    public class LastConnect_tbl
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        /// <summary>
        /// The timestamp is text, so ordering or comparing rows works on strings unless it is
        /// parsed first.
        /// </summary>
        public string lastConnet_dt { get; set; }
    }

    public class ScanLocation_tbl
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// Sets the declared column size; SQLite itself does not truncate or reject longer text.
        /// </summary>
        [MaxLength(500)]
        public string Location { get; set; }
    }

    public class Symptoms_tbl
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string name { get; set; }

        public string name_es { get; set; }
        public string name_en { get; set; }
    }

    public class Vacation_tbl
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public string CB_CODIGO { get; set; }
        /// <summary>
        /// The start date and the day counts are strings, so arithmetic on them needs parsing.
        /// </summary>
        public string VA_FEC_INI { get; set; }
        public string DIAS_TOMADOS { get; set; }
        public string DIAS_DISPONIBLES { get; set; }

    }


    #endregion
}
