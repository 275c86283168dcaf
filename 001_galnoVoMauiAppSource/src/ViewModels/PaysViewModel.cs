/*
 * Loads payment records from a REST service into an observable collection and exposes
 * loading-state, busy, no-data and pull-to-refresh values for binding. FilterData stores up to
 * five filter parts and then reloads through GetPaymentHistory. The PaysModels getter applies the
 * non-null filters each time it is read and stores the result back in its backing field.
 * GetPaymentHistory assigns the raw list through the setter, then reads Count through the getter,
 * so the filtered count decides between "Empty" and "Success". Pull-to-refresh waits one second,
 * reloads on the main thread and clears IsRefreshing.
 */
using System;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Microsoft.Maui.Controls;

using galnoVo.Maui.AppSource.Models;
using galnoVo.Maui.AppSource.Converters;
using galnoVo.Maui.AppSource.Services;
namespace galnoVo.Maui.AppSource.ViewModels
{
    public class PaysViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Filter parts, where null means that part is not filtered. These are plain fields, so
        /// setting them raises no notification and changes nothing until PaysModels is next read,
        /// which FilterData brings about by reloading.
        /// </summary>
        public string PaymentDateFilterMonth;
        public string PaymentDateFilterYear;
        public string PaymentPeriodFilterMonth;
        public string PaymentPeriodFilterYear;
        public string ServiceFilter;

        /// <summary>
        /// Resolved once when the view model is built, and every load goes through this instance.
        /// </summary>
        private readonly IRestService _rest = DependencyService.Get<IRestService>();
        /// <summary>
        /// Starting value, the same one GetPaymentHistory sets before each load; the other values
        /// this class assigns are "Success" and "Empty".
        /// </summary>
        private string _state = "Loading";

        private bool isRefreshing = false;
        private bool isBusy;
        private bool isNoData;
        private ObservableCollection<PaysModel> paysModels;
        private ICommand pullToRefreshCommand;

        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                // The notification is raised even when the value is unchanged, because only the
                // assignment sits under the if.
                if (isRefreshing != value)
                    isRefreshing = value;
                OnPropertyChanged("IsRefreshing");
            }
        }

        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        public string CurrentState
        {
            get { return _state; }
            set
            {
                _state = value;
                OnPropertyChanged("CurrentState");
            }
        }

        public bool IsNoData
        {
            get { return isNoData; }
            set
            {
                isNoData = value;
                OnPropertyChanged("IsNoData");
            }
        }

        public ICommand PullToRefreshCommand
        {
            get { return pullToRefreshCommand; }
            set
            {
                if (pullToRefreshCommand != value)
                    pullToRefreshCommand = value;
                OnPropertyChanged("PullToRefreshCommand");
            }
        }

        /// <summary>
        /// Reading this property changes state. With any filter set, the getter builds a new
        /// collection from the current one and replaces the backing field, so the next read filters
        /// the already narrowed list. Only a new assignment, as each load makes, brings back the
        /// full list.
        /// </summary>
        public ObservableCollection<PaysModel> PaysModels
        {
            get
            {
                // Each flag stands for one filter kind. The seven branches below cover every
                // combination with at least one flag true, and with all three false the list is
                // returned unchanged. For example, setting only ServiceFilter gives false, false,
                // true and reaches the service-only branch.
                bool filterDate = PaymentDateFilterMonth != null || PaymentDateFilterYear != null;
                bool filterPeriod = PaymentPeriodFilterMonth != null || PaymentPeriodFilterYear != null;
                bool filterService = ServiceFilter != null;

                if (filterDate && filterPeriod && filterService)
                {
                    paysModels = new ObservableCollection<PaysModel>(
                    paysModels.Where(items =>
                    {
                        // A part left null does not narrow, so a filter with only the month or
                        // only the year set keeps that month or year of any year or month. A
                        // non-numeric string throws FormatException.
                        if (PaymentDateFilterMonth == null || items.DateDefault.Month == Convert.ToInt32(PaymentDateFilterMonth))
                        {
                            if (PaymentDateFilterYear == null || items.DateDefault.Year == Convert.ToInt32(PaymentDateFilterYear))
                            {
                                // Period is matched as text of month, space and year, e.g.
                                // "March" and "2023" match "March 2023". A null part matches any
                                // month or year.
                                if ((PaymentPeriodFilterMonth == null || items.Period.StartsWith(PaymentPeriodFilterMonth + " ")) && (PaymentPeriodFilterYear == null || items.Period.EndsWith(" " + PaymentPeriodFilterYear)))
                                {
                                    // The service test is exact, case-sensitive string equality,
                                    // so a Serv of null never matches the non-null filter this
                                    // branch requires.
                                    if (items.Serv == ServiceFilter)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                        return false;
                    })
                    );
                }
                else if (filterDate && !filterPeriod && !filterService)
                {
                    // Date-only branch: the same month and year tests as the full branch, each
                    // skipped when its part is null.
                    paysModels = new ObservableCollection<PaysModel>(
                        paysModels.Where(items =>
                        {
                            if (PaymentDateFilterMonth == null || items.DateDefault.Month == Convert.ToInt32(PaymentDateFilterMonth))
                            {
                                if (PaymentDateFilterYear == null || items.DateDefault.Year == Convert.ToInt32(PaymentDateFilterYear))
                                {
                                    return true;
                                }
                            }
                            return false;
                        })
                        );//filterDate bool true
                }
                else if (!filterDate && filterPeriod && !filterService)
                {
                    // Period-only branch. A filter month of "March" with a null year keeps every
                    // Period that starts with "March ", whatever year follows.
                    paysModels = new ObservableCollection<PaysModel>(
                        paysModels.Where(items =>
                        {
                            if ((PaymentPeriodFilterMonth == null || items.Period.StartsWith(PaymentPeriodFilterMonth + " ")) && (PaymentPeriodFilterYear == null || items.Period.EndsWith(" " + PaymentPeriodFilterYear)))
                            {
                                return true;
                            }
                            return false;
                        })
                        );//filterPeriod bool true
                }
                else if (!filterDate && !filterPeriod && filterService)
                {
                    // Service-only branch, with no date or period tests.
                    paysModels = new ObservableCollection<PaysModel>(
                        paysModels.Where(items =>
                        {
                            if (items.Serv == ServiceFilter)
                            {
                                return true;
                            }
                            return false;
                        })
                        );//filterService bool true
                }
                else if (filterDate && filterPeriod && !filterService)
                {
                    // The remaining branches are the pairwise combinations, and each one applies
                    // the tests of its two kinds exactly as above.
                    paysModels = new ObservableCollection<PaysModel>(
                        paysModels.Where(items =>
                        {
                            if (PaymentDateFilterMonth == null || items.DateDefault.Month == Convert.ToInt32(PaymentDateFilterMonth))
                            {
                                if (PaymentDateFilterYear == null || items.DateDefault.Year == Convert.ToInt32(PaymentDateFilterYear))
                                {
                                    if ((PaymentPeriodFilterMonth == null || items.Period.StartsWith(PaymentPeriodFilterMonth + " ")) && (PaymentPeriodFilterYear == null || items.Period.EndsWith(" " + PaymentPeriodFilterYear)))
                                    {
                                        return true;
                                    }
                                }
                            }
                            return false;
                        })
                        );//filterDate and filterPeriod bool true
                }
                else if (!filterDate && filterPeriod && filterService)
                {
                    paysModels = new ObservableCollection<PaysModel>(
                        paysModels.Where(items =>
                        {
                            if ((PaymentPeriodFilterMonth == null || items.Period.StartsWith(PaymentPeriodFilterMonth + " ")) && (PaymentPeriodFilterYear == null || items.Period.EndsWith(" " + PaymentPeriodFilterYear)))
                            {
                                if (items.Serv == ServiceFilter)
                                {
                                    return true;
                                }
                            }
                            return false;
                        })
                        );//filterPeriod and filterService bool true
                }
                else if (filterDate && !filterPeriod && filterService)
                {
                    paysModels = new ObservableCollection<PaysModel>(
                        paysModels.Where(items =>
                        {
                            if (PaymentDateFilterMonth == null || items.DateDefault.Month == Convert.ToInt32(PaymentDateFilterMonth))
                            {
                                if (PaymentDateFilterYear == null || items.DateDefault.Year == Convert.ToInt32(PaymentDateFilterYear))
                                {
                                    if (items.Serv == ServiceFilter)
                                    {
                                        return true;
                                    }
                                }
                            }
                            return false;
                        })
                        );//filterDate and filterService bool true
                }
                // Returns the field, which after a filtering branch is the new narrowed
                // collection. No PropertyChanged is raised for that replacement here.
                return paysModels;
            }
            set
            {
                paysModels = value;
                // Raised directly rather than through OnPropertyChanged, with the same effect.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PaysModels"));
            }
        }

        /// <summary>
        /// The load is started but not awaited, so the constructor returns at once and data arrives
        /// later. The command is assigned after the load has begun.
        /// </summary>
        [Obsolete]
        public PaysViewModel()
        {
            // Загружаем список квитанций           
            GetPaymentHistory();

            PullToRefreshCommand = new Command(ExecutePullToRefreshCommand);
        }
        [Obsolete]
        public void FilterData(string paymentDateFilterMonth, string paymentDateFilterYear, string paymentPeriodFilterMonth, string paymentPeriodFilterYear, string serviceFilter)
        {
            // Мапимся с работой конвертера
            PaymentDateFilterMonth = PeriodConverter.ConvertBack(paymentDateFilterMonth);

            PaymentDateFilterYear = paymentDateFilterYear;
            PaymentPeriodFilterMonth = paymentPeriodFilterMonth;
            PaymentPeriodFilterYear = paymentPeriodFilterYear;
            ServiceFilter = serviceFilter;

            // A reload is needed because the getter filters whatever list it currently holds.
            // Assigning fresh service data first gives the new filters the full set to work on.
            GetPaymentHistory();
        }
        [Obsolete]
        public void ExecutePullToRefreshCommand(object obj)
        {
            // The one-second sleep blocks a pool thread rather than the UI.
            Task.Factory.StartNew(() =>
            {
                System.Threading.Thread.Sleep(1000);

                // Both the reload and the clearing of IsRefreshing run on the main thread. Because
                // GetPaymentHistory does not wait for its data, IsRefreshing goes false while the
                // load may still be running.
                Device.BeginInvokeOnMainThread(() =>
                {
                    GetPaymentHistory();

                    IsRefreshing = false;
                });
            });
        }
        [Obsolete]
        public void GetPaymentHistory()
        {
            // Загружаем список квитанций
            CurrentState = "Loading";
            // Not awaited: the method returns before the data arrives. If GetPays or the filter
            // throws, CurrentState becomes "Empty".
            Task.Run(async () =>
            {
                try
                {
                    // Потоковый метод загрузки квитанций                
                    PaysModels = await _rest.GetPays();

                    // This read goes through the getter, so the count is taken after the filters
                    // are applied. A load whose items all fail the filters ends in "Empty".
                    if (PaysModels.Count == 0)
                    {
                        CurrentState = "Empty";
                    }
                    else
                    {
                        CurrentState = "Success";
                    }
                    // The grid change is marshalled to the main thread because this code runs on a
                    // pool thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Сворачиваем группу по дате оплаты
                        Helpers.Exchange.Data.PaysDataGridView.CollapseAllGroups(true);
                    });
                }
                catch (Exception)
                {
                    // The exception is not passed on. If the service call itself failed,
                    // PaysModels keeps whatever it held before.
                    CurrentState = "Empty";
                }
            });
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The setters in this class pass their names explicitly, and CallerMemberName fills in the
        /// caller's name only when none is given.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
