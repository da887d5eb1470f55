/*
 * Gives the app one SQLite store at App.DatabaseLocation. Each of its eight tables gets read-all,
 * delete-all and save helpers. Construction opens an async connection and synchronously ensures
 * every table exists, so any instance can touch any table whatever its type argument. The save
 * helpers share one rule: a row whose key is nonzero is updated, and a row whose key is 0 is
 * inserted. A caller can therefore replace a table's contents by calling its delete-all and then
 * saving a new row with a zero key, as PostContact does for contacts.
 */
using VelvoLio.Models.LocalDB;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace VelvoLio.Helpers
{
    /// <summary>
    /// The type argument T is not used by any member; the table is chosen by each method's concrete
    /// model type.
    /// </summary>
    public class LocalDBHelpers<T>
    {
        /// <summary>
        /// Opened once per instance and shared by every method below. Each new LocalDBHelpers opens
        /// its own connection to the same file.
        /// </summary>
        readonly SQLiteAsyncConnection database;

        /// <summary>
        /// Blocks on each CreateTableAsync through Wait. Building an instance therefore pauses the
        /// calling thread until all eight tables exist, and a creation failure throws from the
        /// constructor wrapped in an AggregateException.
        /// </summary>
        public LocalDBHelpers()
        {
            database = new SQLiteAsyncConnection(App.DatabaseLocation);
            // CreateTableAsync does nothing to an existing table that already matches its model,
            // so running it on every construction does not lose data.
            database.CreateTableAsync<ScanLocation_tbl>().Wait();
            database.CreateTableAsync<Symptoms_tbl>().Wait();
            database.CreateTableAsync<Employee_tbl>().Wait();
            database.CreateTableAsync<AttendanceSymptoms_tbl>().Wait();
            database.CreateTableAsync<Vacation_tbl>().Wait();
            database.CreateTableAsync<BusStatus_tbl>().Wait();
            database.CreateTableAsync<Contact_tbl>().Wait();
            database.CreateTableAsync<LastConnect_tbl>().Wait();
        }

        //Scan Local table 


        public async Task<List<ScanLocation_tbl>> Read()
        {
            // Loads every scan row at once; there is no filtering or ordering, so rows come back
            // in SQLite's storage order.
            return await database.Table<ScanLocation_tbl>().ToListAsync();
        }

        /// <summary>
        /// A nonzero Id means a stored row to update; 0 means a new row to insert. For example, a
        /// ScanLocation_tbl with Id 5 goes to UpdateAsync. The Task result is the number of rows
        /// affected.
        /// </summary>
        public Task<int> Save(ScanLocation_tbl scan)
        {
            if (scan.Id != 0)
            {
                return database.UpdateAsync(scan);
            }
            else
            {
                return database.InsertAsync(scan);
            }
        }

        public Task<int> Delete(ScanLocation_tbl scan)
        {
            // Deletes by the row's primary key, so only the key of the passed object has to match
            // a stored row.
            return database.DeleteAsync(scan);
        }


        //To clear the information of the last login
        public Task<int> deleteEmployee()
        {
            // Removes every Employee_tbl row and returns how many were deleted.
            return database.DeleteAllAsync<Employee_tbl>();
        }


        //To save the information of the last login
        public Task<int> UserSave(Employee_tbl employee)
        {
            // The key checked here is rowITem; the other tables use id or Id.
            if (employee.rowITem != 0)
            {
                return database.UpdateAsync(employee);
            }
            else
            {
                return database.InsertAsync(employee);
            }
        }
        public async Task<List<Employee_tbl>> getActualEmployee()
        {
            // Returns all stored employee rows; after deleteEmployee followed by one UserSave,
            // that list holds a single row.
            return await database.Table<Employee_tbl>().ToListAsync();
        }


     
        //attendace local database
        public async Task<AttendanceSymptoms_tbl> FindAttendaceSymtoms(string reportDate)
        {
           // Matches report_date by exact string equality, so the caller's date text must be
           // formatted the same way it was stored. Returns null when no row matches.
           return await database.Table<AttendanceSymptoms_tbl>().Where(f => f.report_date == reportDate).FirstOrDefaultAsync();
        }

        public async Task<List<AttendanceSymptoms_tbl>> getAttendaceSymtoms()
        {
            return await database.Table<AttendanceSymptoms_tbl>().ToListAsync();
        }

        public Task<int> deleteAttendanceSymptoms()       //delete all information in Attendace  Symptoms table 
        {
            // Clears every attendance row; the returned count is the number of rows removed.
            return database.DeleteAllAsync<AttendanceSymptoms_tbl>();
        }

        public Task<int> SaveAttendaceSymtoms(AttendanceSymptoms_tbl symptom)
        {
            // The id of 0 versus nonzero decides insert or update, as in every save helper here.
            if (symptom.id != 0)
            {
                return database.UpdateAsync(symptom);
            }
            else
            {
                return database.InsertAsync(symptom);
            }
        }


        //Symptpms Local database


        public async Task<List<Symptoms_tbl>> GetSymptomsList()
        {
            // Returns the whole symptoms table; getSymptomsCount gives its size without loading
            // the rows.
            return await database.Table<Symptoms_tbl>().ToListAsync();
        }

        public async Task<int> getSymptomsCount()
        {
            // Counts in SQL, so this is cheaper than reading the list when only the size is
            // needed, for example to check whether the table is still empty.
            return await database.Table<Symptoms_tbl>().CountAsync();
        }

        public Task<int> SaveSymptomsTable(Symptoms_tbl symptom)
        {
            if (symptom.Id != 0)
            {
                return database.UpdateAsync(symptom);
            }
            else
            {
                return database.InsertAsync(symptom);
            }
        }

        public Task<int> deleteSymptomsTable()
        {
            // Empties the symptoms table, typically before a fresh list is saved row by row
            // through SaveSymptomsTable.
            return database.DeleteAllAsync<Symptoms_tbl>();
        }

        //Vation Local database

        public Task<int> deleteVacationTable()       //delete all information in Vacation table 
        {
            return database.DeleteAllAsync<Vacation_tbl>();
        }

        public Task<int> SaveVacation(Vacation_tbl vacation)
        {
            // A vacation row with id 0 is inserted; any other id updates the stored row with that
            // key.
            if (vacation.id != 0)
            {
                return database.UpdateAsync(vacation);
            }
            else
            {
                return database.InsertAsync(vacation);
            }
        }

        public async Task<List<Vacation_tbl>> ReadVacation()
        {
            // Loads every stored vacation row.
            return await database.Table<Vacation_tbl>().ToListAsync();
        }

  

        //Bus Status

        public Task<int> BusStatusSaveTable(BusStatus_tbl busStatus)
        {
            // Same insert-or-update rule keyed on id as the other saves.
            if (busStatus.id != 0)
            {
                return database.UpdateAsync(busStatus);
            }
            else
            {
                return database.InsertAsync(busStatus);
            }
        }

        public Task<int> deleteBustStatusTable()       //delete all information in bus Stauts table 
        {
            return database.DeleteAllAsync<BusStatus_tbl>();
        }

        public async Task<List<BusStatus_tbl>> ReadBus()
        {
            // Loads every stored bus status row.
            return await database.Table<BusStatus_tbl>().ToListAsync();
        }


        //Contact Status

        public async Task<List<Contact_tbl>> getContactList()
        {
            // Returns every contact row. When PostContact has run offline, this is the one row it
            // stored.
            return await database.Table<Contact_tbl>().ToListAsync();
        }

        /// <summary>
        /// Same logic as ContactSaveTable: nonzero id updates, 0 inserts.
        /// </summary>
        public Task<int> SaveNewConact(Contact_tbl newcontact)
        {
            if (newcontact.id != 0)
            {
                return database.UpdateAsync(newcontact);
            }
            else
            {
                return database.InsertAsync(newcontact);
            }
        }

        public Task<int> deleteContactTable()       //delete all information in Contact Status table 
        {
            return database.DeleteAllAsync<Contact_tbl>();
        }

        public Task<int> ContactSaveTable(Contact_tbl contact)
        {
            // PostContact builds its row with id left unset, so this takes the insert branch after
            // the table has been cleared.
            if (contact.id != 0)
            {
                return database.UpdateAsync(contact);
            }
            else
            {
                return database.InsertAsync(contact);
            }
        }
        //Last Connect APPP

        public Task<int> SaveLastConnet(LastConnect_tbl lastConnet)
        {
            // Same insert-or-update rule as the other tables, keyed on id.
            if (lastConnet.id != 0)
            {
                return database.UpdateAsync(lastConnet);
            }
            else
            {
                return database.InsertAsync(lastConnet);
            }
        }

        public async Task<List<LastConnect_tbl>> ReadLastConnet()
        {
            // Returns all last-connection rows; callers that keep one row use deleteLastConnet
            // before saving.
            return await database.Table<LastConnect_tbl>().ToListAsync();
        }

        public Task<int> deleteLastConnet()   //delete all information in Last Connect table 
        {
            return database.DeleteAllAsync<LastConnect_tbl>();
        }

    }
}
