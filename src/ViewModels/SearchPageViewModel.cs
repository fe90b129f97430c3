/*
 * Runs hadith text searches for the search page, either across all books with server-side paging
 * or inside one selected book. The constructor starts loading the full book list without awaiting
 * it, so the view model exists before the books arrive. Search resets paging and replaces the
 * results, while SearchNextPage requests the following page and appends to them, using the
 * CurrentPage and TotalPages the server last reported. SelectBook sets the book that switches
 * Search into its single-book mode.
 */
using CommunityToolkit.Maui.Core.Extensions;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.Input;
using WeltaTra.Dtos;

namespace WeltaTra.ViewModels;

public partial class SearchPageViewModel : BaseViewModel
{
    bool _isEmptyBooks;
    /// <summary>
    /// Page numbers start at 1, and with both values at 1 SearchNextPage has nothing more to fetch.
    /// </summary>
    int _currentPage = 1;
    int _totalPages = 1;

    public bool IsEmptyBooks
    {
        get => _isEmptyBooks;
        set
        {
            if(_isEmptyBooks == value)
                return;
            _isEmptyBooks = value;
            OnPropertyChanged(nameof(IsEmptyBooks));
        }
    }
    public int CurrentPage
    {
        get => _currentPage;
        set
        {
            if(_currentPage == value)
                return;
            _currentPage = value;
            OnPropertyChanged(nameof(CurrentPage));
        }
    }
    public int TotalPages
    {
        get => _totalPages;
        set
        {
            if(_totalPages == value)
                return;
            _totalPages = value;
            OnPropertyChanged(nameof(TotalPages));
        }
    }

    string? _searchTxt;
    public string? SearchTxt
    {
        get => _searchTxt;
        set
        {
            // The comparison is ordinal, so a change of letter case alone still raises a
            // notification.
            if(string.Equals(_searchTxt,value))
                return;
            _searchTxt = value;
            OnPropertyChanged(nameof(SearchTxt));
        }
    }

    /// <summary>
    /// The collection starts empty so that SearchNextPage has something to append to before the
    /// first search.
    /// </summary>
    ObservableCollection<FullHadithDto> _ahadith = new();
    public ObservableCollection<FullHadithDto> Ahadith
    {
        get => _ahadith;
        set
        {
            if (Equals(_ahadith, value))
            {
                return;
            }
            _ahadith = value;
            OnPropertyChanged(nameof(Ahadith));
        }
    }
    
    BookDto? _selectedBook;

    public BookDto? SelectedBook
    {
        get => _selectedBook;
        set
        {
            if (Equals(_selectedBook, value))
            {
                return;
            }

            _selectedBook = value;
            OnPropertyChanged(nameof(SelectedBook));
        }
    }

    public SearchPageViewModel()
    {
        // Loading is not awaited, so any error inside it is caught and shown there rather than
        // thrown from the constructor.
        Loading();
    }
    
    public async Task Loading()
    {
        try
        {
            IsBusy = true;
            await FetchAllCats();
            OnPropertyChanged(nameof(AllBooksList));
            IsBusy = false;
           
        }
        catch (Exception ex)
        {
            IsBusy = false;
            await ShowAlert(ex.Message);
        }
    }

    [RelayCommand]
    public async Task Search()
    {
        try
        {
            if (string.IsNullOrEmpty(SearchTxt))
            {
                await RGPopup.Maui.Services.PopupNavigation.Instance.PushAsync(
                    new Views.Popups.ToastPopup{Message = "اكتب جزء من الحديث المواد البحث عنه"},
                    true);
                return;
            }

            // Every new search restarts from page 1 and discards the previous search's paging.
            CurrentPage = 1;
            TotalPages = 1;
            if (SelectedBook is null)
            {
                IsBusy = true;
                var ahadith = await _dataContext.SearchAhadithTxtAsync(SearchTxt,CurrentPage);
                // When the server returns nothing, the old results are cleared rather than left on
                // screen.
                if (ahadith is not null && ahadith.GridData is not null)
                {
                    TotalPages = ahadith.TotalPageCount;
                    CurrentPage = ahadith.CurrentPage;
                    Ahadith = ahadith.GridData.ToObservableCollection();
                }
                else
                {
                    Ahadith?.Clear();
                }

                IsBusy = false;
                return;
            }
             IsBusy = true;
            // The single-book search sends no page number and leaves TotalPages at 1, so
            // SearchNextPage returns at once for these results.
            var book = await _dataContext.SearchAhadithAsync(SearchTxt, SelectedBook.id);
            if (book is not null && book.GridData is not null)
            {
                Ahadith = book.GridData.ToObservableCollection();
                
            }
            else
            {
                Ahadith?.Clear();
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
    public async Task SelectBook(object book)
    {
        try
        {
            if(book is null)
                return;

            SelectedBook = book as BookDto;
        }
        catch (Exception ex)
        {
            IsBusy = false;
            await ShowAlert(ex.Message);
        }
    }

    [RelayCommand]
    public async Task SearchNextPage()
    {
        try
        {
            // Paging stops once the last known page has been reached; for example, CurrentPage 3
            // with TotalPages 3 fetches nothing.
            if(TotalPages <= CurrentPage)
                return;
            
            if (string.IsNullOrEmpty(SearchTxt))
            {
                await RGPopup.Maui.Services.PopupNavigation.Instance.PushAsync(
                    new Views.Popups.ToastPopup{Message = "اكتب جزء من الحديث المواد البحث عنه"},
                    true);
                return;
            }
            
            IsBusy = true;
            // CurrentPage is incremented before the call, so with CurrentPage 2 the request is for
            // page 3; the page number the server reports then overwrites it.
            var ahadith = await _dataContext.SearchAhadithTxtAsync(SearchTxt,++CurrentPage);
            if (ahadith is not null && ahadith.GridData is not null)
            {
                TotalPages = ahadith.TotalPageCount;
                CurrentPage = ahadith.CurrentPage;
                // New rows are appended to the existing collection instead of replacing it, so
                // earlier pages stay in the list.
                foreach (var hadith in ahadith.GridData)
                {
                    Ahadith?.Add(hadith);
                }
            }
            IsBusy = false;
        }
        catch (Exception ex)
        {
            IsBusy = false;
            // CurrentPage steps back by one, so a failed request for page 3 leaves it at 2 and a
            // retry asks for page 3 again.
            CurrentPage--;
            await ShowAlert(ex.Message);
        }
        
    }
}
