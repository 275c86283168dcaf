/*
 * Lets the user edit a counter reading by tapping its label. A popup returns the new value, which
 * is stored in the view model's NewVolumes under the label's ClassId. The handler then compares it
 * with the stored value in Volumes, sets the class fields dif and consumptionCurrentMonth, and
 * updates the neighbouring difference label, abordImageButton and consumption label.
 */
using galnoVo.Maui.AppSource.ViewModels;
using galnoVo.Maui.AppSource.Views.Popups;
using galnoVo.Framework.Controls.Popups;

namespace galnoVo.Maui.AppSource.Views;

public partial class CountersPage : ContentView
{
    private async void ReadingLabel_Tapped(object sender, TappedEventArgs e)
    {
        CountersViewModel viewModel = BindingContext as CountersViewModel;
        Label consEntry = sender as Label;
        // The other controls are looked up by name on the tapped label's grandparent, so difLabel,
        // consumptionLabel and abordImageButton must stay inside that same container.
        Label difLabel = consEntry.Parent.Parent.FindByName("difLabel") as Label;
        Label consumptionLabel = consEntry.Parent.Parent.FindByName("consumptionLabel") as Label;
        ImageButton abordImageButton = consEntry.Parent.Parent.FindByName("abordImageButton") as ImageButton;
        // ClassId is the key into NewVolumes, Volumes and Counters; without it the tap does
        // nothing.
        if (consEntry.ClassId != null)
        {
            string val = await PopupAction.DisplayPopup(new CountersChangeReadingsPopup(Convert.ToDouble(consEntry.Text)));
            // An empty string from the popup (or none, when back closes it) leaves the reading and
            // labels unchanged.
            if (!string.IsNullOrEmpty(val))
            {
                viewModel.NewVolumes[consEntry.ClassId] = Convert.ToDouble(val).ToString();
                // Pads to six integer and three decimal digits, e.g. 1234.5 shows as 001234.500.
                consEntry.Text = string.Format("{0:000000.000}", Convert.ToDouble(val));
                // E.g. a new reading of 1250.5 against a stored 1234.5 gives dif 16, shown below
                // as +16.00 in green.
                dif = Convert.ToDouble(viewModel.NewVolumes[consEntry.ClassId]) - Convert.ToDouble(viewModel.Volumes[consEntry.ClassId]);
                if (dif > 0)
                {
                    difLabel.Text = string.Format("+{0:f2}", dif);
                    difLabel.TextColor = Color.FromRgb(0, 128, 0);
                    abordImageButton.IsVisible = true;
                    // Adds the change to the Volume of the first counter with this ClassId.
                    consumptionCurrentMonth = dif + viewModel.Counters.Where(x => x.Counter_id == consEntry.ClassId).FirstOrDefault().Volume;
                    consumptionLabel.IsVisible = true;
                    consumptionLabel.Text = string.Format("Расход текущего месяца: {0:f2}", consumptionCurrentMonth);
                }
                else if (dif == 0)
                {
                    // An unchanged reading clears the difference and hides the button and
                    // consumption label.
                    difLabel.Text = "";
                    abordImageButton.IsVisible = false;
                    consumptionLabel.IsVisible = false;
                }
                else if (dif < 0)
                {
                    difLabel.Text = string.Format("{0:f2}", dif);
                    difLabel.TextColor = Color.FromRgb(255, 0, 0);
                    abordImageButton.IsVisible = true;
                    // Same sum as the positive branch, so a lower reading reduces this month's
                    // consumption.
                    consumptionCurrentMonth = dif + viewModel.Counters.Where(x => x.Counter_id == consEntry.ClassId).FirstOrDefault().Volume;
                    consumptionLabel.IsVisible = true;
                    consumptionLabel.Text = string.Format("Расход текущего месяца: {0:f2}", consumptionCurrentMonth);
                }
            }
        }
    }
}
