namespace galnoVo.Maui.AppSource.Models
{
    //для сущностей выбора улицы, дома и квартиры 
    public class AddressModel
    {
        #region Properties

        public int id { get; set; }
        public string name { get; set; }

        #endregion
    }
}
