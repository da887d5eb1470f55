namespace VelvoLio.Services
{
    public static class Settings
    {
        // The logged-in employee's id.
        public static string EmployeeId => App.UserEmployee.employees.id;
    }
}
