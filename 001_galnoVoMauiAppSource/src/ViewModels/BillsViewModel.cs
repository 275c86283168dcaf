/*
 * Backs a bills screen with two independent lists, debts and counts, each loaded from the REST
 * service obtained through DependencyService. Each list has its own state string that moves from
 * "Loading" to "Empty" or "Success", a refreshing flag, a no-data flag, a pull-to-refresh command
 * and the collection itself. The constructor starts both loads and wires the two commands. A
 * refresh waits one second, then reloads its list and clears its flag. After each load, the
 * matching grid reached through Helpers.Exchange.Data has all its groups collapsed on the main
 * thread.
 */
using galnoVo.Maui.AppSource.Models;
using galnoVo.Maui.AppSource.Services;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace galnoVo.Maui.AppSource.ViewModels
{
    public class BillsViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Field initializers run before the constructor body, so this is set before the
        /// constructor's first GetDebt call; both lists share this one instance.
        /// </summary>
        private IRestService _rest = DependencyService.Get<IRestService>();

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
        /// Starts as "Loading" so the view shows the loading state before the first result arrives;
        /// GetDebt later sets it to "Empty" or "Success".
        /// </summary>
        private string _debtState = "Loading";
        public string DebtCurrentState
        {
            get => _debtState;
            set
            {
                _debtState = value;

                OnPropertyChanged("DebtCurrentState");
            }
        }

        private string _countState = "Loading";
        public string CountCurrentState
        {
            get => _countState;
            set
            {
                _countState = value;

                OnPropertyChanged("CountCurrentState");
            }
        }

        private bool isDebtNoData = default;
        public bool IsDebtNoData
        {
            get => isDebtNoData;
            set
            {
                isDebtNoData = value;
                OnPropertyChanged("IsDebtNoData");
            }
        }

        private bool isDebtRefreshing = false;
        public bool IsDebtRefreshing
        {
            get => isDebtRefreshing;
            set
            {
                // The change event below is raised even when the value is unchanged, so setting
                // false twice still notifies the view.
                if (isDebtRefreshing != value)
                {
                    isDebtRefreshing = value;
                }
                OnPropertyChanged("IsDebtRefreshing");
            }
        }

        private ICommand pullDebtToRefreshCommand;
        public ICommand PullDebtToRefreshCommand
        {
            get => pullDebtToRefreshCommand;
            set
            {
                if (pullDebtToRefreshCommand != value)
                {
                    pullDebtToRefreshCommand = value;
                }
                OnPropertyChanged("PullDebtToRefreshCommand");
            }
        }

        private ObservableCollection<DebtModel> debtModels;
        public ObservableCollection<DebtModel> DebtModels
        {
            get => debtModels;
            set
            {
                debtModels = value;

                OnPropertyChanged("DebtModels");
            }
        }

        /// <summary>
        /// Returns as soon as the background load is queued. The collection and state are set later
        /// from the thread-pool thread, and only the group collapse is posted to the main thread. A
        /// result with zero items gives "Empty", and any items give "Success".
        /// </summary>
        [Obsolete]
        public void GetDebt()
        {
            DebtCurrentState = "Loading";

            Task.Run(async () =>
            {
                // Replaces the whole collection rather than adding to it, so the view rebinds to
                // the new instance.
                DebtModels = await _rest.GetDebt();
                
                if (DebtModels.Count == 0)
                {
                    DebtCurrentState = "Empty";
                }
                else
                {
                    DebtCurrentState = "Success";
                }

                // Posted after DebtModels is assigned, so the collapse is queued only once the new
                // collection has been published.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Helpers.Exchange.Data.DebtDataGridView.CollapseAllGroups(true);
                });
            });
        }

        /// <summary>
        /// Sleeps one second on a worker thread, then on the main thread starts a reload and clears
        /// IsDebtRefreshing. Because GetDebt only queues its load, the refresh indicator is cleared
        /// right away, before the new data arrives. The state string, which GetDebt has just set to
        /// "Loading", still shows that the load is in progress.
        /// </summary>
        [Obsolete]
        public void ExecutePullDebtToRefreshCommand(object obj)
        {
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(1000);

                Device.BeginInvokeOnMainThread(() =>
                {
                    GetDebt();
                    IsDebtRefreshing = false;
                });
            });
        }

        private bool isCountNoData = default;
        public bool IsCountNoData
        {
            get => isCountNoData;
            set
            {
                isCountNoData = value;
                OnPropertyChanged("IsCountNoData");
            }
        }

        private bool isCountRefreshing = false;
        public bool IsCountRefreshing
        {
            get => isCountRefreshing;
            set
            {
                if (isCountRefreshing != value)
                {
                    isCountRefreshing = value;
                }
                OnPropertyChanged("IsCountRefreshing");
            }
        }

        private ICommand pullCountToRefreshCommand;
        public ICommand PullCountToRefreshCommand
        {
            get => pullCountToRefreshCommand;
            set
            {
                if (pullCountToRefreshCommand != value)
                {
                    pullCountToRefreshCommand = value;
                }
                OnPropertyChanged("PullCountToRefreshCommand");
            }
        }

        private ObservableCollection<CountModel> countModels;
        public ObservableCollection<CountModel> CountModels
        {
            get => countModels;
            set
            {
                countModels = value;

                OnPropertyChanged("CountModels");
            }
        }

        /// <summary>
        /// Same flow as GetDebt, applied to the count list and CountDataGridView: "Loading" first,
        /// then "Empty" for zero items or "Success" otherwise.
        /// </summary>
        [Obsolete]
        public void GetCount()
        {
            CountCurrentState = "Loading";

            Task.Run(async () =>
            {
                CountModels = await _rest.GetCount();
                
                if (CountModels.Count == 0)
                {
                    CountCurrentState = "Empty";
                }
                else
                {
                    CountCurrentState = "Success";
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    Helpers.Exchange.Data.CountDataGridView.CollapseAllGroups(true);
                });
            });
        }

        /// <summary>
        /// Counterpart of the debt refresh: a one-second delay, a reload, then IsCountRefreshing is
        /// cleared before the reload finishes.
        /// </summary>
        [Obsolete]
        public void ExecutePullCountToRefreshCommand(object obj)
        {
            Task.Factory.StartNew(() =>
            {
                Thread.Sleep(1000);

                Device.BeginInvokeOnMainThread(() =>
                {
                    GetCount();
                    IsCountRefreshing = false;
                });
            });
        }

        /// <summary>
        /// Both loads start before the commands are assigned. Since the loads only queue work, the
        /// commands are in place by the time the constructor returns.
        /// </summary>
        [Obsolete]
        public BillsViewModel()
        {
            GetDebt();
            GetCount();

            PullDebtToRefreshCommand = new Command(ExecutePullDebtToRefreshCommand);
            PullCountToRefreshCommand = new Command(ExecutePullCountToRefreshCommand);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every setter here passes its property name explicitly; with no argument,
        /// CallerMemberName would supply the name of the calling member.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
