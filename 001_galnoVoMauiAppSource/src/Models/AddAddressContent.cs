/*
 * Body that AddAddress serializes to JSON, mapping the method name, flat id, access token and
 * password to the short keys t, v, k and pass.
 */
using Newtonsoft.Json;

namespace galnoVo.Maui.AppSource.Models
{
    public class AddAddressContent
    {
        #region Properties

        [JsonProperty("t")]
        public string Method { set; get; }

        [JsonProperty("v")]
        public string FlatId { set; get; }

        [JsonProperty("k")]
        public string Token { set; get; }

        [JsonProperty("pass")]
        public string Password { set; get; }

        #endregion
    }
}
