/*
 * Declares the asynchronous calls for sign-in, tokens, addresses, payments, debts, counters and
 * user profile updates; each returns a Task, and list results come back as ObservableCollection
 * instances.
 */
using galnoVo.Maui.AppSource.Controls;
using galnoVo.Maui.AppSource.Models;
using System.Collections.ObjectModel;

namespace galnoVo.Maui.AppSource.Services;

public interface IRestService
{
    Task<SignResultModel> SignIn(string login, string password);
    Task<SignResultModel> SignUp(string login, string password);
    Task<AccessTokenModel> GetAccessToken();
    Task<ObservableCollection<AddressModel>> GetAddress(AddressType addressType);
    Task<ApiResultModel> AddAddress(string password);
    Task<ApiResultModel> DeleteAddress(string flatId);
    Task<ObservableCollection<AccountAddressModel>> GetAddressesList();
    Task<ObservableCollection<PaysModel>> GetPays();
    Task<ObservableCollection<DebtModel>> GetDebt();
    Task<ObservableCollection<PayDebtModel>> GetPayDebt();
    Task<ObservableCollection<CountModel>> GetCount();
    Task<ObservableCollection<CountersModel>> GetCounters();
    Task<ApiResultModel> SetCounters(string volume, int num, string crc, string counterId);
    /// <summary>
    /// Periods and exts default to null, so callers may pass only the sum.
    /// </summary>
    Task<ObservableCollection<PayDebtModel>> SetPrepay(string sum, string[] periods = null, string[] exts = null);
    /// <summary>
    /// Unlike SetPrepay, sum is a nullable decimal here and a single PaymentLinkModel comes back
    /// rather than a collection.
    /// </summary>
    Task<PaymentLinkModel> SetMkPay(decimal? sum, string paymentType, string[] periods = null, string[] exts = null);
    Task<ObservableCollection<AboutUKModel>> GetUKInfo();
    Task<ApiResultModel> SetUserName(string userName);
    Task<ApiResultModel> SetUserEmail(string userEmail);
}
