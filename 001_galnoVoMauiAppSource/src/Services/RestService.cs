/*
 * Talks to the portal at ApiUrl. Every request runs on a new HttpClient and is either a JSON POST
 * or a GET whose query string names the operation in t. The reply body is deserialized with
 * Newtonsoft.Json, and any status other than 200 gives null. Token-protected calls take k from
 * GetAccessToken, which keeps one static token for all instances and refreshes it through
 * FetchToken once five minutes or less remain. FetchToken sends SettingsApp.Auth_AuthId and
 * flat-level calls send Address_FlatId, so both must be stored before those calls.
 */
using galnoVo.Maui.AppSource.Controls;
using galnoVo.Maui.AppSource.Models;
using galnoVo.Maui.AppSource.SettingsStorage;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Http. Headers;
using System.Text;

namespace galnoVo.Maui.AppSource.Services
{
    public class RestService : IRestService
    {
        /// <summary>
        /// Each webUrl field holds only the URL its method built most recently; the method reads it
        /// back before any further await, so the stored value matters only within that call.
        /// </summary>
        string webUrlGetToken;

        string webUrlGetAddress;

        string webUrlDeleteAddress;

        string webUrlGetAddressList;

        string webUrlGetPays;

        string webUrlGetDebt;

        string webUrlGetPayDebt;

        string webUrlGetCount;

        string webUrlGetCounters;

        string webUrlSetCounters;

        string webUrlSetPrepay;

        string webUrlSetMkPay;

        string webUrlGetUKInfo;

        /// <summary>
        /// Comma-joined periods and exts, written by both SetPrepay and SetMkPay; each is rebuilt
        /// only when its array is non-empty and is used only in that call.
        /// </summary>
        string periodString;

        string extsString;

        /// <summary>
        /// Static, so every RestService instance shares one cached token; SignIn clears it and
        /// GetAccessToken fills it.
        /// </summary>
        static AccessTokenModel _accessToken;

        /// <summary>
        /// The portal's app_hint.php address: the GALNOVO_API_URL setting, else the portal's own.
        /// </summary>
        static string ApiUrl => Environment.GetEnvironmentVariable("GALNOVO_API_URL") ?? "https://www.housing-portal.example/portal5/app_hint.php";

        /// <summary>
        /// Creates an account by POSTing a SignUpContent with method mobcreate and no token;
        /// returns the parsed SignResultModel on 200 and null otherwise, while transport failures
        /// surface as exceptions from PostAsync.
        /// </summary>
        public async Task<SignResultModel> SignUp(string login, string password)
        {
            var json = JsonConvert.SerializeObject(new SignUpContent { Method = "mobcreate", Login = login, Password = password });

            //Add data to request
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            // The using declaration disposes the client when the method returns, which is after
            // the body has been read.
            using var client = new HttpClient();

            // ApiUrl is a property, so the environment variable is read again on each request and
            // a change applies to the next call.
            var result = await client.PostAsync(new Uri(ApiUrl), content);

            if (result.StatusCode == HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<SignResultModel>(await result.Content.ReadAsStringAsync());
            }

            return null;
        }
        
        /// <summary>
        /// Logs in with method mobauth; like SignUp it needs no token and returns null on a non-200
        /// reply.
        /// </summary>
        public async Task<SignResultModel> SignIn(string login, string password)
        {
            // Dropping the cached token first means GetAccessToken cannot hand back a token from
            // an earlier session.
            _accessToken = null;
            string json = JsonConvert.SerializeObject(new SignInContent { Method = "mobauth", Login = login, Password = password });

            //Add data to request
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            using var client = new HttpClient();

            var result = await client.PostAsync(new Uri(ApiUrl), content);

            if (result.StatusCode == HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<SignResultModel>(await result.Content.ReadAsStringAsync());
            }

            return null;
        }
        
        public async Task<AccessTokenModel> GetAccessToken()
        {
            // The property pattern is false for null as well as for an expired token, so both
            // cases fall through to a fetch.
            if (_accessToken is { Expired: false })
            {
                return _accessToken;
            }

            // A null from FetchToken is cached too, so the next call fetches again; callers read
            // .Token straight off the result, so a failed fetch ends in a NullReferenceException
            // inside them.
            _accessToken = await FetchToken();

            return _accessToken;
        }

        /// <summary>
        /// Always goes to the network and bypasses the cache; it sends the stored Auth_AuthId as v
        /// and no k.
        /// </summary>
        public async Task<AccessTokenModel> FetchToken()
        {
            webUrlGetToken = $"{ApiUrl}?t=token&v={SettingsApp.Auth_AuthId}";
            
            using var client = new HttpClient();
            var result = await client.GetAsync(webUrlGetToken);

            if (result.StatusCode == HttpStatusCode.OK)
            {
                // Newtonsoft.Json has to use the AccessTokenModel constructor, matching its token
                // and expiresInSeconds parameters to JSON keys, so Expires is counted from the
                // moment this line parses the reply.
                return JsonConvert.DeserializeObject<AccessTokenModel>(await result.Content.ReadAsStringAsync());
            }

            return null;
        }
        
        /// <summary>
        /// Lists streets, the houses on the stored street, or the flats in the stored house, so
        /// choices go street, house, flat, with each id saved to SettingsApp before the next list
        /// is requested.
        /// </summary>
        public async Task<ObservableCollection<AddressModel>> GetAddress(AddressType addressType)
        {
            // Each branch awaits the token itself; an AddressType outside these three builds no
            // new URL.
            switch (addressType)
            {
                case AddressType.Street:
                    webUrlGetAddress = $"{ApiUrl}?t=street&k={(await GetAccessToken()).Token}";
                    break;
                case AddressType.House:
                    webUrlGetAddress = $"{ApiUrl}?t=house&v={SettingsApp.Address_StreetId}&k={(await GetAccessToken()).Token}";
                    break;
                case AddressType.Flat:
                    webUrlGetAddress = $"{ApiUrl}?t=flat&v={SettingsApp.Address_HouseId}&k={(await GetAccessToken()).Token}";
                    break;
            }
            
            using var client = new HttpClient();
            var result = await client.GetAsync(webUrlGetAddress);
            
            if (result.StatusCode == HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<ObservableCollection<AddressModel>>(await result.Content.ReadAsStringAsync());
            }

            return null;
        }

        /// <summary>
        /// Attaches the flat stored in Address_FlatId to the account; the password travels in the
        /// JSON body under pass rather than in the query string.
        /// </summary>
        public async Task<ApiResultModel> AddAddress(string password)
        {
            var json = JsonConvert.SerializeObject(new AddAddressContent { Method = "mobadd", FlatId = SettingsApp.Address_FlatId, Token = (await GetAccessToken()).Token, Password = password });

            //Add data to request
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            using var client = new HttpClient();

            // ConfigureAwait(false) lets the parsing below run off the caller's synchronization
            // context; the caller's own await still resumes on its context.
            var result = await client.PostAsync(new Uri(ApiUrl), content).ConfigureAwait(false);

            if (result.StatusCode == HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<ApiResultModel>(await result.Content.ReadAsStringAsync());
            }

            return null;
        }
        
        /// <summary>
        /// Takes the flat id as an argument instead of reading Address_FlatId, so any listed flat
        /// can be removed without selecting it first.
        /// </summary>
        public async Task<ApiResultModel> DeleteAddress(string flatId) //метод удаления жилых помещений
        {
            webUrlDeleteAddress = $"{ApiUrl}?t=mobdel&v={flatId}&k={(await GetAccessToken()).Token}";
            
            using var client = new HttpClient();
            var result = await client.GetAsync(webUrlDeleteAddress);
            
            if (result.StatusCode == HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<ApiResultModel>(await result.Content.ReadAsStringAsync());
            }
            
            return null;
        }
        
        /// <summary>
        /// Unlike the other methods, this one catches a deserialization failure: a body that is not
        /// a JSON array of AccountAddressModel returns null, the same as a non-200 status, so
        /// callers cannot tell the two apart.
        /// </summary>
        public async Task<ObservableCollection<AccountAddressModel>> GetAddressesList()
        {
            webUrlGetAddressList = $"{ApiUrl}?t=moblist&k={(await GetAccessToken()).Token}";
            
            using var client = new HttpClient();
            var result = await client.GetAsync(webUrlGetAddressList);
            
            if (result.StatusCode == HttpStatusCode.OK)
            {
                string text = await result.Content.ReadAsStringAsync();
                
                try
                {
                    return JsonConvert.DeserializeObject<ObservableCollection<AccountAddressModel>>(text);
                }
                catch
                {
                    return null;
                }
            }
            
            return null;
        }
        
        /// <summary>
        /// GETs t=pays for the flat in Address_FlatId; a body that does not match PaysModel throws
        /// from DeserializeObject instead of returning null.
        /// </summary>
        public async Task<ObservableCollection<PaysModel>> GetPays()
        {
            webUrlGetPays = $"{ApiUrl}?t=pays&v={SettingsApp.Address_FlatId}&k={(await GetAccessToken()).Token}";
            
            using var client = new HttpClient();
            var result = await client.GetAsync(webUrlGetPays);
            
            if (result.StatusCode == HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<ObservableCollection<PaysModel>>(await result.Content.ReadAsStringAsync());
            }
            
            return null;
        }
        
        /// <summary>
        /// Same shape as GetPays with t=debt; each item is built through the DebtModel constructor.
        /// </summary>
        public async Task<ObservableCollection<DebtModel>> GetDebt()
        {
            webUrlGetDebt = $"{ApiUrl}?t=debt&v={SettingsApp.Address_FlatId}&k={(await GetAccessToken()).Token}";
            
            using var client = new HttpClient();
            var result = await client.GetAsync(webUrlGetDebt);
            
            if (result.StatusCode == HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<ObservableCollection<DebtModel>>(await result.Content.ReadAsStringAsync());
            }
            
            return null;
        }
        
        /// <summary>
        /// Same shape with t=paydebt, returning PayDebtModel items, the same type SetPrepay
        /// returns.
        /// </summary>
        public async Task<ObservableCollection<PayDebtModel>> GetPayDebt()
        {
            webUrlGetPayDebt = $"{ApiUrl}?t=paydebt&v={SettingsApp.Address_FlatId}&k={(await GetAccessToken()).Token}";
            
            using var client = new HttpClient();
            var result = await client.GetAsync(webUrlGetPayDebt);
            
            if (result.StatusCode == HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<ObservableCollection<PayDebtModel>>(await result.Content.ReadAsStringAsync());
            }
            
            return null;
        }
        
        /// <summary>
        /// Same shape with t=count; each CountModel is built through its constructor, so its
        /// read-only values come only from there.
        /// </summary>
        public async Task<ObservableCollection<CountModel>> GetCount()
        {
            webUrlGetCount = $"{ApiUrl}?t=count&v={SettingsApp.Address_FlatId}&k={(await GetAccessToken()).Token}";
            
            using var client = new HttpClient();
            var result = await client.GetAsync(webUrlGetCount);
            
            if (result.StatusCode == HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<ObservableCollection<CountModel>>(await result.Content.ReadAsStringAsync());
            }
            
            return null;
        }
        
       
        /// <summary>
        /// Puts k before v in the query, which does not change the parameters the server receives.
        /// </summary>
        public async Task<ObservableCollection<CountersModel>> GetCounters()
        {
            webUrlGetCounters = $"{ApiUrl}?t=counters&k={(await GetAccessToken()).Token}&v={SettingsApp.Address_FlatId}";
            
            using var client = new HttpClient();
            var result = await client.GetAsync(webUrlGetCounters);
            
            if (result.StatusCode == HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<ObservableCollection<CountersModel>>(await result.Content.ReadAsStringAsync());
            }
            
            return null;
        }
        
        /// <summary>
        /// Submits a meter reading by GET. Commas in volume become dots, so 12,5 typed with a comma
        /// separator goes out as volume=12.5; num, crc and counterId are inserted as they are.
        /// </summary>
        public async Task<ApiResultModel> SetCounters(string volume, int num, string crc, string counterId)
        {
            webUrlSetCounters = $"{ApiUrl}?t=setcounter&k={(await GetAccessToken()).Token}&v={SettingsApp.Address_FlatId}&volume={volume.Replace(",", ".")}&num={num}&crc={crc}&counterid={counterId}";
            
            using var client = new HttpClient();
            var result = await client.GetAsync(webUrlSetCounters);
            
            if (result.StatusCode == HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<ApiResultModel>(await result.Content.ReadAsStringAsync());
            }
            
            return null;
        }
        
        /// <summary>
        /// Returns the PayDebtModel list for a prepayment of sum on the stored flat; sum goes into
        /// the query as the caller's string, with no comma replacement.
        /// </summary>
        public async Task<ObservableCollection<PayDebtModel>> SetPrepay(string sum, string[] periods = null, string[] exts = null)
        {
            // A null array counts as empty. When both are empty, only the sum is sent.
            periods ??= [];
            exts ??= [];
            // The four tests cover each mix of empty and non-empty arrays once, so exactly one URL
            // is built.
            if (periods.Length == 0 && exts.Length == 0)
                webUrlSetPrepay = $"{ApiUrl}?t=prepay&k={(await GetAccessToken()).Token}&v={SettingsApp.Address_FlatId}&sum={sum}";
            // Aggregate without a seed throws on an empty array, which the Length test in front of
            // each call rules out; it joins ["a","b","c"] into a,b,c.
            if(periods.Length == 0 && exts.Length != 0)
            {
                extsString = exts.Aggregate((current, next) => current + "," + next); // приводим массив к строке (ext для строки)
                webUrlSetPrepay = $"{ApiUrl}?t=prepay&k={(await GetAccessToken()).Token}&v={SettingsApp.Address_FlatId}&ext={extsString}&sum={sum}";
            }
            if(periods.Length != 0 && exts.Length == 0)
            {
                periodString = periods.Aggregate((current, next) => current + "," + next); // приводим массив к строке (period для строки)
                webUrlSetPrepay = $"{ApiUrl}?t=prepay&k={(await GetAccessToken()).Token}&v={SettingsApp.Address_FlatId}&period={periodString}&sum={sum}";
            }
            if (periods.Length != 0 && exts.Length != 0)
            {
                periodString = periods.Aggregate((current, next) => current + "," + next); // приводим массив к строке (period для строки)
                extsString = exts.Aggregate((current, next) => current + "," + next); // приводим массив к строке (ext для строки)
                // When both lists are present, period comes before ext, and sum always comes last.
                webUrlSetPrepay = $"{ApiUrl}?t=prepay&k={(await GetAccessToken()).Token}&v={SettingsApp.Address_FlatId}&period={periodString}&ext={extsString}&sum={sum}";
            }
            
            using var client = new HttpClient();
            var result = await client.GetAsync(webUrlSetPrepay);
            
            if (result.StatusCode == HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<ObservableCollection<PayDebtModel>>(await result.Content.ReadAsStringAsync());
            }

            return null;
        }
        
        /// <summary>
        /// Same branching as SetPrepay, but it returns a PaymentLinkModel and also sends
        /// paymentType as optype.
        /// </summary>
        public async Task<PaymentLinkModel> SetMkPay(decimal? sum, string paymentType, string[] periods = null, string[] exts = null)
        {
            // The same rules apply as in SetPrepay: a null array counts as empty, and with both
            // empty only the sum and the payment type are sent.
            periods ??= [];
            exts ??= [];
            // sum.ToString() uses the current culture, so 1500.5m gives 1500.5 or 1500,5, and the
            // comma replacement sends sum=1500.5 either way; a null sum prints as an empty string,
            // so sum= goes out empty.
            if (periods.Length == 0 && exts.Length == 0)
                webUrlSetMkPay = $"{ApiUrl}?t=mkpay&k={(await GetAccessToken()).Token}&v={SettingsApp.Address_FlatId}&sum={sum.ToString().Replace(",", ".")}&optype={paymentType}";
            if(periods.Length == 0 && exts.Length != 0)
            {
                extsString = exts.Aggregate((current, next) => current + "," + next); // приводим массив к строке (ext для строки)
                webUrlSetMkPay = $"{ApiUrl}?t=mkpay&k={(await GetAccessToken()).Token}&v={SettingsApp.Address_FlatId}&ext={extsString}&sum={sum.ToString().Replace(",", ".")}&optype={paymentType}";
            }
            if(periods.Length != 0 && exts.Length == 0)
            {
                periodString = periods.Aggregate((current, next) => current + "," + next); // приводим массив к строке (period для строки)
                webUrlSetMkPay = $"{ApiUrl}?t=mkpay&k={(await GetAccessToken()).Token}&v={SettingsApp.Address_FlatId}&period={periodString}&sum={sum.ToString().Replace(",", ".")}&optype={paymentType}";
            }
            if (periods.Length != 0 && exts.Length != 0)
            {
                periodString = periods.Aggregate((current, next) => current + "," + next); // приводим массив к строке (period для строки)
                extsString = exts.Aggregate((current, next) => current + "," + next); // приводим массив к строке (ext для строки)
                webUrlSetMkPay = $"{ApiUrl}?t=mkpay&k={(await GetAccessToken()).Token}&v={SettingsApp.Address_FlatId}&period={periodString}&ext={extsString}&sum={sum.ToString().Replace(",", ".")}&optype={paymentType}";
            }
            
            using var client = new HttpClient();
            var result = await client.GetAsync(webUrlSetMkPay);
            
            if (result.StatusCode == HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<PaymentLinkModel>(await result.Content.ReadAsStringAsync());
            }

            return null;
        }
        
        /// <summary>
        /// Returns label and value pairs from t=info for the stored flat.
        /// </summary>
        public async Task<ObservableCollection<AboutUKModel>> GetUKInfo()
        {
            webUrlGetUKInfo = $"{ApiUrl}?t=info&k={(await GetAccessToken()).Token}&v={SettingsApp.Address_FlatId}";
            
            using var client = new HttpClient();
                
            var result = await client.GetAsync(webUrlGetUKInfo);
            
            if (result.StatusCode == HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<ObservableCollection<AboutUKModel>>(await result.Content.ReadAsStringAsync());
            }

            return null;
        }
        
        /// <summary>
        /// Sends the name in a UserContent POST with method setuinfo and type name; SetUserEmail
        /// differs only in sending mail as the type.
        /// </summary>
        public async Task<ApiResultModel> SetUserName(string userName)
        {
            var json = JsonConvert.SerializeObject(new UserContent { Method = "setuinfo", UserInfo = userName, Token = (await GetAccessToken()).Token, UserInfoType = "name"});
            
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            using var client = new HttpClient();

            // As in AddAddress, ConfigureAwait(false) covers only this method's continuation.
            var result = await client.PostAsync(new Uri(ApiUrl), content).ConfigureAwait(false);

            if (result.StatusCode == HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<ApiResultModel>(await result.Content.ReadAsStringAsync());
            }

            return null;
        }
        
        /// <summary>
        /// Same request as SetUserName, with UserInfoType mail.
        /// </summary>
        public async Task<ApiResultModel> SetUserEmail(string userEmail)
        {
            var json = JsonConvert.SerializeObject(new UserContent { Method = "setuinfo", UserInfo = userEmail, Token = (await GetAccessToken()).Token, UserInfoType = "mail"});
            
            var content = new StringContent(json, Encoding.UTF8, "application/json");

            using var client = new HttpClient();

            var result = await client.PostAsync(new Uri(ApiUrl), content).ConfigureAwait(false);

            if (result.StatusCode == HttpStatusCode.OK)
            {
                return JsonConvert.DeserializeObject<ApiResultModel>(await result.Content.ReadAsStringAsync());
            }

            return null;
        }
    }
}
