/*
 * Subclass of Entry that adds no members and only provides a distinct type.
 */
namespace galnoVo.Maui.AppSource.Customs;

public class CustomEntry : Entry
{
}
