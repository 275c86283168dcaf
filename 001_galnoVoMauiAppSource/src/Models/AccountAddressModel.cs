using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;

namespace galnoVo.Maui.AppSource.Models
{
    /// <summary>
    /// One flat linked to the account, as returned by the list call; IsChecked marks the current one.
    /// </summary>
    public partial class AccountAddressModel : ObservableObject
    {
        #region Properties

        [JsonProperty("v")]
        public string V { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("flsk")]
        public string Flsk { get; set; }

        [JsonProperty("uk_name")]
        public string Uk_name { get; set; }

        [ObservableProperty]
        [property: JsonIgnore]
        private bool isChecked;

        #endregion
    }
}
