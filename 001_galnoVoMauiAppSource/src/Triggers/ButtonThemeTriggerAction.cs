/*
 * When a trigger fires, relabels a DevExpress SimpleButton from "APPLY" to "APPLIED".
 */
using DevExpress.Maui.Controls;
using Microsoft.Maui.Accessibility;


namespace galnoVo.Maui.AppSource.Triggers
{
    public class ButtonThemeTriggerAction : TriggerAction<SimpleButton>
    {
        protected override void Invoke(SimpleButton button)
        {
            if (button is not null)
            {
                // The match is exact and case-sensitive, so any other text, including "APPLIED",
                // is left unchanged.
                if (button.Text == "APPLY")
                    {
                        button.Text = "APPLIED";
                   }
            }
        }
    }
}
