/*
 * Request body for sign-in, serialized by Newtonsoft.Json under the short keys t, login and pass.
 */
using Newtonsoft.Json;

namespace galnoVo.Maui.AppSource.Models;
public class SignInContent
{
    [JsonProperty("t")]
    public string? Method { get; set; }

    [JsonProperty("login")] 
    public string? Login { get; set; }

    [JsonProperty("pass")] 
    public string? Password { get; set; }
}
