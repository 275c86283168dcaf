/*
 * Pairs a token with its lifetime: the constructor turns the seconds into a UTC expiry, and
 * Expired becomes true once five minutes or less remain.
 */
using System;

namespace galnoVo.Maui.AppSource.Models
{
    public class AccessTokenModel
    {
        static readonly TimeSpan Threshold = new TimeSpan(0, 5, 0);

        public AccessTokenModel(string token, int expiresInSeconds)
        {
            Token = token;
            ExpiresInSeconds = expiresInSeconds;

            Expires = DateTime.UtcNow.AddSeconds(ExpiresInSeconds);
        }

        public string Token { get; } //токен

        public int ExpiresInSeconds { get; } //количество секунд

        public DateTime Expires { get; }

        /// <summary>
        /// Example: a token built with 240 seconds reads as expired at once.
        /// </summary>
        public bool Expired => (Expires - DateTime.UtcNow).TotalSeconds <= Threshold.TotalSeconds;
    }
}
