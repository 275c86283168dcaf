/*
 * Mutable holder for a counter id, a volume kept as text and an error message.
 */
namespace galnoVo.Maui.AppSource.Models
{
    public class CountersResultsPopupModel
    {
        #region Properties

        public string CounterId { set; get; }

        public string Volume { set; get; }

        public string Error_Msg { set; get; }

        #endregion
    }
}
