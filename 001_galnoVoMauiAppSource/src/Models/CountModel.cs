/*
 * Immutable charge line set once in the constructor; GetCount builds lists of it, binding JSON
 * keys to the constructor's parameter names.
 */
namespace galnoVo.Maui.AppSource.Models
{
    public class CountModel
    {
        #region Constructors

        public CountModel(string period, string servname, double price, string unit, double summ, double volume)
        {
            Period = period;
            Serv = servname;
            Price = price;
            Unit = unit;
            Summ = summ;
            Volume = volume;
        }

        #endregion

        #region Properties

        public string Period { get; }

        public string Serv { get; }

        public double Price { get; }

        public string Unit { get; }

        public double Summ { get; }

        public double Volume { get; }

        public string Consumption
        {
            // Volume is formatted in the current culture: 12.5 with unit m3 gives "12.5 m3" or
            // "12,5 m3".
            get { return $"{Volume} {Unit}"; }
        }

        #endregion
    }
}
