/*
 * Serializable payload whose JSON keys t, v, k and p match the query parameter names used by the
 * setuinfo URL templates.
 */
using Newtonsoft.Json;

namespace galnoVo.Maui.AppSource.Models;

public class UserContent
{
    [JsonProperty("t")]
    public string? Method { get; set; }

    [JsonProperty("v")]
    public string? UserInfo { get; set; }

    [JsonProperty("k")]
    public string? Token { get; set; }

    [JsonProperty("p")]
    public string? UserInfoType { get; set; }
}
