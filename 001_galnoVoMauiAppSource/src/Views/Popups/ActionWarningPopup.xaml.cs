/*
 * Popup that displays a given output string through bindings to itself and closes when its back
 * control is clicked.
 */
using galnoVo.Framework.Controls.Popups;

namespace galnoVo.Maui.AppSource.Views.Popups;

public partial class ActionWarningPopup : BasePopupPage
{
	public string Output { get; set; }
	public ActionWarningPopup(string output)
	{
		InitializeComponent();
		Output = output;
		// Set after Output because that property raises no change notice, so bindings must first
		// read it here.
		BindingContext = this;
	}

	async void GoBack_Clicked(System.Object sender, System.EventArgs e)
	{
		await PopupAction.ClosePopup(null);
	}
}
