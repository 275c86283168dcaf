/*
 * Three address kinds, taken by IRestService.GetAddress as its only parameter.
 */
namespace galnoVo.Maui.AppSource.Controls;

public enum AddressType
{
    Street,
    House,
    Flat
}
