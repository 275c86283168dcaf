namespace galnoVo.Maui.AppSource.AppFonts;

public partial class FontIcon
{
}
