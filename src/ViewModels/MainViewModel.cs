/*
 * Drives the main screen: Loading fetches index books, statistics and categories in parallel, then
 * filters the index list down to the top-level categories the page binds to. Each navigation
 * command wraps a Shell route call in a try/catch that turns any exception into an alert. Choosing
 * a category either opens a sub-category page, when other index entries point at it, or loads that
 * category's books and opens the books page with them. Statistics and the Hijri date are computed
 * on every read, so the screen only shows new values when a property-changed notification is
 * raised.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using WeltaTra.Cashing;
using WeltaTra.Dtos;
using WeltaTra.MarkupExtensions;
using WeltaTra.Helpers;
using Microsoft.Maui.ApplicationModel;

namespace WeltaTra.ViewModels;

public partial class MainViewModel : BaseViewModel
{
    ObservableCollection<IndexBookDto> _mainCategories;

    public ObservableCollection<IndexBookDto> MainCategories
    {
        get => _mainCategories;
        set
        {
            // This is a reference comparison, so assigning the same collection instance raises no
            // notification, while a different instance does.
            if (Equals(_mainCategories, value))
            {
                return;
            }

            _mainCategories = value;
            OnPropertyChanged(nameof(MainCategories));
        }
    }
    /// <summary>
    /// The value is re-queried from the shared singleton on each read, and Loading raises the
    /// change notification after fetching so bindings read the fresh value.
    /// </summary>
    public StatisticDto Statistics => SingletonLockups.CurrentInstance.GetStatistics();
    public string HijriDate => ConvertToHijriDate.TryConvertToHijriDate(DateTime.Now); 

    public static void ResetFirstLoad() => SingletonLockups.CurrentInstance.Reset();

    [RelayCommand]
    public async Task GoToTaragemPage()
    {
        try
        {
            await NavigationService.NavigateToAsync("TaragemPage");
        }
        catch (Exception ex)
        {
            await ShowAlert(ex.Message);
        }
    }

    [RelayCommand]
    public async Task GoToAboutUs()
    {
        try
        {
            await NavigationService.NavigateToAsync("AboutUsPage");
        }
        catch (Exception ex)
        {
            await ShowAlert(ex.Message);
        }
    }

    [RelayCommand]
    public async Task GoToSearch()
    {
        try
        {
            await NavigationService.NavigateToAsync("BooksPage");
        }
        catch (Exception ex)
        {
            await ShowAlert(ex.Message);
        }
    }

    [RelayCommand]
    public async Task GoToBooks()
    {
        try
        {
            await NavigationService.NavigateToAsync("BooksPage");
        }
        catch (Exception ex)
        {
            await ShowAlert(ex.Message);
        }
    }

    [RelayCommand]
    public async Task GoToSearchPage()
    {
        try
        {
            await NavigationService.NavigateToAsync("SearchPage");
        }
        catch (Exception ex)
        {
            await ShowAlert(ex.Message);
        }
    }

    [RelayCommand]
    public async Task PushLocalNotification()
    {
        try
        {
            // The notification is pushed only when the connectivity check returns true; otherwise
            // the command does nothing.
            if (await CheckInternetConnection())
                LocalNotificationHelper.PushLocalNotification();
        }
        catch (Exception ex)
        {
            IsBusy = false;
            await ShowAlert(ex.Message);
        }
    }

    [RelayCommand]
    public async Task GoToSubCatsPage(object? cat)
    {
        try
        {
            // Commands bound from the view pass an untyped parameter, and anything other than an
            // IndexBookDto ends the command silently.
            if (cat is not IndexBookDto category)
                return;
            var parameters = new Dictionary<string, object>();
            // An entry is a child of the chosen category when its sub_menu equals the category's
            // sort_menu; for example, sort_menu 5 matches every entry with sub_menu 5.
            var subCategories = IndexBooksList?.Where(i => i.sub_menu == category.sort_menu)
                .ToObservableCollection();
            if (subCategories?.Count > 0)
            {
                // When children are present, the page receives the parent category itself under
                // "subcats", not the filtered list, and no books are fetched.
                parameters.Add(key:"subcats",category);
                await NavigationService.NavigateToAsync("SubCatPage",parameters);
                return;
            }
            
            IsBusy = true;
            var result = await _dataContext.GetCatBooksAsync(category.id);
            IsBusy = false;
            // A null result leaves the user on this page with no navigation and no alert.
            if (result != null)
            {
                parameters.Add(key:"books",result);
                parameters.Add(key:"title",category.name);
                await NavigationService.NavigateToAsync("BooksPage",parameters);
            }
        }
        catch (Exception ex)
        {
            IsBusy = false;
            await ShowAlert(ex.Message);
        }
    }

    [RelayCommand]
    public async Task Loading()
    {
        try
        {
            // The three fetches run concurrently; if any of them throws, the catch below reports
            // it and MainCategories is not rebuilt.
            await Task.WhenAll( FetchIndexBooks(),
                FetchStatistics(),
                FetchAllCats()
                );
            IsBusy = false;
            OnPropertyChanged(nameof(Statistics));
            OnPropertyChanged(nameof(IndexBooksList));
            // Top-level categories are entries whose sub_menu is null or 0, ordered by
            // master_menu; a null IndexBooksList leaves MainCategories null.
            MainCategories = IndexBooksList?.Where(i => i.sub_menu is null || i.sub_menu.Value == 0)
                ?.OrderBy(o=>o.master_menu).ToObservableCollection();
        }
        catch (Exception ex)
        {
            IsBusy = false;
            await Shell.Current.DisplayAlert(Shell.Current.Title, ex.Message, "Cancel");
        }
    }

    [RelayCommand]
    public async Task GoToSubCatsSharhPage()
    {
        try
        {
            var parameters = new Dictionary<string, object>();
            // No category is sent, so the route receives only the "sharhBooks" flag set to true.
            parameters.Add("sharhBooks", true);
            await NavigationService.NavigateToAsync("SubCatPage",parameters);
        }
        catch (Exception ex)
        {
            IsBusy = false;
            await Shell.Current.DisplayAlert(Shell.Current.Title, ex.Message, "Cancel");
        }
    }
}
