/*
 * Drives a meter-readings view where each meter row has step buttons that move a pending reading
 * up or down, shows the change against the recorded reading and the resulting month consumption,
 * and lets the user undo or confirm. The view model holds two string maps keyed by the meter id
 * carried in consEntry's ClassId: Volumes with the recorded reading and NewVolumes with the
 * pending one. Step presses and undo only touch NewVolumes and the row's labels. Confirm sends the
 * readings, shows the collected Results in a popup, reloads the counters and resets counterIndex
 * and Results.
 */
using galnoVo.Framework.Controls.Popups;
using galnoVo.Maui.AppSource.Models;
using galnoVo.Maui.AppSource.Services;
using galnoVo.Maui.AppSource.SettingsStorage;
using galnoVo.Maui.AppSource.ViewModels;
using epj.Expander.Maui;

namespace galnoVo.Maui.AppSource.Views
{
    public partial class CountersPage : ContentView
    {
        /// <summary>
        /// The REST service is resolved from DependencyService when the field initializers run,
        /// once per page instance and before the constructor body.
        /// </summary>
        IRestService _rest = DependencyService.Get<IRestService>();
        ApiResultModel resultModels = new ApiResultModel();
        /// <summary>
        /// counterIndex is set back to 0 after each confirm, so every send starts again from the
        /// first meter.
        /// </summary>
        private int counterIndex;
        /// <summary>
        /// dif and consumptionCurrentMonth are page-level fields shared by all meter rows; each
        /// press overwrites them for the meter just changed, so they hold no per-meter state
        /// between presses.
        /// </summary>
        private double dif;
        private double consumptionCurrentMonth;
        /// <summary>
        /// Results collects entries for the results popup during a send; OnConfirmTapped hands this
        /// same list to the popup and clears it afterwards, so entries do not carry over to the
        /// next confirm.
        /// </summary>
        List<CountersResultsPopupModel> Results;
        public CountersPage()
        {
            InitializeComponent();
            // Results is created right after InitializeComponent, before any button handler can
            // run.
            Results = new List<CountersResultsPopupModel>();
            // Animations are switched on through a static call on the Expander type rather than on
            // a particular expander instance.
            Expander.EnableAnimations(true);
        }

        /// <summary>
        /// Handles every step button in a meter row; the button's ClassId names the step, and the
        /// eight cases differ only in the amount added or subtracted. The named labels and the undo
        /// button are looked up two parents above the button, and consEntry's ClassId is the key
        /// into NewVolumes, Volumes and Counters.
        /// </summary>
        private void ConsBtnClicked(object sender, EventArgs e)
        {

            var button = sender as Button;

            var consEntry = (button.Parent.Parent.FindByName("consEntry") as Label);
            var difLabel = (button.Parent.Parent.FindByName("difLabel") as Label);
            var consLabel = (button.Parent.Parent.FindByName("consumptionLabel") as Label);
            var abordButton = (button.Parent.Parent.FindByName("abordImageButton") as ImageButton);
            var viewModel = (this.BindingContext as CountersViewModel);
            // A ClassId that matches none of the cases leaves the reading and labels unchanged.
            switch (button.ClassId)
            {
                // Each case stores the stepped value as the pending reading, then shows it with
                // six integer digits and three decimals. The next press reads this shown text
                // back, not NewVolumes, so digits past the third decimal are dropped. For example,
                // 42.5 plus 100 is stored as 142.5 and shown as 000142.500.
                case "+100":
                    viewModel.NewVolumes[consEntry.ClassId] = (Convert.ToDouble(consEntry.Text) + 100).ToString();
                    consEntry.Text = string.Format("{0:000000.000}", Convert.ToDouble(consEntry.Text) + 100);
                    // The change is always measured against the recorded reading in Volumes, not
                    // the previous button press, so it shows the total of all steps so far. For
                    // example, pressing +10 then -1 on 100.000 shows +9.00. It is rounded to the
                    // reading's 3 decimals, so +0.1 then -0.1 leaves no change.
                    dif = Math.Round(Convert.ToDouble(viewModel.NewVolumes[consEntry.ClassId]) - Convert.ToDouble(viewModel.Volumes[consEntry.ClassId]), 3);
                    // The sign of dif picks the look: positive shows a plus sign in green,
                    // negative shows red, and zero returns the row to its untouched state.
                    if (dif > 0)
                    {
                        difLabel.Text = string.Format("+{0:f2}", dif);
                        difLabel.TextColor = Color.FromRgb(0, 128, 0);
                        abordButton.IsVisible = true;
                        // Month consumption is dif plus the Volume of the first Counters entry
                        // whose Counter_id equals the meter key, so such an entry must exist for
                        // the row. With Volume 12.5 and dif 3 it shows 15.50.
                        consumptionCurrentMonth = dif + viewModel.Counters.Where(x => x.Counter_id == consEntry.ClassId).FirstOrDefault().Volume;
                        consLabel.IsVisible = true;
                        consLabel.Text = $"Расход текущего месяца: {consumptionCurrentMonth:f2}";
                    }
                    else if (dif == 0)
                    {
                        // With no net change, the undo button and the consumption line are hidden;
                        // difLabel's colour is left as it was, since its text is empty.
                        difLabel.Text = "";
                        abordButton.IsVisible = false;
                        consLabel.IsVisible = false;
                    }
                    else if (dif < 0)
                    {
                        // A negative number already formats with its minus sign, so no sign is
                        // prepended here, unlike the positive branch.
                        difLabel.Text = string.Format("{0:f2}", dif);
                        difLabel.TextColor = Color.FromRgb(255, 0, 0);
                        abordButton.IsVisible = true;
                        consumptionCurrentMonth = dif + viewModel.Counters.Where(x => x.Counter_id == consEntry.ClassId).FirstOrDefault().Volume;
                        consLabel.IsVisible = true;
                        consLabel.Text = $"Расход текущего месяца: {consumptionCurrentMonth:f2}";
                    }
                    break;
                // Same steps as the +100 case with a step of 10.
                case "+10":
                    viewModel.NewVolumes[consEntry.ClassId] = (Convert.ToDouble(consEntry.Text) + 10).ToString();
                    consEntry.Text = string.Format("{0:000000.000}", Convert.ToDouble(consEntry.Text) + 10);
                    dif = Math.Round(Convert.ToDouble(viewModel.NewVolumes[consEntry.ClassId]) - Convert.ToDouble(viewModel.Volumes[consEntry.ClassId]), 3);
                    if (dif > 0)
                    {
                        difLabel.Text = string.Format("+{0:f2}", dif);
                        difLabel.TextColor = Color.FromRgb(0, 128, 0);
                        abordButton.IsVisible = true;
                        consumptionCurrentMonth = dif + viewModel.Counters.Where(x => x.Counter_id == consEntry.ClassId).FirstOrDefault().Volume;
                        consLabel.IsVisible = true;
                        consLabel.Text = $"Расход текущего месяца: {consumptionCurrentMonth:f2}";
                    }
                    else if (dif == 0)
                    {
                        difLabel.Text = "";
                        abordButton.IsVisible = false;
                        consLabel.IsVisible = false;
                    }
                    else if (dif < 0)
                    {
                        difLabel.Text = string.Format("{0:f2}", dif);
                        difLabel.TextColor = Color.FromRgb(255, 0, 0);
                        abordButton.IsVisible = true;
                        consumptionCurrentMonth = dif + viewModel.Counters.Where(x => x.Counter_id == consEntry.ClassId).FirstOrDefault().Volume;
                        consLabel.IsVisible = true;
                        consLabel.Text = $"Расход текущего месяца: {consumptionCurrentMonth:f2}";
                    }
                    break;
                // Same steps with a step of 1; for example, 000099.500 becomes 000100.500.
                case "+1":
                    viewModel.NewVolumes[consEntry.ClassId] = (Convert.ToDouble(consEntry.Text) + 1).ToString();
                    consEntry.Text = string.Format("{0:000000.000}", Convert.ToDouble(consEntry.Text) + 1);
                    dif = Math.Round(Convert.ToDouble(viewModel.NewVolumes[consEntry.ClassId]) - Convert.ToDouble(viewModel.Volumes[consEntry.ClassId]), 3);
                    if (dif > 0)
                    {
                        difLabel.Text = string.Format("+{0:f2}", dif);
                        difLabel.TextColor = Color.FromRgb(0, 128, 0);
                        abordButton.IsVisible = true;
                        consumptionCurrentMonth = dif + viewModel.Counters.Where(x => x.Counter_id == consEntry.ClassId).FirstOrDefault().Volume;
                        consLabel.IsVisible = true;
                        consLabel.Text = $"Расход текущего месяца: {consumptionCurrentMonth:f2}";
                    }
                    else if (dif == 0)
                    {
                        difLabel.Text = "";
                        abordButton.IsVisible = false;
                        consLabel.IsVisible = false;
                    }
                    else if (dif < 0)
                    {
                        difLabel.Text = string.Format("{0:f2}", dif);
                        difLabel.TextColor = Color.FromRgb(255, 0, 0);
                        abordButton.IsVisible = true;
                        consumptionCurrentMonth = dif + viewModel.Counters.Where(x => x.Counter_id == consEntry.ClassId).FirstOrDefault().Volume;
                        consLabel.IsVisible = true;
                        consLabel.Text = $"Расход текущего месяца: {consumptionCurrentMonth:f2}";
                    }
                    break;
                // With 0.1 steps the double sum can carry tiny binary remainders, and the
                // three-decimal display that the next press reads back drops them, so repeated
                // presses do not accumulate them.
                case "+0.1":
                    viewModel.NewVolumes[consEntry.ClassId] = (Convert.ToDouble(consEntry.Text) + 0.1).ToString();
                    consEntry.Text = string.Format("{0:000000.000}", Convert.ToDouble(consEntry.Text) + 0.1);
                    dif = Math.Round(Convert.ToDouble(viewModel.NewVolumes[consEntry.ClassId]) - Convert.ToDouble(viewModel.Volumes[consEntry.ClassId]), 3);
                    if (dif > 0)
                    {
                        difLabel.Text = string.Format("+{0:f2}", dif);
                        difLabel.TextColor = Color.FromRgb(0, 128, 0);
                        abordButton.IsVisible = true;
                        consumptionCurrentMonth = dif + viewModel.Counters.Where(x => x.Counter_id == consEntry.ClassId).FirstOrDefault().Volume;
                        consLabel.IsVisible = true;
                        consLabel.Text = $"Расход текущего месяца: {consumptionCurrentMonth:f2}";
                    }
                    else if (dif == 0)
                    {
                        difLabel.Text = "";
                        abordButton.IsVisible = false;
                        consLabel.IsVisible = false;
                    }
                    else if (dif < 0)
                    {
                        difLabel.Text = string.Format("{0:f2}", dif);
                        difLabel.TextColor = Color.FromRgb(255, 0, 0);
                        abordButton.IsVisible = true;
                        consumptionCurrentMonth = dif + viewModel.Counters.Where(x => x.Counter_id == consEntry.ClassId).FirstOrDefault().Volume;
                        consLabel.IsVisible = true;
                        consLabel.Text = $"Расход текущего месяца: {consumptionCurrentMonth:f2}";
                    }
                    break;
                // There is no lower bound: stepping below the recorded reading takes the red
                // branch, and below zero the display gains a leading minus, as in -000005.000.
                case "-100":
                    viewModel.NewVolumes[consEntry.ClassId] = (Convert.ToDouble(consEntry.Text) - 100).ToString();
                    consEntry.Text = string.Format("{0:000000.000}", Convert.ToDouble(consEntry.Text) - 100);
                    dif = Math.Round(Convert.ToDouble(viewModel.NewVolumes[consEntry.ClassId]) - Convert.ToDouble(viewModel.Volumes[consEntry.ClassId]), 3);
                    if (dif > 0)
                    {
                        difLabel.Text = string.Format("+{0:f2}", dif);
                        difLabel.TextColor = Color.FromRgb(0, 128, 0);
                        abordButton.IsVisible = true;
                        consumptionCurrentMonth = dif + viewModel.Counters.Where(x => x.Counter_id == consEntry.ClassId).FirstOrDefault().Volume;
                        consLabel.IsVisible = true;
                        consLabel.Text = $"Расход текущего месяца: {consumptionCurrentMonth:f2}";
                    }
                    else if (dif == 0)
                    {
                        difLabel.Text = "";
                        abordButton.IsVisible = false;
                        consLabel.IsVisible = false;
                    }
                    else if (dif < 0)
                    {
                        difLabel.Text = string.Format("{0:f2}", dif);
                        difLabel.TextColor = Color.FromRgb(255, 0, 0);
                        abordButton.IsVisible = true;
                        consumptionCurrentMonth = dif + viewModel.Counters.Where(x => x.Counter_id == consEntry.ClassId).FirstOrDefault().Volume;
                        consLabel.IsVisible = true;
                        consLabel.Text = $"Расход текущего месяца: {consumptionCurrentMonth:f2}";
                    }
                    break;
                // Same steps with a subtraction of 10.
                case "-10":
                    viewModel.NewVolumes[consEntry.ClassId] = (Convert.ToDouble(consEntry.Text) - 10).ToString();
                    consEntry.Text = string.Format("{0:000000.000}", Convert.ToDouble(consEntry.Text) - 10);
                    dif = Math.Round(Convert.ToDouble(viewModel.NewVolumes[consEntry.ClassId]) - Convert.ToDouble(viewModel.Volumes[consEntry.ClassId]), 3);
                    if (dif > 0)
                    {
                        difLabel.Text = string.Format("+{0:f2}", dif);
                        difLabel.TextColor = Color.FromRgb(0, 128, 0);
                        abordButton.IsVisible = true;
                        consumptionCurrentMonth = dif + viewModel.Counters.Where(x => x.Counter_id == consEntry.ClassId).FirstOrDefault().Volume;
                        consLabel.IsVisible = true;
                        consLabel.Text = $"Расход текущего месяца: {consumptionCurrentMonth:f2}";
                    }
                    else if (dif == 0)
                    {
                        difLabel.Text = "";
                        abordButton.IsVisible = false;
                        consLabel.IsVisible = false;
                    }
                    else if (dif < 0)
                    {
                        difLabel.Text = string.Format("{0:f2}", dif);
                        difLabel.TextColor = Color.FromRgb(255, 0, 0);
                        abordButton.IsVisible = true;
                        consumptionCurrentMonth = dif + viewModel.Counters.Where(x => x.Counter_id == consEntry.ClassId).FirstOrDefault().Volume;
                        consLabel.IsVisible = true;
                        consLabel.Text = $"Расход текущего месяца: {consumptionCurrentMonth:f2}";
                    }
                    break;
                // Same steps with a subtraction of 1.
                case "-1":
                    viewModel.NewVolumes[consEntry.ClassId] = (Convert.ToDouble(consEntry.Text) - 1).ToString();
                    consEntry.Text = string.Format("{0:000000.000}", Convert.ToDouble(consEntry.Text) - 1);
                    dif = Math.Round(Convert.ToDouble(viewModel.NewVolumes[consEntry.ClassId]) - Convert.ToDouble(viewModel.Volumes[consEntry.ClassId]), 3);
                    if (dif > 0)
                    {
                        difLabel.Text = string.Format("+{0:f2}", dif);
                        difLabel.TextColor = Color.FromRgb(0, 128, 0);
                        abordButton.IsVisible = true;
                        consumptionCurrentMonth = dif + viewModel.Counters.Where(x => x.Counter_id == consEntry.ClassId).FirstOrDefault().Volume;
                        consLabel.IsVisible = true;
                        consLabel.Text = $"Расход текущего месяца: {consumptionCurrentMonth:f2}";
                    }
                    else if (dif == 0)
                    {
                        difLabel.Text = "";
                        abordButton.IsVisible = false;
                        consLabel.IsVisible = false;
                    }
                    else if (dif < 0)
                    {
                        difLabel.Text = string.Format("{0:f2}", dif);
                        difLabel.TextColor = Color.FromRgb(255, 0, 0);
                        abordButton.IsVisible = true;
                        consumptionCurrentMonth = dif + viewModel.Counters.Where(x => x.Counter_id == consEntry.ClassId).FirstOrDefault().Volume;
                        consLabel.IsVisible = true;
                        consLabel.Text = $"Расход текущего месяца: {consumptionCurrentMonth:f2}";
                    }
                    break;
                // Same steps with a subtraction of 0.1.
                case "-0.1":
                    viewModel.NewVolumes[consEntry.ClassId] = (Convert.ToDouble(consEntry.Text) - 0.1).ToString();
                    consEntry.Text = string.Format("{0:000000.000}", Convert.ToDouble(consEntry.Text) - 0.1);
                    dif = Math.Round(Convert.ToDouble(viewModel.NewVolumes[consEntry.ClassId]) - Convert.ToDouble(viewModel.Volumes[consEntry.ClassId]), 3);
                    if (dif > 0)
                    {
                        difLabel.Text = string.Format("+{0:f2}", dif);
                        difLabel.TextColor = Color.FromRgb(0, 128, 0);
                        abordButton.IsVisible = true;
                        consumptionCurrentMonth = dif + viewModel.Counters.Where(x => x.Counter_id == consEntry.ClassId).FirstOrDefault().Volume;
                        consLabel.IsVisible = true;
                        consLabel.Text = $"Расход текущего месяца: {consumptionCurrentMonth:f2}";
                    }
                    else if (dif == 0)
                    {
                        difLabel.Text = "";
                        abordButton.IsVisible = false;
                        consLabel.IsVisible = false;
                    }
                    else if (dif < 0)
                    {
                        difLabel.Text = string.Format("{0:f2}", dif);
                        difLabel.TextColor = Color.FromRgb(255, 0, 0);
                        abordButton.IsVisible = true;
                        consumptionCurrentMonth = dif + viewModel.Counters.Where(x => x.Counter_id == consEntry.ClassId).FirstOrDefault().Volume;
                        consLabel.IsVisible = true;
                        consLabel.Text = $"Расход текущего месяца: {consumptionCurrentMonth:f2}";
                    }
                    break;
            }
        }

        /// <summary>
        /// Confirm runs in a fixed order: send all readings, show the results popup, pause, reload
        /// the counters, then reset the send index and the result list.
        /// </summary>
        private async void OnConfirmTapped(object sender, EventArgs e)
        {
            var viewModel = this.BindingContext as CountersViewModel;

            // The send has to finish before the popup is built, because it is what fills Results.
            await SetCountersValues();
            
            await PopupAction.DisplayPopup(new Views.Popups.CountersResultPopup(Results));
            // A half-second pause separates the popup call's return from the reload of the
            // counters.
            await Task.Delay(500);
            // The counters are reloaded on the same view model object, which is then assigned back
            // as BindingContext.
            viewModel.GetCounters();
            this.BindingContext = viewModel;
            // counterIndex and Results are reset only after the popup call has returned, so the
            // popup receives the filled list.
            counterIndex = 0;
            Results.Clear();
        }

        /// <summary>
        /// Sends the pending readings through the loop in CountersPage.SendReadings.cs: one meter
        /// at a time, in list order, under the loading dialog.
        /// </summary>
        private async Task SetCountersValues()
        {
            await OnAddCounterValuesClicked(this, EventArgs.Empty);
        }
        /// <summary>
        /// Returns the change for one meter as NewVolumes minus Volumes, rounded to two decimals
        /// and turned into a string with the current culture, and commits the pending reading. For
        /// example, Volumes "100" and NewVolumes "109.5" give "9.5".
        /// </summary>
        private string GetCons(string key)
        {
            var viewModel = this.BindingContext as CountersViewModel;
            var cons = Convert.ToDouble(viewModel.NewVolumes[key]) - Convert.ToDouble(viewModel.Volumes[key]);
            // Copying the pending value into Volumes makes the sent reading the new baseline:
            // later step presses measure change from it, and a second call for the same key
            // returns "0".
            viewModel.Volumes[key] = viewModel.NewVolumes[key];
            return Math.Round(cons, 2).ToString();
        }

        /// <summary>
        /// Undo for one meter row. The pending reading is set back to the recorded one and the row
        /// is shown as untouched. consEntry and difLabel are found one parent above the button,
        /// while the consumption label is found two parents above it.
        /// </summary>
        private void abordImageButton_Clicked(object sender, EventArgs e)
        {
            var viewModel = this.BindingContext as CountersViewModel;
            var button = sender as ImageButton;
            var consEntry = (button.Parent.FindByName("consEntry") as Label);
            var difLabel = (button.Parent.FindByName("difLabel") as Label);
            var consLabel = (button.Parent.Parent.FindByName("consumptionLabel") as Label);
            // The dif and consumptionCurrentMonth fields are not reset here; the next step press
            // recomputes both from the restored value.
            viewModel.NewVolumes[consEntry.ClassId] = viewModel.Volumes[consEntry.ClassId];
            // The text is rebuilt from Volumes in the same six-digit, three-decimal format,
            // because the next step press reads its starting value from this text.
            consEntry.Text = string.Format("{0:000000.000}", Convert.ToDouble(viewModel.Volumes[consEntry.ClassId]));
            difLabel.Text = "";
            button.IsVisible = false;
            consLabel.IsVisible = false;
        }

        /// <summary>
        /// Stores the checkbox state as the setting that controls whether the counter step buttons
        /// are shown.
        /// </summary>
        private void ButtonsVisibleCheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            SettingsStorage.SettingsApp.App_IsCountersButtonsVisible = checkBox.IsChecked;
            // Settings are saved immediately after the value is set, so the choice is persisted on
            // every toggle rather than only when the page closes.
            SettingsApp.SaveSettings();
        }
    }
}
