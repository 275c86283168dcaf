/*
 * Immutable debt line for one period and service; GetDebt builds lists of it through the
 * constructor.
 */
namespace galnoVo.Maui.AppSource.Models
{
    public class DebtModel
    {
        #region Constructors

        public DebtModel(string period, string serv, string serv_name, double summ, double fine)
        {
            Period = period;
            Serv = serv;
            ServName = serv_name;
            Summ = summ;
            Fine = fine;
        }

        #endregion

        #region Properties

        public string Period { get; }

        public string Serv { get; }

        public string ServName { get; }

        public double Summ { get; }

        public double Fine { get; }

        public double Sum
        {
            // Adds the fine to the amount: Summ 1500.25 with Fine 12.5 gives Sum 1512.75.
            get { return Summ + Fine; }
        }

        #endregion
    }
}
