namespace galnoVo.Framework
{
    /// <summary>
    /// Declares an empty class inheriting the Android resource designer Resource type.
    /// </summary>
    public class Resource : _Microsoft.Android.Resource.Designer.Resource
    {
    }
}
