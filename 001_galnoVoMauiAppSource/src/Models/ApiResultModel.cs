/*
 * Error reply parsed by several RestService calls from the JSON keys error_code and error_msg,
 * both kept as strings.
 */
using Newtonsoft.Json;

namespace galnoVo.Maui.AppSource.Models
{
    public class ApiResultModel
    {
        #region Properties

        [JsonProperty("error_code")]
        public string error_code { get; set; }

        [JsonProperty("error_msg")]
        public string error_msg { get; set; }

        #endregion
    }
}
