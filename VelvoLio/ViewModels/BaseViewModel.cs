/*
 * Base view model that notifies bound views of property changes and exposes an isBusy flag
 * announced on each assignment.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace VelvoLio.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        private bool _isBusy;
        public bool isBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                OnPrpertyChanged("isBusy");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the caller's name when no argument is given; with no
        /// subscribers, nothing is raised.
        /// </summary>
        public void OnPrpertyChanged([CallerMemberName] string propertyName = null)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

}
