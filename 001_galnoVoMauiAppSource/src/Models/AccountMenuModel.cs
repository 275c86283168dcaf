/*
 * A mutable menu entry holding an id, a title, an icon string and a Type in TargetType.
 */
using System;

namespace galnoVo.Maui.AppSource.Models
{
    //класс для меню приложения после авторизации 
    public class AccountMenuModel
    {
        #region Properties

        public int Id { get; set; }

        public string Title { get; set; }

        public string Icon { get; set; }

        public Type TargetType { get; set; }

        #endregion Properties
    }
}
