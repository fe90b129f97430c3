/*
 * Receives a FullHadithDto under "hadith", keeps its _hadithNewOrg as Hadith, and loads the
 * takhreeg entries for that hadith's selid through _dataContext. It also tracks which entry the
 * user picked. Loading and the GetTakhreeg command both reload for the current Hadith, so Hadith
 * must be set first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.Input;
using WeltaTra.Dtos;

namespace WeltaTra.ViewModels
{
    public partial class TakhregViewModel : BaseViewModel, IQueryAttributable
    {
        private HadithDto _hadith;
        public HadithDto Hadith
        {
            get => _hadith;

            set
            {
                if (Equals(_hadith, value))
                    return;

                _hadith = value;
                OnPropertyChanged();
            }
        }
        private TakhreegDto selectedTakhreeg;
        public TakhreegDto SelectedTakhreeg
        {
            get => selectedTakhreeg;

            set
            {
                if (Equals(selectedTakhreeg, value))
                    return;

                selectedTakhreeg = value;
                OnPropertyChanged();
            }
        }

        private List<TakhreegDto> _takhreegList;
        /// <summary>
        /// A plain List: only replacing it raises a change notification; edits made in place do not
        /// reach the view.
        /// </summary>
        public List<TakhreegDto> TakhreegList
        {
            get => _takhreegList;

            set
            {
                if (Equals(_takhreegList, value))
                    return;

                _takhreegList = value;
                OnPropertyChanged();
            }
        }

        public TakhregViewModel()
        {

        }

        /// <summary>
        /// async void, since Shell does not await it; failures are shown as alerts.
        /// </summary>
        public async void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            try
            {
                if (query != null && query.ContainsKey("hadith"))
                {
                    var hadith = query["hadith"] as FullHadithDto;
                    // A value of another type gives null here; the following line then throws into
                    // the alert.
                    Hadith = hadith._hadithNewOrg;

                    await GetTakhreeg();
                }
            }
            catch (Exception ex)
            {
                await ShowAlert(ex.Message);
            }
        }

        public async Task Loading()
        {

            await GetTakhreeg();
        }

        [RelayCommand]
        public async Task GetTakhreeg()
        {
            try
            {
                IsBusy = true;

                // Throws into the alert when Hadith is null or its selid has no value.
                var response = await _dataContext.GetTakhreegAsync(Hadith.selid.Value);

                // A null response keeps the previous list.
                if (response != null)
                    TakhreegList = response;

                // Cleared only after the list is updated; the catch clears it on failure.
                IsBusy = false;
            }
            catch (Exception e)
            {
                IsBusy = false;
                await ShowAlert(e.Message);
            }
        }
        
        [RelayCommand]
        public async Task SelectTakhreeg(object takhreeg)
        {
            try
            {
                // `as` gives null for a parameter of any other type, which clears the selection.
                SelectedTakhreeg = takhreeg as TakhreegDto;
            }
            catch (Exception e)
            {

            }
        }
    }
}
