/*
 * Builds an employee profile screen that shows employee details and lets the user edit one
 * emergency contact. The constructor runs loadInformation, which takes contact values from
 * App.UserEmployee when online and present, or from the local database through
 * getLocalDBInfoAsync. It then pushes employee and contact values into the controls through
 * setEmployeeValues. Saving validates the entries in a fixed order and builds a Contact_tbl.
 * Online, that record replaces App.UserEmployee.contacts[0], is posted, and is then stored
 * locally; offline it is only stored locally. A reload then rebuilds the in-memory contact from
 * the local table.
 */
using VelvoLio.Helpers;
using VelvoLio.Models;
using VelvoLio.Models.LocalDB;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoLio.Views.System
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmployeeProfilePage : ContentPage
    {
        public VelvoLio.ViewModels.System.ProfileViewModel ViewModel { get; set; }

        /// <summary>
        /// These fields carry values between the loading steps; the contact fields are filled by
        /// the loops in loadInformation or getLocalDBInfoAsync before setEmployeeValues reads them.
        /// </summary>
        string nameEmpl = "";
        string id = "";
        string phone = "";
        string position = "";
        string shift = "";
        string department = "";
        string bulding = "";
        string supervisor = "";
        string contactname = "";
        string contactphone = "";
        string relatioshift = "";

        public EmployeeProfilePage()
        {
            InitializeComponent();
            // loadInformation is async void, so the constructor returns before it finishes and the
            // controls are filled only after its awaits complete.
            loadInformation();
            saveButton.Clicked += SaveButton_Clicked;
        }

        private async void SaveButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                 
                    // Colors are reset first so a red highlight from an earlier failed save is
                    // cleared before the checks run again.
                    contactName.BackgroundColor = Color.LightYellow;
                    contactName.TextColor = Color.Black;

                    contactParent.BackgroundColor = Color.LightYellow;
                    contactParent.TextColor = Color.Black;

                    PhoneContact.BackgroundColor = Color.LightYellow;
                    PhoneContact.TextColor = Color.Black;

                    EmployeePhone.BackgroundColor = Color.LightYellow;
                    EmployeePhone.TextColor = Color.Black;

                    // Checks run in order (contact name, contact phone, relationship, employee
                    // phone), and only the first failing field is marked and reported.
                    if (string.IsNullOrEmpty(contactName.Text))
                    {
                        contactName.BackgroundColor = Color.Red;
                        contactName.TextColor = Color.White;

                        DependencyService.Get<IMessageAlert>().ShortAlert("Nombre de contacto vacio");
                        return;
                    }
                    else
                    {
                        // An empty phone is accepted, but a non-empty one must be exactly 14
                        // characters after trimming; for example, a 14-character entry passes and
                        // a 10-character one fails.
                        if (!string.IsNullOrEmpty(PhoneContact.Text) && PhoneContact.Text.Trim().Length > 0 && PhoneContact.Text.Trim().Length != 14)
                        {
                            PhoneContact.BackgroundColor = Color.Red;
                            PhoneContact.TextColor = Color.White;
                            DependencyService.Get<IMessageAlert>().ShortAlert("Error: Telefono de contacto");
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(contactParent.Text))
                            {
                                contactParent.BackgroundColor = Color.Red;
                                contactParent.TextColor = Color.White;
                                DependencyService.Get<IMessageAlert>().ShortAlert("Parentesco vacio");

                            }
                            else
                            {
                      

                            if (!string.IsNullOrEmpty(EmployeePhone.Text) && EmployeePhone.Text.Trim().Length > 0 && EmployeePhone.Text.Trim().Length != 14)
                            {
                                EmployeePhone.BackgroundColor = Color.Red;
                                EmployeePhone.TextColor = Color.White;
                                DependencyService.Get<IMessageAlert>().ShortAlert("Error: Telefono de Empleado");
                            }
                            else
                            {
                                Contact_tbl newContact = new Contact_tbl();
                                newContact.PRETTYNAME = contactName.Text;
                                newContact.CON_PHONE = PhoneContact.Text;
                                newContact.RELATIONSHIP = contactParent.Text;
                                newContact.EMP_PHONE = EmployeePhone.Text;

                                // When online, the in-memory contact is updated and posted before
                                // the local save; if the post throws, the local save is skipped
                                // and the catch shows the message.
                                if (App.isNetworkConnted)
                                {
                                    Contact newContt = new Contact();
                                    newContt.CB_CODIGO = App.UserEmployee.employees.id;
                                    newContt.PRETTYNAME = newContact.PRETTYNAME;
                                    newContt.EMP_PHONE = newContact.EMP_PHONE;
                                    newContt.NAME_CONT = newContact.NAME_CONT;
                                    newContt.CON_PHONE = newContact.CON_PHONE;
                                    newContt.RELATIONSHIP = newContact.RELATIONSHIP;

                                    // This assumes contacts already holds at least one element; a
                                    // null or empty array throws here, and the exception is
                                    // reported by the catch.
                                    App.UserEmployee.contacts[0] = newContt;

                                    var httpHelper = new HttpHelper<UserData>();
                                    await httpHelper.PostContact();

                                    await SaveLocalDBInfoAsync(newContact);
                                }
                                else
                                {
                                    await SaveLocalDBInfoAsync(newContact);
                                }

                                // Reloading from the local table rebuilds
                                // App.UserEmployee.contacts from what was just stored.
                                await getLocalDBInfoAsync();
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessageAlert>().ShortAlert("Error: " + ex.Message);
            }

           
        }

        /// <summary>
        /// No refresh happens here, because loading is done once in the constructor.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }

        public void setbuttonText(string text)
        {
            // Replaces the page's binding context with an anonymous object exposing a single text
            // property for the button label binding.
            this.BindingContext = new
            {
                text = text
            };
        }

        /// <summary>
        /// Parameters map positionally to controls, and emplnumber goes to the editable
        /// EmployeePhone entry, so callers must keep this order.
        /// </summary>
        public void setEmployeeValues(string employeeName, string id, string emplnumber, string position, string shift, string department, string building, string supervisor, string contName, string contactPhone, string relationshift)
        {
            EmployeeName.Text = employeeName;
            idEmployee.Text = id;
            EmployeePhone.Text = emplnumber;
            postion.Text = position;
            shiftxt.Text = shift;
            depart.Text = department;
            buildingPce.Text = building;
            supervisorName.Text = supervisor;

            contactName.Text = contName;
            PhoneContact.Text = contactPhone;
            contactParent.Text = relationshift;
        }

        /// <summary>
        /// Reads all locally stored contacts and collapses them into a single in-memory contact.
        /// </summary>
        public async Task getLocalDBInfoAsync()
        {
            var localDB = new LocalDBHelpers<Contact_tbl>();
            List<Contact_tbl> contacts = await localDB.getContactList();

            // The array is replaced with one slot, so any earlier contacts are discarded.
            App.UserEmployee.contacts = new Models.Contact[1];
            Contact newContact = new Contact();

            // Each pass overwrites the same Contact and fields, so only the last row survives.
            // With zero rows, contacts[0] holds a Contact with default values, and the page fields
            // keep whatever they held before.
            for (int i = 0; i < contacts.Count; i++)
            {
                phone = contacts[i].EMP_PHONE;
                contactname = contacts[i].PRETTYNAME;
                contactphone = contacts[i].CON_PHONE;
                relatioshift = contacts[i].RELATIONSHIP;

                newContact.PRETTYNAME = contacts[i].PRETTYNAME;
                newContact.EMP_PHONE = contacts[i].EMP_PHONE;
                newContact.CON_PHONE = contacts[i].CON_PHONE;
                newContact.RELATIONSHIP = contacts[i].RELATIONSHIP;
                newContact.NAME_CONT = contacts[i].NAME_CONT;
            }

            App.UserEmployee.contacts[0] = newContact;
        }

        /// <summary>
        /// Stores the contact as the table's only record and reports the outcome as a short alert.
        /// </summary>
        public async Task SaveLocalDBInfoAsync(Contact_tbl contact)
        {
            string ResultText = "";
            var localDB = new LocalDBHelpers<Contact_tbl>();

            // The table is cleared before inserting, so the local store holds at most the one
            // contact just saved.
            await localDB.deleteContactTable();
            var resultLocl = await localDB.SaveNewConact(contact);
            
            // A positive result from the insert is treated as success, and zero or less as
            // failure.
            if (resultLocl > 0)
            {
                ResultText = "Contacto Guardado correctamente";

            }
            else
            {
                ResultText = "Error al guardar su informacion!";
            }

            DependencyService.Get<IMessageAlert>().ShortAlert(ResultText);
        }

        /// <summary>
        /// Initializes the view model, resolves contact values by connectivity and data
        /// availability, then fills every control.
        /// </summary>
        public async void loadInformation()
        {
            try
            {
                ViewModel = new VelvoLio.ViewModels.System.ProfileViewModel();
                BindingContext = ViewModel;

                // Online with existing contacts uses memory; online without contacts, online
                // without a user, and offline all fall back to the local table.
                if (App.isNetworkConnted)
                {

                    if (App.UserEmployee != null)
                    {
                        if (App.UserEmployee.contacts != null)
                        {
                            // As in the local loader, the last contact in the array wins.
                            for (int i = 0; i < App.UserEmployee.contacts.Length; i++)
                            {
                                phone = App.UserEmployee.contacts[i].EMP_PHONE;
                                contactname = App.UserEmployee.contacts[i].PRETTYNAME;
                                contactphone = App.UserEmployee.contacts[i].CON_PHONE;
                                relatioshift = App.UserEmployee.contacts[i].RELATIONSHIP;

                            }

                            // Every branch sets the same "Guardar" label.
                            setbuttonText("Guardar");

                        }
                        else
                        {
                            await getLocalDBInfoAsync();
                            if(string.IsNullOrEmpty(contactname))
                            {
                                 setbuttonText("Guardar");
                            }
                            else
                            {
                                setbuttonText("Guardar");
                            }
                           
                        }
                    }
                    else
                    {
                        await getLocalDBInfoAsync();
                        setbuttonText("Guardar");
                    }
                }
                else
                {
                    await getLocalDBInfoAsync();
                    if(string.IsNullOrEmpty(contactname))
                    {
                         setbuttonText("Guardar");
                    }
                    else
                    {
                        setbuttonText("Guardar");
                    }
                 
                }


                // On the fallback path where App.UserEmployee is null, this dereference throws,
                // and the catch shows the alert instead of filling the page.
                nameEmpl = App.UserEmployee.employees.name;
                id = App.UserEmployee.employees.id;
                position = App.UserEmployee.employees.puesto;
                shift = App.UserEmployee.employees.shift;
                bulding = App.UserEmployee.employees.building;
                supervisor = App.UserEmployee.employees.supervisor;
                department = App.UserEmployee.employees.departamento;

                setEmployeeValues(nameEmpl, id, phone, position, shift, department, bulding, supervisor, contactname, contactphone, relatioshift);

            }
            catch
            {
                // Any failure during loading, including a local database error, produces this same
                // connection alert.
                await DisplayAlert("Alerta", "Error en conexion, favor de intentar nuevamente", "OK");
            }
        }
    }
}
