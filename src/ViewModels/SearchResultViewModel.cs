/*
 * Offers a command that opens the search results route and another that hands text to the platform
 * share sheet; both report failures as alerts.
 */
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;

namespace WeltaTra.ViewModels;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.Input;
using WeltaTra.Dtos;

public partial class SearchResultViewModel : BaseViewModel
{
    [RelayCommand]
    public async Task GoToSearch()
    {
        try
        {
            await NavigationService.NavigateToAsync("SearchResultPage");
        }
        catch (Exception ex)
        {
            await ShowAlert(ex.Message);
        }
    }

    [RelayCommand]
    async Task ShareText(string text)
    {
        try
        {
            // The title is fixed, and only the text comes from the command parameter.
            ShareTextRequest request = new ShareTextRequest
            {
                Text = text,
                Title = "Share Text"
            };
            await Share.RequestAsync(request);
        }
        catch (Exception ex)
        {
            await ShowAlert(ex.Message ?? "");
        }
    }
}
