using System.Collections;
using System.Collections.ObjectModel;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.Input;
using WeltaTra.Dtos;
using WeltaTra.NetworkLayer.BaseResponse;
using Microsoft.Maui.Networking;

namespace WeltaTra.ViewModels
{
    public partial class BookBabsPageViewModel : BaseViewModel, IQueryAttributable
    {
        /// <summary>
        /// Parameterless constructor. Shell navigation supplies the chapter, chapter list, book id
        /// and flag later through ApplyQueryAttributes.
        /// </summary>
        public BookBabsPageViewModel()
        {

        }

        private bool _hasPrevious;

        public bool HasPrevious
        {
            get { return _hasPrevious; }
            set
            {
                if (_hasPrevious == value)
                    return;

                _hasPrevious = value;
                OnPropertyChanged(nameof(HasPrevious));
            }
        }
        /// <summary>
        /// Starts as true so the next-chapter control is available before the first load has
        /// checked Chapters for ChapterId + 1.
        /// </summary>
        private bool _hasNext = true;

        public bool HasNext
        {
            get { return _hasNext; }
            set
            {
                if (_hasNext == value)
                    return;

                _hasNext = value;
                OnPropertyChanged(nameof(HasNext));
            }
        }

        private int _chapterId;

        public int ChapterId
        {
            get { return _chapterId; }
            set
            {
                if (_chapterId == value)
                    return;

                _chapterId = value;
                OnPropertyChanged(nameof(ChapterId));
            }
        }


        private bool _isSharh;

        public bool isSharh
        {
            get { return _isSharh; }
            set
            {
                if (_isSharh == value)
                    return;

                _isSharh = value;
                OnPropertyChanged(nameof(isSharh));
            }
        }

        private int _bookId;

        public int BookId
        {
            get { return _bookId; }
            set
            {
                if (_bookId == value)
                    return;

                _bookId = value;
                OnPropertyChanged(nameof(BookId));
            }
        }

        private int _currentPageNum;

        public int CurrentPageNum
        {
            get { return _currentPageNum; }
            set
            {
                if (_currentPageNum == value)
                    return;

                _currentPageNum = value;
                OnPropertyChanged(nameof(CurrentPageNum));
            }
        }
        private int _totalPages;

        public int totalPages
        {
            get { return _totalPages; }
            set
            {
                if (_totalPages == value)
                    return;

                _totalPages = value;
                OnPropertyChanged(nameof(totalPages));
            }
        }
        private BookChapterBabDto _chapterDto;

        public BookChapterBabDto ChapterDto
        {
            get { return _chapterDto; }
            set
            {
                if (Equals(_chapterDto, value))
                    return;

                _chapterDto = value;
                OnPropertyChanged(nameof(ChapterDto));
            }
        }



        private ObservableCollection<BookChapterBabDto> _chapters = new ObservableCollection<BookChapterBabDto>();

        public ObservableCollection<BookChapterBabDto> Chapters
        {
            get { return _chapters; }
            set
            {
                if (Equals(_chapters, value))
                    return;

                _chapters = value;
                OnPropertyChanged(nameof(Chapters));
            }
        }

        private ObservableCollection<BookChapterBabDto> _babs = new ObservableCollection<BookChapterBabDto>();

        public ObservableCollection<BookChapterBabDto> Babs
        {
            get { return _babs; }
            set
            {
                if (Equals(_babs, value))
                    return;

                _babs = value;
                OnPropertyChanged(nameof(Babs));
            }
        }

        [RelayCommand]

        public async Task Loading()
        {
            try
            {
                await GetBabs();
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await Shell.Current.DisplayAlert(Shell.Current.Title, ex.Message, "Cancel");
            }
        }
        /// <summary>
        /// Replaces Babs with the requested page of the current chapter. ChapterDto and its cat_id
        /// must be set, because .Value throws if either is missing. Any exception ends up as an
        /// alert and is not rethrown.
        /// </summary>
        public async Task GetBabs()
        {
            try
            {
                IsBusy = true;
                // The category comes from the chapter shown so far. ChapterId and CurrentPageNum
                // may already point at the target chapter and page.
                var response = await _dataContext.GetBookBabsAsync(ChapterDto.cat_id.Value, ChapterId, CurrentPageNum);

                IsBusy = false;

                if (response is not null)
                {
                    if (response.GridData is not null)
                    {
                        // Cleared first so entries from the previous chapter are not mixed with
                        // the new ones.
                        Babs.Clear();
                        if (response.GridData == null || response.GridData.Count < 1)
                        {
                            Babs = response.GridData.ToObservableCollection();
                        }
                        else
                        {
                            foreach (var bab in response.GridData)
                            {
                                Babs.Add(bab);
                            }

                        }
                        // Neighbours are found by chapter_id ± 1 in Chapters. With a gap in the
                        // ids, such as 4 followed by 6, the move is switched off even though a
                        // later chapter exists.
                        HasPrevious = Chapters.Any(ch => ch.chapter_id == ChapterId - 1);
                        HasNext = Chapters.Any(ch => ch.chapter_id == ChapterId + 1);
                        // The server's page number and page count replace the requested ones, so
                        // later paging follows what the server returned.
                        CurrentPageNum = response.CurrentPage;
                        totalPages = response.TotalPageCount;
                        // Re-pointed to the chapter now shown. If ChapterId is not in Chapters
                        // this becomes null, and the next request then fails before reaching the
                        // server.
                        ChapterDto = Chapters.FirstOrDefault(chapter => chapter.chapter_id == ChapterId);
                        // A new sorted collection is assigned instead of sorting in place, so
                        // bound views get a single Babs change.
                        Babs = new ObservableCollection<BookChapterBabDto>(Babs.OrderBy(ch => ch.bab_id));



                        IsBusy = false;
                    }
                }

            }
            catch (Exception ex)
            {
                IsBusy = false;
                await ShowAlert(ex.Message);
            }
        }

        /// <summary>
        /// Chapter ids below 1 are never requested. At chapter 1, only the back control is switched
        /// off. Exceptions here are swallowed without an alert.
        /// </summary>
        [RelayCommand]
        public async Task PreviousBook()
        {
            try
            {
                if (ChapterId > 1)
                {
                    HasPrevious = true;
                    ChapterId = ChapterId - 1;
                    // A chapter switch always restarts at page 1.
                    CurrentPageNum = 1;
                    await GetBabs();

                }
                else
                {
                    HasPrevious = false;
                }
            }
            catch (Exception ex)
            {

            }
        }
  
        /// <summary>
        /// There is no bound check or catch here. GetBabs turns any failure into an alert itself.
        /// </summary>
        [RelayCommand]
        public async Task NextBook()
        {
            ChapterId = ChapterId + 1;
            CurrentPageNum = 1;
            await GetBabs();
        }
        /// <summary>
        /// Appends the next page to the entries already loaded. It does nothing once CurrentPageNum
        /// has reached totalPages.
        /// </summary>
        [RelayCommand]
        public async Task GetNextPage()
        {
            try
            {
                if (totalPages > CurrentPageNum)
                {
                    // The page number is advanced before the request and rolled back in the inner
                    // catch if the request throws. That way, the same page is requested again on
                    // the next attempt.
                    CurrentPageNum = CurrentPageNum + 1;
                    try
                    {
                        IsBusy = true;
                        var response = await _dataContext.GetBookBabsAsync(ChapterDto.cat_id.Value, ChapterId, CurrentPageNum);

                        IsBusy = false;

                        if (response is not null)
                        {
                            if (response.GridData is not null)
                            {
                                if (response.GridData == null || response.GridData.Count < 1)
                                {
                                    Babs = response.GridData.ToObservableCollection();
                                }
                                else
                                {
                                    foreach (var bab in response.GridData)
                                    {
                                        Babs.Add(bab);
                                    }

                                }
                                CurrentPageNum = response.CurrentPage;
                                totalPages = response.TotalPageCount;
                                ChapterDto = Chapters.FirstOrDefault(chapter => chapter.chapter_id == ChapterId);
                                // After appending, the whole list is re-sorted by bab_id, so
                                // entries from different pages are ordered by id rather than by
                                // arrival.
                                Babs = new ObservableCollection<BookChapterBabDto>(Babs.OrderBy(ch => ch.bab_id));


                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        CurrentPageNum = CurrentPageNum - 1;
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await ShowAlert(ex.Message);
            }
        }



        /// <summary>
        /// Non-BookChapterBabDto arguments are ignored. The full Babs list travels with the tapped
        /// entry. "Sharh" is added only when true, so its absence means false.
        /// </summary>
        [RelayCommand]
        public async Task GoToBookAhadithPage(object bab)
        {

            try
            {
                if(bab == null || !(bab is BookChapterBabDto)) { return; }
                Dictionary<string, object> NavData = new Dictionary<string, object>();
                NavData.Add("babsList", Babs);
                NavData.Add("bookbab",bab);
                NavData.Add("bookid", BookId);
                if(isSharh)
                {
                    NavData.Add("Sharh", isSharh);
                }
                await NavigationService.NavigateToAsync("BookAhadithPage", NavData);


            }
            catch (Exception ex)
            {
                IsBusy = false;
                await ShowAlert(ex.Message);
            }
        }


        /// <summary>
        /// This is async void because IQueryAttributable requires a void method. Every exception is
        /// caught here, since none can reach a caller.
        /// </summary>
        public async void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            try
            {

                // Cleared first so the previous chapter's entries are not shown while the new load
                // runs.
                Babs.Clear();

                if (query != null && query.ContainsKey("chaptersList"))
                {


                    var chaptersList = query["chaptersList"] as ObservableCollection<BookChapterBabDto>;
                    if (chaptersList != null)
                    {
                        Chapters = chaptersList;
                    }

                }

                if (query != null && query.ContainsKey("bookchapter"))
                {


                    var chapter = query["bookchapter"] as BookChapterBabDto;
                    if (chapter != null)
                    {
                        // Only the first chapter received is kept. Later queries do not replace
                        // ChapterDto, nor a ChapterId that is already above 0.
                        if (ChapterDto == null)
                        {

                            ChapterDto = chapter;
                            if (ChapterId <= 0)
                            {
                                ChapterId = ChapterDto.chapter_id.Value;
                            }
                        }
                    }

                }

                if (query != null && query.ContainsKey("bookid"))
                {

                    var bookid = query["bookid"];

                    // Accepts any value Convert.ToInt32 understands. A non-numeric string throws,
                    // which skips the rest, including the load.
                    var bookid_int = Convert.ToInt32(bookid);
                    BookId = bookid_int;


                }

                // The flag is recomputed on every navigation. Only the key's presence counts; its
                // value is ignored.
                if (query != null && query.ContainsKey("Sharh"))
                {



                    isSharh = true;

                   

                }
                else
                {
                    isSharh = false;

                }
                // Execute does not await. The load runs detached and reports its own errors
                // through Loading's catch.
                LoadingCommand.Execute(null);
            }
            catch (Exception ex)
            {
                await ShowAlert(ex.Message);
            }
        }

    }
}
