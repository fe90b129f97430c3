/*
 * Receives a book through navigation and loads its chapter list. When the "Sharh" key is present,
 * it loads the commentary chapter list for that book instead, without paging. ApplyQueryAttributes
 * resets the page counter and the list, stores the book and the mode flag, then starts the Loading
 * command. Loading fetches from the shared data context, adds the results, sorts them by id, and
 * records the server's current and total page counts. GetNextPage uses those counts to decide
 * whether to fetch more. Both navigation commands pass the mode flag on, so the next page stays in
 * the same mode.
 */
using CommunityToolkit.Maui;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using WeltaTra.Dtos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System.Collections.ObjectModel;
using WeltaTra.BusinessContexts;


namespace WeltaTra.ViewModels
{
    public partial class BookChaptersPageViewModel : BaseViewModel, IQueryAttributable
    {
        [ObservableProperty]
        private bool aboutBookVisiblity;
        [ObservableProperty]
        private bool isBookInfoVisible;

        /// <summary>
        /// Chooses between the commentary source and the paged chapter source. It is set only from
        /// the navigation query.
        /// </summary>
        private bool _isSharh;
        public bool isSharh
        {
            get => _isSharh;
            set => SetProperty(ref _isSharh, value);
        }

        [ObservableProperty]
        private int currentPageNum;

        private int _totalPages;
        /// <summary>
        /// Taken from the last response; GetNextPage compares it with CurrentPageNum to stop
        /// paging.
        /// </summary>
        public int totalPages
        {
            get => _totalPages;
            set => SetProperty(ref _totalPages, value);
        }

        [ObservableProperty]
        private BookDto book;
        [ObservableProperty]
        private string bookInfoLink;

        [ObservableProperty]
        private ObservableCollection<BookChapterBabDto> chapters = new ObservableCollection<BookChapterBabDto>();
        public async void ApplyQueryAttributes(IDictionary<string, object> query)
        {

            try
            {
                // Starting again from page 1 with an empty list keeps a newly opened book from
                // being appended to the previous book's chapters.
                CurrentPageNum = 1;
                Chapters.Clear();

                if (query != null && query.ContainsKey("book") )
                {
                    // If the value is not a BookDto, the cast gives null and Book keeps its
                    // earlier value.
                    var temp = query["book"] as BookDto;
                    if (temp != null)
                    {
                        Book = temp;
                        BookInfoLink = "https://www.library.example/show.php?show=book_info&id=" + Book.id;
                    }

                }

                // Only the presence of the key counts, not its value. Senders add it only when
                // they are in commentary mode.
                if (query != null && query.ContainsKey("Sharh"))
                {
                    isSharh = true;
                    AboutBookVisiblity = false;
                }
                else
                {
                    isSharh = false;
                    AboutBookVisiblity = true;
                }


                // This runs last because Loading reads both Book and isSharh.
                LoadingCommand.Execute(null);


            }
            catch (Exception ex)
            {
                await ShowAlert(ex.Message);
            }
        }


        private ObservableCollection<BookChapterBabDto> _items;
        private ObservableCollection<BookChapterBabDto> items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }
        [RelayCommand]
        public async Task Loading()
        {
            try
            {
                IsBusy = true;

                // The commentary call takes the category id and book_id, falling back to id, with
                // no page number. The normal call requests the page in CurrentPageNum.
                var response = isSharh ? await _dataContext.GetSharhChaptersAsync(Book.cat_id.Value, Book.book_id ?? Book.id) :
                   await _dataContext.GetBookChaptersAsync(Book.id, CurrentPageNum);


                IsBusy = false;

                if (response != null)
                {
                    if (response.GridData != null)
                    {
                        // The first page replaces the collection and later pages are appended. For
                        // example, if page 1 returns 10 chapters and GetNextPage then loads 10
                        // more from page 2, the list holds 20.
                        if (Chapters == null || Chapters.Count < 1)
                        {
                            Chapters = items = response.GridData.ToObservableCollection();
                        }
                        else
                        {
                            foreach (var chapter in response.GridData)
                            {
                                Chapters.Add(chapter);
                            }
                        }

                        // The list is rebuilt sorted by id so that appended pages stay in order.
                        // Assigning a new collection raises a change notification for the bound
                        // list.
                        Chapters = new ObservableCollection<BookChapterBabDto>(Chapters.OrderBy(ch => ch.id));
                        // The server's page number replaces the local counter that GetNextPage
                        // incremented.
                        CurrentPageNum = response.CurrentPage;
                        totalPages = response.TotalPageCount;
                    }
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await Shell.Current.DisplayAlert(Shell.Current.Title, ex.Message, "Cancel");
            }
        }

        [RelayCommand]
        public async Task GoToBookBabsPage(object chapter)
        {
            try
            {
                if (chapter == null)
                {
                    return;
                }

                // Arguments of any other type are ignored without navigating.
                if (!(chapter is BookChapterBabDto))
                {
                    return;
                }


                // The whole loaded list goes with the selected chapter, so the next page can work
                // with its neighbours.
                var navigationParameter = new Dictionary<string, object>
            {
                  {"chaptersList",Chapters },
                 {"bookchapter",chapter},
                 { "bookid",Book.book_id}
            };
                if (isSharh)
                {
                    navigationParameter.Add("Sharh", isSharh);
                }
                await NavigationService.NavigateToAsync("BookBabsPage", navigationParameter);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await ShowAlert(ex.Message);
            }
        }

        [RelayCommand]
        public async Task GoToAboutBook()
        {
            try
            {
                var navigationParameter = new Dictionary<string, object>
            {
                 {"book",Book}
            };
                if (isSharh)
                {
                    navigationParameter.Add("Sharh", isSharh);
                }
                await NavigationService.NavigateToAsync("AboutBookPage", navigationParameter);
            }
            catch (Exception)
            {

                // Unlike the other commands, errors here are passed on to the caller instead of
                // being shown as an alert.
                throw;
            }
        }

        [RelayCommand]
        public async Task GetNextPage()
        {
            try
            {
                // With totalPages 3 and CurrentPageNum 2, the counter becomes 3 and a load runs;
                // at 3, nothing happens.
                if (totalPages > CurrentPageNum)
                {
                    CurrentPageNum += 1;
                    await Loading();
                }

            }
            catch (Exception ex)
            {
                IsBusy = false;
                await ShowAlert(ex.Message);
            }
        }


    }
}
