/*
 * Sends a value for each counter in the bound view model through the REST client, one request at a
 * time, inside a loading dialog that shows progress. Each server reply is added to Results,
 * together with the counter number and its value.
 */
using AiForms.Dialogs;
using galnoVo.Maui.AppSource.Models;
using galnoVo.Maui.AppSource.ViewModels;
using Microsoft.Maui.Controls.Shapes;
using DevExpress.Maui.DataGrid;
using galnoVo.Framework;
using InputKit.Shared.Controls;
using static Microsoft.Maui.ApplicationModel.Permissions;
using Microsoft.Maui.Devices;
using static Microsoft.Maui.ApplicationModel.Platform;
using galnoVo.Maui.Resources.Translations;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace galnoVo.Maui.AppSource.Views;

public partial class CountersPage : ContentView
{
    private async Task OnAddCounterValuesClicked(object sender, EventArgs e)
    {
            // The cast throws if the BindingContext is not a CountersViewModel.
            var viewModel = (CountersViewModel)BindingContext;
            await Loading.Instance.StartAsync(async progress =>
            {
                // Yields once before the first progress report and before the message is set.
                await Task.Delay(1);
                progress.Report(0);
                Loading.Instance.SetMessage(LocalizationResourceManager.Translate("MessageSendReadings"));

                foreach (var counter in viewModel.Counters)
                {
                    
                    // The same string is sent to the server and then shown as the volume, with
                    // commas replaced by dots.
                    var valueCons = GetCons(counter.Counter_id);
						/// Передаем название колонки счетчика, из таблицы json-объектов
						resultModels = await _rest.SetCounters(valueCons, viewModel.Counters.Count - counterIndex, counter.Crc, counter.Counter_id);

						/// Выводим на экран результат отправки данных, по каждому счетчику по отдельности, GUID, ошибки сервера
						Results.Add(new CountersResultsPopupModel
						{
							CounterId = counter.Counter_number,
							Volume = valueCons.Replace(",", "."),
							Error_Msg = resultModels.error_msg
						});
						// Progress is a fraction from 0 to 1: with 3 counters each step adds a third,
						// giving 0.33, 0.67, 1.
						progress.Report((counterIndex+1) / (double)viewModel.Counters.Count);
						await Task.Delay(1);
						// The counter is advanced only after the progress report. With 3 counters,
						// SetCounters receives 3, 2 and then 1 as the number of counters
						// remaining.
						counterIndex++;
                }
            });

	}
}
