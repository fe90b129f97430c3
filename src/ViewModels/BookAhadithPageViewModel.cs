/*
 * View model for a page that lists the hadith of one bab, either as plain hadith or as sharh
 * entries. Shell navigation calls ApplyQueryAttributes, which stores the bab list, the chosen bab,
 * the book id and the sharh flag, then calls Loading, which calls GetAhadith. GetAhadith picks one
 * of two data-context requests by isSharh, fills Ahadith or SharhList, and refreshes paging and
 * the neighbour flags from Babs. PreviousBab, NextBab and GetNextPage change BabId or
 * CurrentPageNum and then fetch again, so BabDto, BabId and Babs must already be set. The other
 * commands navigate with a selected hadith or toggle the tashkeel flags.
 */
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using WeltaTra.Dtos;
using WeltaTra.NetworkLayer.BaseResponse;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace WeltaTra.ViewModels
{
    public partial class BookAhadithPageViewModel :BaseViewModel, IQueryAttributable
    {
        /// <summary>
        /// Left empty; all page state arrives later through ApplyQueryAttributes.
        /// </summary>
        public BookAhadithPageViewModel()
        {
            
        }

        #region Properties

        /// <summary>
        /// withTashkeel and withoutTashkeel start as true and false, and ShowTashkeel and
        /// HideTashkeel always set them to opposite values.
        /// </summary>
        private bool withTashkeel = true;
        private bool withoutTashkeel;
        private bool hasPrevious;
        /// <summary>
        /// hasNext starts true, before any data exists; GetAhadith recomputes it after each
        /// successful response.
        /// </summary>
        private bool hasNext = true;
        private bool issharh;
        private bool notSharh;
        private int bookId;
        /// <summary>
        /// Stays 0 until a response arrives, and GetAhadith sends it as-is on the first request.
        /// </summary>
        private int currentPageNum;
        private int babId;
        private int totalpages;
        /// <summary>
        /// Each property setter below returns early when the value is unchanged, so PropertyChanged
        /// is raised only on a real change.
        /// </summary>
        public bool WithTashkeel
        {
            get => withTashkeel;
            set
            {
                if (withTashkeel == value)
                    return;

                withTashkeel = value;
                OnPropertyChanged(nameof(WithTashkeel));
            }
        }
        public bool WithoutTashkeel
        {
            get => withoutTashkeel;
            set
            {
                if (withoutTashkeel == value)
                    return;

                withoutTashkeel = value;
                OnPropertyChanged(nameof(WithoutTashkeel));
            }
        }

        public bool HasPrevious
        {
            get => hasPrevious;
            set
            {
                if (hasPrevious == value)
                    return;

                hasPrevious = value;
                OnPropertyChanged(nameof(HasPrevious));
            }
        }

        public bool HasNext
        {
            get => hasNext;
            set
            {
                if (hasNext == value)
                    return;

                hasNext = value;
                OnPropertyChanged(nameof(HasNext));
            }
        }

        public bool isSharh
        {
            get => issharh;
            set
            {
                if (issharh == value)
                    return;

                issharh = value;
                OnPropertyChanged(nameof(isSharh));
            }
        }

        public bool NotSharh
        {
            get => notSharh;
            set
            {
                if (notSharh == value)
                    return;

                notSharh = value;
                OnPropertyChanged(nameof(NotSharh));
            }
        }

        public int BookId
        {
            get => bookId;
            set
            {
                if (bookId == value)
                    return;

                bookId = value;
                OnPropertyChanged(nameof(BookId));
            }
        }
        public int CurrentPageNum
        {
            get => currentPageNum;
            set
            {
                if (currentPageNum == value)
                    return;

                currentPageNum = value;
                OnPropertyChanged(nameof(CurrentPageNum));
            }
        }

        public int BabId
        {
            get => babId;
            set
            {
                if (babId == value)
                    return;

                babId = value;
                OnPropertyChanged(nameof(BabId));
            }
        }

        public int totalPages
        {
            get => totalpages;
            set
            {
                if (totalpages == value)
                    return;

                totalpages = value;
                OnPropertyChanged(nameof(totalPages));
            }
        }

        /// <summary>
        /// Starts as an empty collection rather than null, so the Any and FirstOrDefault calls in
        /// GetAhadith and PreviousBab still run when no "babsList" was passed.
        /// </summary>
        private ObservableCollection<BookChapterBabDto> babs = new ObservableCollection<BookChapterBabDto>();

        public ObservableCollection<BookChapterBabDto> Babs
        {
            get => babs;
            set
            {
                if (Equals(babs, value)) return;
                babs = value;
                OnPropertyChanged(nameof(Babs));
            }
        }
        private BookChapterBabDto babDto;

        public BookChapterBabDto BabDto
        {
            get => babDto;
            set
            {
                if (Equals(babDto, value)) return;
                babDto = value;
                OnPropertyChanged(nameof(BabDto));
            }
        }


        private ObservableCollection<FullHadithDto> ahadith = new ObservableCollection<FullHadithDto>();

        public ObservableCollection<FullHadithDto> Ahadith
        {
            get => ahadith;
            set
            {
                if (Equals(ahadith, value)) return;
                ahadith = value;
                OnPropertyChanged(nameof(Ahadith));
            }
        }
        private ObservableCollection<SharhDto> sharhList = new ObservableCollection<SharhDto>();

        public ObservableCollection<SharhDto> SharhList
        {
            get => sharhList;
            set
            {
                if (Equals(sharhList, value)) return;
                sharhList = value;
                OnPropertyChanged(nameof(SharhList));
            }
        }
        #endregion
        #region Funcs
        /// <summary>
        /// Declared async void, so callers cannot await it; every exception is caught here and
        /// shown with ShowAlert. Nothing happens unless the query holds "bookbab".
        /// </summary>
        public async void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            try
            {
                if (query != null && query.ContainsKey("bookbab"))
                {
                    // Babs is replaced only when "babsList" holds an ObservableCollection of
                    // BookChapterBabDto; otherwise the current Babs is kept.
                    if (query != null && query.ContainsKey("babsList"))
                    {
                        ObservableCollection<BookChapterBabDto> babList =
                            query["babsList"] as ObservableCollection<BookChapterBabDto>;

                        if (babList != null)
                            Babs = babList;
                    }

                    BookChapterBabDto bab = query["bookbab"] as BookChapterBabDto;

                    // Only takes the bab when BabDto is still null, so a later query keeps the bab
                    // already shown. bab_id.Value throws if bab_id is null, and that exception
                    // reaches the catch below.
                    if (bab != null && BabDto == null)
                    {
                        BabDto = bab;
                        BabId = BabDto.bab_id.Value;
                    }

                    if (query != null && query.ContainsKey("bookid"))
                    {
                        // Convert.ToInt32 accepts a boxed int or a numeric string; a value that
                        // cannot be converted throws and is reported by the catch.
                        int id = Convert.ToInt32(query["bookid"]);
                        BookId = id;
                    }

                    // Only the presence of the "Sharh" key counts, not its value; isSharh and
                    // NotSharh are always set to opposite values.
                    if (query != null && query.ContainsKey("Sharh"))
                    {
                        isSharh = true;
                        NotSharh = false;
                    }
                    else
                    {
                        isSharh = false;
                        NotSharh = true;
                    }
                    // Runs every time the query holds "bookbab", even when BabDto was kept from an
                    // earlier query.
                    await Loading();
                }
            }
            catch (Exception ex)
            {
                await ShowAlert(ex.Message);
            }
        }

        #endregion
        #region Commands
        /// <summary>
        /// Outer wrapper around GetAhadith, which handles its own exceptions; this catch reports
        /// anything that still gets out, with "Cancel" as the button text.
        /// </summary>
        [RelayCommand]
        public async Task Loading()
        {

            try
            {
                await GetAhadith();
            }
            catch (Exception ex)
            {
                IsBusy = false;

                await Shell.Current.DisplayAlert(Shell.Current.Title, ex.Message, "Cancel");
            }
        }

        /// <summary>
        /// Loads the current page of the current bab into one of the two lists. It reads the cat_id
        /// or chapter_id of BabDto, which can still belong to the previous bab when PreviousBab or
        /// NextBab has just changed BabId.
        /// </summary>
        public async Task GetAhadith()
        {
            try
            {
                IsBusy = true;
                if (isSharh)
                {
                    // The sharh request takes the category from BabDto and the book id, bab id and
                    // page from the view model's own state.
                    BaseResponse<List<SharhDto>> sharhresult =
                        await _dataContext.GetSharhAhadithAsync(BabDto.cat_id.Value, BookId, BabId, CurrentPageNum);

                    if (sharhresult != null && sharhresult.GridData != null)
                    {
                        SharhList = sharhresult.GridData.ToObservableCollection();

                        // For example, with BabId 5, HasPrevious is true only if Babs holds bab_id
                        // 4, and HasNext only if it holds bab_id 6.
                        HasPrevious = Babs.Any(bab => bab.bab_id == BabId - 1);

                        HasNext = Babs.Any(bab => bab.bab_id == BabId + 1);

                        // The page number and page count returned by the server replace the
                        // requested values.
                        CurrentPageNum = sharhresult.CurrentPage;

                        totalPages = sharhresult.TotalPageCount;

                        // Brings BabDto in line with BabId. If Babs has no matching bab, BabDto
                        // becomes null, and the next fetch throws on BabDto.cat_id; that exception
                        // is caught below and shown as an alert.
                        BabDto = Babs.FirstOrDefault(bab => bab.bab_id == BabId);

                    }
                }
                else
                {
                    // Unlike the sharh request, this one sends the category and chapter taken from
                    // BabDto instead of BookId.
                    BaseResponse<List<FullHadithDto>> result = await _dataContext.GetBookBabAhadithAsync(BabDto.cat_id.Value, BabDto.chapter_id.Value, BabId, CurrentPageNum);

                    // A null response or null GridData leaves the list, paging and neighbour flags
                    // unchanged; IsBusy is still cleared.
                    if (result != null && result.GridData != null)
                    {
                        Ahadith = result.GridData.ToObservableCollection();

                        HasPrevious = Babs.Any(bab => bab.bab_id == BabId - 1);

                        HasNext = Babs.Any(bab => bab.bab_id == BabId + 1);

                        CurrentPageNum = result.CurrentPage;

                        totalPages = result.TotalPageCount;

                        BabDto = Babs.FirstOrDefault(bab => bab.bab_id == BabId);

                    }
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await ShowAlert(ex.Message);
            }
        }

        /// <summary>
        /// Moves back only when Babs holds bab_id BabId - 1, and starts that bab at page 1. Any
        /// exception is caught without showing a message.
        /// </summary>
        [RelayCommand]
        public async Task PreviousBab()
        {
            try
            {

                if (Babs.Any(bab => bab.bab_id == BabId - 1))
                {
                    BabId = BabId - 1;
                    CurrentPageNum = 1;
                    await GetAhadith();
                }
            }
            catch (Exception ex)
            {


            }
        }
        /// <summary>
        /// Increments BabId without checking Babs, resets to page 1 and fetches again. Exceptions
        /// from GetAhadith are already caught inside it.
        /// </summary>
        [RelayCommand]
        public async Task NextBab()
        {

            BabId = BabId + 1;
            CurrentPageNum = 1;
            await GetAhadith();
        }

        /// <summary>
        /// Navigates only when the argument is a FullHadithDto and passes it under the key
        /// "hadith"; any other argument does nothing. GoToTakhreegPage and GoToOtherShoroh follow
        /// the same pattern with different routes.
        /// </summary>
        [RelayCommand]
        public async Task GoToTranslations(object hadith)
        {
            try
            {
                if (hadith != null && hadith is FullHadithDto)
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    parameters.Add("hadith", hadith);
                    await NavigationService.NavigateToAsync("HadithTranslationsPage", parameters);

                }
            }
            catch (Exception ex)
            {
                IsBusy = false;

                await ShowAlert(ex.Message);
            }
        }

        [RelayCommand]
        public async Task GoToTakhreegPage(object hadith)
        {
            try
            {
                if (hadith != null && hadith is FullHadithDto)
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    parameters.Add("hadith", hadith);
                    await NavigationService.NavigateToAsync("TakhregPage", parameters);

                }
            }
            catch (Exception ex)
            {
                IsBusy = false;

                await ShowAlert(ex.Message);
            }
        }

        [RelayCommand]
        public async Task GoToOtherShoroh(object hadith)
        {
            try
            {
                if (hadith != null && hadith is FullHadithDto)
                {
                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    parameters.Add("hadith", hadith);
                    await NavigationService.NavigateToAsync("AnotherShorohPage", parameters);

                }
            }
            catch (Exception ex)
            {
                IsBusy = false;

                await ShowAlert(ex.Message);
            }
        }

        /// <summary>
        /// Pages forward inside the current bab only. With totalPages 3, page 2 becomes 3 and
        /// loads; at page 3 nothing happens. Before the first response, totalPages is 0, so this
        /// does nothing.
        /// </summary>
        [RelayCommand]
        public async Task GetNextPage()
        {
            try
            {

                if (totalPages > CurrentPageNum)
                {
                    CurrentPageNum = CurrentPageNum + 1;

                    await Loading();
                }
            }

            catch (Exception ex)
            {
                IsBusy = false;

                await ShowAlert(ex.Message);
            }
        }
        /// <summary>
        /// Pops the Shell navigation stack back to its root page.
        /// </summary>
        [RelayCommand]
        public async Task BackToHome()
        {
            try
            {

                await Shell.Current.Navigation.PopToRootAsync();

            }
            catch (Exception ex)
            {
                IsBusy = false;

                await Shell.Current.DisplayAlert(Shell.Current.Title, ex.Message, "Cancel");
            }
        }

        /// <summary>
        /// Sets WithTashkeel to true and WithoutTashkeel to false; HideTashkeel below does the
        /// reverse.
        /// </summary>
        [RelayCommand]
        public async Task ShowTashkeel()
        {
            try
            {
                WithTashkeel = true;
                WithoutTashkeel = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;

                await Shell.Current.DisplayAlert(Shell.Current.Title, ex.Message, "Cancel");
            }
        }

        [RelayCommand]
        public async Task HideTashkeel()
        {
            try
            {
                WithTashkeel = false;
                WithoutTashkeel = true;
            }
            catch (Exception ex)
            {
                IsBusy = false;

                await Shell.Current.DisplayAlert(Shell.Current.Title, ex.Message, "Cancel");
            }
        }
        #endregion
    }
}
