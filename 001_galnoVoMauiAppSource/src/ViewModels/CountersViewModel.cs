/*
 * Loads the list of counters from the REST service and keeps each counter's reading as a string in
 * two dictionaries keyed by counter id. After each load, Volumes and NewVolumes hold the same
 * values. CurrentState goes from "Loading" to "Success" or "Empty". The first load starts in the
 * constructor, and GetCounters can be called again to reload everything.
 */
using galnoVo.Maui.AppSource.Models;
using galnoVo.Maui.AppSource.Services;
using galnoVo.Maui.AppSource.SettingsStorage;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;

namespace galnoVo.Maui.AppSource.ViewModels
{
    public class CountersViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Keyed by Counter_id, holding Convert.ToString of the reading; cleared and refilled by
        /// each GetCounters call.
        /// </summary>
        public Dictionary<string, string> Volumes = new Dictionary<string, string>();
        public Dictionary<string, string> NewVolumes = new Dictionary<string, string>();

        /// <summary>
        /// Read from app settings once, when the view model is created; later setting changes reach
        /// it only if this property is set.
        /// </summary>
        private bool isButtonsVisible = SettingsApp.App_IsCountersButtonsVisible;
        public bool IsButtonsVisible
        {
            get => isButtonsVisible;
            set
            {
                isButtonsVisible = value;

                OnPropertyChanged("IsButtonsVisible");
            }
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

        private IRestService _rest = DependencyService.Get<IRestService>();
        private string _state = "Loading";
        public string CurrentState
        {
            get => _state;
            set
            {
                _state = value;

                OnPropertyChanged("CurrentState");
            }
        }

        public ObservableCollection<CountersModel> counters;
        public ObservableCollection<CountersModel> Counters
        {
            get => counters;
            set
            {
                counters = value;

                OnPropertyChanged("Counters");
            }
        }

        public CountersViewModel()
        {
            GetCounters();
        }

        public void GetCounters()
        {
            // Both dictionaries are cleared on the calling thread before the load is queued, so
            // they stay empty until the result arrives.
            Volumes.Clear();
            NewVolumes.Clear();

            CurrentState = "Loading";

            Task.Run(async () =>
            {
                Counters = await _rest.GetCounters();

                // A null result counts as "Empty"; any non-null collection, even one with no
                // items, counts as "Success".
                if(Counters != null)
                {
                    CurrentState = "Success";
                } else
                {
                    CurrentState = "Empty";
                }

                // A null result iterates an empty collection. A repeated Counter_id makes
                // Volumes.Add throw inside the task, so neither dictionary gets that item or any
                // item after it.
                foreach(var item in Counters ?? [])
                {
                    Volumes.Add(item.Counter_id, Convert.ToString(item.Counter));
                    NewVolumes.Add(item.Counter_id, Convert.ToString(item.Counter));
                }
            });
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
