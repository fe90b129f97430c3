/*
 * Shows a list of books handed over by navigation, sorted by priority and under an optional title,
 * and opens a chosen book's chapters page. ApplyQueryAttributes fills the list and sets the
 * commentary mode flag. GoToBookChaptersPage passes on the selected book and, in that mode, the
 * "Sharh" key, so the chapters page loads the commentary chapters.
 */
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using WeltaTra.Dtos;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;


namespace WeltaTra.ViewModels
{
    public partial class BooksViewModel : BaseViewModel, IQueryAttributable
    {
        [ObservableProperty]
        private ObservableCollection<BookDto> books;

        private bool _isSharh;
        public bool isSharh
        {
            get => _isSharh;
            set => SetProperty(ref _isSharh, value);
        }

        [ObservableProperty]
        private string title;


        /// <summary>
        /// Pops the navigation stack; a failure is shown as an alert instead of being thrown.
        /// </summary>
        public async Task Back()
        {
            try
            {
                await NavigationService.PopAsync();
            }
            catch (Exception ex)
            {
                await ShowAlert(ex.Message);
            }
        }



        public async void ApplyQueryAttributes(IDictionary<string, object> query)
        {

            try
            {

                if (query != null && query.ContainsKey("books"))
                {
                    // A value that is not a BookDto sequence leaves Books unchanged.
                    var temp = query["books"] as IEnumerable<BookDto>;
                    if (temp != null)
                    {

                        // OrderBy is a stable sort, so books with equal priority keep the order in
                        // which they arrived.
                        Books = temp.OrderBy(o => o.priority).ToObservableCollection();
                    }
                    // The title is read only when a books list was also passed.
                    if (query.ContainsKey("title"))
                    {
                        Title = query["title"].ToString();
                    }
                }
                // This is worked out again on every navigation, so a query without the key turns
                // commentary mode off.
                if (query != null && query.ContainsKey("Sharh"))
                {
                    isSharh = true;
                }
                else
                {
                    isSharh = false;
                }

            }
            catch (Exception ex)
            {
                await ShowAlert(ex.Message);
            }
        }
        [RelayCommand]
        public async Task GoToBookChaptersPage(object book)
        {
            try
            {
                if (book == null)
                {
                    return;
                }

                // Only a BookDto is sent on; any other parameter is ignored.
                if (!(book is BookDto))
                {
                    return;
                }

                var navigationParameter = new Dictionary<string, object>
            {
                 {"book",book}
            };
                if (isSharh)
                {
                    navigationParameter.Add("Sharh", isSharh);
                }
                // The chapters page reads "book" and "Sharh" from this dictionary in its own
                // ApplyQueryAttributes.
                await NavigationService.NavigateToAsync("BookChaptersPage", navigationParameter);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await ShowAlert(ex.Message);
            }
        }
    }
}
