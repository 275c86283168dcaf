/*
 * Loads debt records from the REST service and publishes them as grouped collections for binding,
 * starting as soon as the view model is built. A background task waits half a second, fetches the
 * list, then hands it to the dispatcher, which builds the groups on the main thread. Records are
 * split by the literal Period and Serv values into period groups and organisation groups, joined
 * into PayDebtModelsGrouped. The raw list goes to PayDebtModelDetailed. IsBusy brackets the whole
 * run.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using galnoVo.Maui.AppSource.Models;
using galnoVo.Maui.AppSource.Services;

namespace galnoVo.Maui.AppSource.ViewModels;

public partial class PayDebtViewModel : ObservableObject
{
    [ObservableProperty] private bool _isBusy;
    [ObservableProperty] private ObservableCollection<PayDebtModel> _payDebtModels;
    [ObservableProperty] private ObservableCollection<Grouping<string, PayDebtModel>> _payDebtModelsGrouped;
    [ObservableProperty] private ObservableCollection<PayDebtModel> _payDebtModelDetailed;
    private IRestService _rest = DependencyService.Get<IRestService>();

    public PayDebtViewModel()
    {
        GetPayDebt();
    }

    void GetPayDebt()
    {
        Task.Run(async () =>
        {
            IsBusy = true;
            await Task.Delay(500);
            // Fetched here in the background; only the grouping runs on the main thread.
            var list = await _rest.GetPayDebt();
            Application.Current.Dispatcher.Dispatch(() =>
            {
                //Группировка Коммуналки

                var gGroupedOKG = list.Where(
                        Model => Model.Period != "999999" &&
                                 Model.Serv != "233")
                    .GroupBy(Model => Model.Period)
                    .Select(Group => new Grouping<string, PayDebtModel>(Group.Key, Group));
                // Takes only Period "999999", grouped by OrgName. A record with Serv "233" and any
                // other period fits neither query, so it is absent from the groups but still in
                // PayDebtModelDetailed.
                var gGroupedOrgs = list.Where(
                        Model => Model.Period == "999999")
                    .GroupBy(Model => Model.OrgName)
                    .Select(Group => new Grouping<string, PayDebtModel>(Group.Key, Group));


                // Union compares the Grouping instances by reference, so no groups merge: period
                // groups come first, then organisation groups.
                PayDebtModelsGrouped = new ObservableCollection<Grouping<string, PayDebtModel>>(gGroupedOKG.Union(gGroupedOrgs).ToList());
                PayDebtModelDetailed = list;
                IsBusy = false;
            });
        });
    }
}

/// <summary>
/// Name is the group key; the base constructor copies the items into the collection, while
/// ItemsList keeps the enumerable as passed.
/// </summary>
public class Grouping<K, T> : ObservableCollection<T>
{
    public K Name
    {
        get;
        private set;
    }

    public IEnumerable<T> ItemsList
    {
        get;
        private set;
    }

    public Grouping(K name, IEnumerable<T> items) : base(items)
    {
        Name = name;
        ItemsList = items;
    }
}
