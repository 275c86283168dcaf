/*
 * Two named kinds of user data: Name, then Email.
 */
namespace galnoVo.Maui.AppSource.Views;

public enum UserData
{
    Name,
    Email
}
