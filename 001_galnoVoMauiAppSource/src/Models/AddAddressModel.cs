/*
 * Declares an empty class with no members or behavior.
 */
namespace galnoVo.Maui.AppSource.Models
{
    public class AddAddressModel
    {
    }
}
