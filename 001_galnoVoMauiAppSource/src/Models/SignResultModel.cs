/*
 * Deserialization target for a sign result carrying a code and a key.
 */
using Newtonsoft.Json;

namespace galnoVo.Maui.AppSource.Models;

public class SignResultModel
{
    [JsonProperty("code")]
    public string? Code { get; set; }

    [JsonProperty("key")]
    public string? Key { get; set; }
}
