/*
 * Browses biographies by first letter. The constructor fills a fixed list of Arabic letters, and
 * tapping a letter fetches the entries that start with it. Tapping an entry opens WebViewPage with
 * that entry's site_id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.Input;
using WeltaTra.Dtos;
using WeltaTra.NetworkLayer.BaseResponse;

namespace WeltaTra.ViewModels
{
    public partial class TaragemViewModel : BaseViewModel
    {
        public TaragemViewModel()
        {
            // 31 entries, with the alef forms listed separately, so each form is queried on its
            // own; the tapped string is sent to the server unchanged.
            CharactersList = new ObservableCollection<string>() { "ا", "أ", "إ", "آ", "ب", "ت", "ث", "ج", "ح", "خ", "د", "ذ", "ر", "ز", "س", "ش", "ص", "ض", "ط", "ظ", "ع", "غ", "ف", "ق", "ك", "ل", "م", "ن", "هـ", "و", "ي" };
        }

        private ObservableCollection<string> _charactersList;
        public ObservableCollection<string> CharactersList
        {
            get => _charactersList;
            set
            {
                if (Equals(_charactersList, value))
                    return;

                _charactersList = value;
                OnPropertyChanged();
            }
        }

        private int _currentPageNum;
        public int CurrentPageNum
        {
            get => _currentPageNum;

            set
            {
                if (_currentPageNum == value)
                    return;

                _currentPageNum = value;
                OnPropertyChanged();
            }
        }

        private int _totalPages;
        public int totalPages
        {
            get => _totalPages;

            set
            {
                if (_totalPages == value)
                    return;

                _totalPages = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts empty so the list binding has a collection before any letter is chosen.
        /// </summary>
        private ObservableCollection<TaragemDto> _taragemList = new ObservableCollection<TaragemDto>();
        public ObservableCollection<TaragemDto> TaragemList
        {
            get => _taragemList;

            set
            {
                if (Equals(_taragemList, value))
                    return;

                _taragemList = value;
                OnPropertyChanged();
            }
        }

        [RelayCommand]
        public async Task Loading()
        {
        }

        [RelayCommand]
        public async Task ViewDetails(object link)
        {
            try
            {
                // Only TaragemDto parameters navigate; anything else does nothing.
                if (link != null && link is TaragemDto)
                {
                    Dictionary<string, object> keyValuePairs = new Dictionary<string, object>();

                    // WebViewViewModel turns this "id" into the page URL.
                    keyValuePairs.Add("id", (link as TaragemDto).site_id);

                    await NavigationService.NavigateToAsync("WebViewPage", keyValuePairs);
                }
            }
            catch (Exception e)
            {
                await ShowAlert(e.Message);
            }
        }

        [RelayCommand]
        public async Task GetTaragemWithChar(object character)
        {
            try
            {
                // Non-string parameters are ignored.
                if (character == null || !(character is string))
                    return;

                IsBusy = true;

                BaseResponse<List<TaragemDto>> response = await _dataContext.GetTaragemAsync(character.ToString());

                // The busy flag is cleared as soon as the call returns, before the result is
                // checked.
                IsBusy = false;

                // Each search replaces the whole list rather than appending to it. A null response
                // or null GridData keeps the previous results, and the paging counts in the
                // response are not used.
                if (response != null && response.GridData != null)
                    TaragemList = response.GridData.ToObservableCollection();
            }
            catch (Exception e)
            {
                // The catch also clears the busy flag so a failed call does not leave the page
                // busy.
                IsBusy = false;
                await ShowAlert(e.Message);
            }
        }
    }
}
