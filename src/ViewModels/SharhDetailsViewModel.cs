/*
 * Receives a commentary entry passed in by Shell navigation and exposes it for binding as
 * SelectedSharh.
 */
using System.Diagnostics.CodeAnalysis;
using WeltaTra.Dtos;

namespace WeltaTra.ViewModels;

public class SharhDetailsViewModel : BaseViewModel, IQueryAttributable
{
    SharhDto? _selectedSharh;

    public SharhDto? SelectedSharh
    {
        get => _selectedSharh;

        set
        {
            if (Equals(_selectedSharh, value))
            {
                return;
            }

            _selectedSharh = value;
            OnPropertyChanged(nameof(SelectedSharh));
        }
    }


    /// <summary>
    /// Shell calls this with the navigation parameters. A missing "sharh" key leaves the current
    /// value in place, while a value of another type becomes null through the as cast and clears
    /// it.
    /// </summary>
    public async void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        try
        {
            if (query is not null)
            {
                if (query.ContainsKey("sharh"))
                {
                    var sharh = query["sharh"] as SharhDto;
                    SelectedSharh = sharh;
                }
            }
        }
        catch (Exception ex)
        {
            await ShowAlert(ex.Message);
        }
    }
}
