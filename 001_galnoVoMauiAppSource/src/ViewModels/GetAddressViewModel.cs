/*
 * Loads addresses of a chosen AddressType from the REST service and filters them by name for
 * search. GetDataByType stores the type and starts the load; the constructor loads nothing, so a
 * caller must start the load. The loaded list is kept in fullAddresses. Addresses is swapped
 * between that list and a filtered copy built by SearchContent, which SearchCommand runs with its
 * string parameter.
 */
using galnoVo.Maui.AppSource.Controls;
using galnoVo.Maui.AppSource.Models;
using galnoVo.Maui.AppSource.Services;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace galnoVo.Maui.AppSource.ViewModels
{
    public class GetAddressViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Read by GetAddress when the load runs; set it first if calling GetAddress directly.
        /// </summary>
        public AddressType AddressType;

        private IRestService _rest = DependencyService.Get<IRestService>();

        public ICommand SearchCommand
        {
            // Builds a new Command on each read, bound to SearchContent.
            get => new Command<string>(SearchContent);
        }

        private bool isBusy = false;
        public bool IsBusy
        {
            get => isBusy;
            set
            {
                isBusy = value;
                
                OnPropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// filteredAddresses holds the last search result, and fullAddresses holds the unfiltered
        /// load that an empty query restores.
        /// </summary>
        public ObservableCollection<AddressModel> filteredAddresses;
        public ObservableCollection<AddressModel> fullAddresses;
        public ObservableCollection<AddressModel> addresses;
        public ObservableCollection<AddressModel> Addresses
        {
            get => addresses;
            set
            {
                addresses = value;
                OnPropertyChanged("Addresses");
            }
        }

        public void GetDataByType(AddressType addressType)
        {
            AddressType = addressType;
            GetAddress();
        }

        public GetAddressViewModel() { }

        public void GetAddress()
        {
            // Set on the calling thread and cleared on the worker thread after the result is
            // assigned.
            IsBusy = true;

            Task.Run(async () =>
            {
                Addresses = await _rest.GetAddress(AddressType);
                // Stores the same collection instance, so later searches filter this full list and
                // not an earlier search result.
                fullAddresses = Addresses;

                IsBusy = false;
            });
        }

        public void SearchContent(string query)
        {
            // Only the exact empty string restores the full list; a whitespace query is filtered
            // like any other.
            if (query != string.Empty)
            {
                // Case-insensitive substring match on name: "len" matches "Lenina 5". If the full
                // list has not loaded yet, the currently shown list is used instead, and with
                // neither nothing matches.
                List<AddressModel> filteredAddresses = (fullAddresses ?? Addresses ?? []).Where(str => str.name.ToLower().Contains(query.ToLower())).ToList();
                this.filteredAddresses = new ObservableCollection<AddressModel>(filteredAddresses);

                Addresses = this.filteredAddresses;

                return;
            }
            // Restores the unfiltered list, which is null until the first load completes.
            Addresses = this.fullAddresses;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
