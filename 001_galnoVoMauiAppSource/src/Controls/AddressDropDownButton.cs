/*
 * The button's text follows CurrentItem: a change to CurrentItem or Placeholder runs
 * ShowCurrentItem, so a null item shows the placeholder and any other item shows its
 * DisplayMember. A tap only raises OpenPickerEvent. The picker opens when something sets
 * IsDisplayPickerControl to true; the button then awaits PopupAction for an
 * AddressPickerControlView of AddressType and sets the flag back afterwards.
 */
using galnoVo.Framework.Controls.Popups;
using galnoVo.Maui.AppSource.Models;

namespace galnoVo.Maui.AppSource.Controls;

/// <summary>
/// Shows the picked street, house or flat (its DisplayMember), or the placeholder; a tap raises
/// OpenPickerEvent, and IsDisplayPickerControl opens the picker whose choice becomes CurrentItem.
/// </summary>
public class AddressDropDownButton : Button
{
    public static readonly BindableProperty PlaceholderProperty =
        BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(AddressDropDownButton), null,
            propertyChanged: (bindable, oldValue, newValue) => ((AddressDropDownButton)bindable).ShowCurrentItem());

    public static readonly BindableProperty CurrentItemProperty =
        BindableProperty.Create(nameof(CurrentItem), typeof(object), typeof(AddressDropDownButton), null,
            propertyChanged: (bindable, oldValue, newValue) => ((AddressDropDownButton)bindable).ShowCurrentItem());

    public static readonly BindableProperty IsDisplayPickerControlProperty =
        BindableProperty.Create(nameof(IsDisplayPickerControl), typeof(bool), typeof(AddressDropDownButton), false,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                // Only a change to true opens the picker; the change back to false, made by
                // DisplayPickerControl when it is done, does nothing here.
                if ((bool)newValue)
                    ((AddressDropDownButton)bindable).DisplayPickerControl();
            });

    public event EventHandler OpenPickerEvent;

    public string Placeholder
    {
        get => (string)GetValue(PlaceholderProperty);
        set => SetValue(PlaceholderProperty, value);
    }

    public object CurrentItem
    {
        get => GetValue(CurrentItemProperty);
        set => SetValue(CurrentItemProperty, value);
    }

    public bool IsDisplayPickerControl
    {
        get => (bool)GetValue(IsDisplayPickerControlProperty);
        set => SetValue(IsDisplayPickerControlProperty, value);
    }

    public string DisplayMember { get; set; }

    public AddressType AddressType { get; set; }

    public AddressDropDownButton()
    {
        Clicked += (sender, e) => OpenPickerEvent?.Invoke(this, e);
    }

    private async void DisplayPickerControl()
    {
        object item = await PopupAction.DisplayPopup(new AddressPickerControlView(AddressType));
        // Closing the picker without a choice keeps the current item.
        if (item is AddressModel address)
            CurrentItem = address;
        // Setting the flag back to false re-arms it, because a property that is already true fires
        // no propertyChanged when it is set to true again.
        IsDisplayPickerControl = false;
    }

    private void ShowCurrentItem()
    {
        // DisplayMember is read by reflection from the item's runtime type; a missing property or
        // a null value leaves the text null rather than showing the placeholder.
        Text = CurrentItem == null
            ? Placeholder
            : CurrentItem.GetType().GetProperty(DisplayMember)?.GetValue(CurrentItem)?.ToString();
    }
}
