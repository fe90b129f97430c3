/*
 * Fills SubCategories from the navigation query: the children of a chosen category taken from
 * IndexBooksList, or a fixed list of commentary groups. Tapping an entry loads its books and opens
 * BooksPage.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.Input;
using WeltaTra.Dtos;


namespace WeltaTra.ViewModels
{
    public partial class SubCatPageViewModel : BaseViewModel, IQueryAttributable
    {
        public SubCatPageViewModel()
        {

        }

        private bool _isSharh;
        /// <summary>
        /// Set to true only by the "sharhBooks" query; GoToBooksPage forwards it as "Sharh".
        /// </summary>
        public bool isSharh
        {
            get => _isSharh;

            set
            {
                if (_isSharh == value)
                    return;

                _isSharh = value;
                OnPropertyChanged();
            }
        }
        private ObservableCollection<IndexBookDto> _subCategories;
        public ObservableCollection<IndexBookDto> SubCategories
        {
            get => _subCategories;

            set
            {
                if (Equals(_subCategories, value))
                    return;

                _subCategories = value;
                OnPropertyChanged();
            }
        }

        private IndexBookDto selectedCat;
        public IndexBookDto SelectedCat
        {
            get => selectedCat;

            set
            {
                if (Equals(selectedCat, value))
                    return;

                selectedCat = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// async void because Shell does not await this call; every exception is caught here and
        /// shown as an alert.
        /// </summary>
        public async void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            try
            {
                if (query != null && query.ContainsKey("subcats"))
                {
                    SelectedCat = query["subcats"] as IndexBookDto;
                    // Children are the entries whose sub_menu equals the selected entry's
                    // sort_menu, in sort_menu order. If "subcats" holds something other than an
                    // IndexBookDto, SelectedCat is null and this line throws into the alert.
                    SubCategories = IndexBooksList.Where(i => i.sub_menu == SelectedCat.sort_menu).OrderBy(o => o.sort_menu).ToObservableCollection();

                    // Emptying the query keeps Shell from applying the same "subcats" again when
                    // the page is revisited.
                    query?.Clear();
                }
                else if (query != null && query.ContainsKey("sharhBooks"))
                {
                    isSharh = true;
                    // These entries set only id and name, so sort_menu and master_menu stay null
                    // and GoToBooksPage loads them through GetSharhBooksAsync with these ids, for
                    // example 33.
                    SubCategories = new ObservableCollection<IndexBookDto>() {
                        new IndexBookDto() { id = 33 , name = "شروح البخاري" },
                        new IndexBookDto() { id = 31 , name = "شروح مسلم" },
                        new IndexBookDto() { id = 25 , name = "شروح النسائي" },
                        new IndexBookDto() { id = 26 , name = "شروح أبي داود" },
                        new IndexBookDto() { id = 38 , name = "شروح الترمزي" },
                        new IndexBookDto() { id = 30 , name = "شروح موطأ مالك" },
                        new IndexBookDto() { id = 76 , name = "شروح الأربعين النووية" },
                        new IndexBookDto() { id =  756 , name = "شروح رياض الصالحين"}};
                }
                else
                    isSharh = false;
            }
            catch (Exception ex)
            {
                await ShowAlert(ex.Message);
            }
        }

        [RelayCommand]
        public async Task GoToBooksPage(object cat)
        {
            try
            {

                // Parameters that are not an IndexBookDto are ignored.
                if (cat is not IndexBookDto category)
                    return;

                Dictionary<string, object> keyValuePairs = new Dictionary<string, object>();

                IsBusy = true;

                // An entry whose sort_menu and master_menu are both null counts as a commentary
                // group; any other entry is treated as a category.
                IEnumerable<BookDto> response =
                    category.sort_menu == null
                    && category.master_menu == null
                    && category.sort_menu == null ? await _dataContext.GetSharhBooksAsync(category.id): await _dataContext.GetCatBooksAsync(category.id);

                IsBusy = false;

                // A null result leaves the page as it is, with no navigation and no message.
                if (response != null)
                {
                    keyValuePairs.Add("books", response);
                    keyValuePairs.Add("title", category.name);
                    // "Sharh" is added only when true, so BooksPage sees a missing key as the
                    // non-commentary case.
                    if (isSharh)
                        keyValuePairs.Add("Sharh", isSharh);
                    await NavigationService.NavigateToAsync("BooksPage", keyValuePairs);
                }
            }
            catch (Exception ex)
            {
                // Clears the busy flag on failure too, so the page is not left busy.
                IsBusy = false;
                await ShowAlert(ex.Message);
            }
        }
    }
}
