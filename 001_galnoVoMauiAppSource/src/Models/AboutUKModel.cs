/*
 * One label and value pair, bound to the JSON keys label and value; GetUKInfo returns lists of
 * them.
 */
using Newtonsoft.Json;

namespace galnoVo.Maui.AppSource.Models
{
    public class AboutUKModel
    {
        #region Properties

        [JsonProperty("label")]
        public string Label { set; get; }

        [JsonProperty("value")]
        public string Value { set; get; }

        #endregion
    }
}
