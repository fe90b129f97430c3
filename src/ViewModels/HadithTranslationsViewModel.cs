/*
 * Receives a full hadith through navigation and loads its translations into four separate text
 * properties, one per language. ApplyQueryAttributes takes the inner hadith from the wrapper and
 * awaits GetHadithTranslations. That method queries the data context by the hadith's selid and
 * puts a fixed placeholder text in place of each language that has no translation. IsBusy is set
 * before the request and cleared on both success and failure.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using WeltaTra.Dtos;
using WeltaTra.Helpers;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace WeltaTra.ViewModels
{
    public partial class HadithTranslationsViewModel : BaseViewModel, IQueryAttributable
    {


        [ObservableProperty]
        private HadithDto hadith;

        [ObservableProperty]
        private string english;

        [ObservableProperty]
        private string french;

        [ObservableProperty]
        private string aurd;

        [ObservableProperty]
        private string indo;
        [ObservableProperty]
        private HadithTranslationsDto translations;

        public async void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            try
            {
                if (query != null && query.ContainsKey("hadith"))
                {
                    // If the value is not a FullHadithDto, the cast gives null and reading its
                    // field throws; the catch below then shows that message.
                    var fullHadith = query["hadith"] as FullHadithDto;
                    Hadith = fullHadith._hadithNewOrg;
                    await GetHadithTranslations();
                }
            }
            catch (Exception ex)
            {
                await ShowAlert(ex.Message);
            }
        }

        public async Task GetHadithTranslations()
        {
            try
            {
                IsBusy = true;
                // If selid has no value, .Value throws and the error is shown as an alert with
                // IsBusy reset.
                var response = await _dataContext.GetHadithTranslationsAsync(Hadith.selid.Value);

                // Each language is checked on its own. For example, a missing English text with
                // French present gives the placeholder for English and the real text for French.
                if (response.english.data.data != null)
                {
                    English = response.english.data.data;
                }
                else
                {
                    English = "لا يوجد ترجمه";
                }

                if (response.french.data.data != null)
                {
                    French = response.french.data.data;
                }
                else
                {
                    French = "لا يوجد ترجمه";
                }

                if (response.aurd.data.data != null)
                {
                    Aurd = response.aurd.data.data;
                }
                else
                {
                    Aurd = "لا يوجد ترجمه";
                }
                if (response.indo.data.data != null)
                {
                    Indo = response.indo.data.data;
                }
                else
                {
                    Indo = "لا يوجد ترجمه";
                }

                // This is only reached when all four languages have been assigned; the catch
                // clears IsBusy on every failure path.
                IsBusy = false;

            }
            catch (Exception ex)
            {
                IsBusy = false;
                await ShowAlert(ex.Message);
            }
        }



    }
}
