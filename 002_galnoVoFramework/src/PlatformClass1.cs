using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
namespace galnoVo.Framework
{
    /// <summary>
    /// Declares an empty public class with no members.
    /// </summary>
    public class PlatformClass1
    {
    }
}
