/*
 * Lists other commentaries on a hadith received through Shell navigation and opens the one the
 * user picks. ApplyQueryAttributes takes the HadithDto inside the passed FullHadithDto and at once
 * calls GetShoroh. GetShoroh queries the data context with that hadith's selid and cat_id and puts
 * the returned grid data into AnotherShorohList. SelectSharh then passes the chosen SharhDto to
 * SharhDetailsPage under the key sharh. Hadith must be set before GetShoroh or Loading runs.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using WeltaTra.Dtos;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace WeltaTra.ViewModels;

public partial class AnotherShorohViewModel : BaseViewModel, IQueryAttributable
{
    public AnotherShorohViewModel()
    {
    }
    /// <summary>
    /// If the hadith entry is not a FullHadithDto, the property access throws, the catch takes it
    /// and an alert is shown.
    /// </summary>
    public async void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        try
        {
            if (query != null && query.ContainsKey("hadith"))
            {
                var hadith = query["hadith"] as FullHadithDto;
                Hadith = hadith._hadithNewOrg;
                await GetShoroh();
            }
        }
        catch (Exception ex)
        {
            await ShowAlert(ex.Message);
        }
    }
    private HadithDto hadith;
    public HadithDto Hadith
    {
        get => hadith;
        set
        {
            if (object.Equals(hadith, value))
                return;

            hadith = value;
            OnPropertyChanged();
        }
    }
    private SharhDto selectedSharh;
    public SharhDto SelectedSharh
    {
        get => selectedSharh;
        set
        {
            if (object.Equals(selectedSharh, value))
                return;

            selectedSharh = value;
            OnPropertyChanged();
        }
    }
    private List<SharhDto> _anotherShoroh;
    public List<SharhDto> AnotherShorohList
    {
        get => _anotherShoroh;
        set
        {
            if (object.Equals(_anotherShoroh, value))
                return;

            _anotherShoroh = value;
            OnPropertyChanged();
        }
    }

   

    public async Task Loading()
    {
       
        await GetShoroh();

    }

    [RelayCommand]
    public async Task GetShoroh()
    {
        try
        {
            IsBusy = true;
            // Value throws if selid or cat_id is null; the catch then clears IsBusy and shows the
            // message.
            var result = await _dataContext.GetOtherShorohAsync(Hadith.selid.Value,Hadith.cat_id.Value);
            // A null result keeps the previous list.
            if (result != null)
            {
                AnotherShorohList = result.GridData;
            }  
                IsBusy = false;
           

        }
        catch (Exception ex)
        {
            IsBusy = false;
            await ShowAlert(ex.Message);
        }
    }
    [RelayCommand]
    public async Task SelectSharh(object sharh)
    {
        try
        {
            // An argument that is not a SharhDto clears the selection and skips navigation.
            SelectedSharh = sharh as SharhDto;
            if (sharh != null && sharh is SharhDto)
            {
                Dictionary<string, object> Param = new Dictionary<string, object>
                {
                    { "sharh", sharh}
                };
                await NavigationService.NavigateToAsync("SharhDetailsPage", Param);
            }
        }
        catch (Exception ex)
        {

        }
    }
}
