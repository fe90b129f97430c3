/*
 * Serves as the shared base for view models. It tracks busy state and picked image paths, exposes
 * lookup collections, and offers commands to switch language, open the flyout, pick or take photos
 * and go back. The collection properties read the process-wide SingletonLockups cache on every
 * get. The Fetch methods fill that cache through a DataContext built over the network provider
 * from the app's MAUI service container. Fetches call the server only when their cache slot is
 * unset, and failures in commands and fetches are caught and shown through ShowAlert.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Media;
using WeltaTra.Services;
using Microsoft.Maui.Storage;
using WeltaTra.Views;
using WeltaTra.BusinessContexts;
using WeltaTra.Cashing;
using Newtonsoft.Json;
using WeltaTra.Resources.Strings;
using Microsoft.Maui.Networking;
using System.Collections;
using WeltaTra.Views.Popups;
using WeltaTra.MarkupExtensions;

namespace WeltaTra.ViewModels;

public partial class BaseViewModel : ObservableObject
{
    #region Variables
    private bool isBusy;
    private string imageFromGallery;
    private string imageFromCamera;
    #endregion
    /// <summary>
    /// Resolved once in the constructor and stays null if the service container could not be
    /// reached at that time.
    /// </summary>
    public readonly INavigationService NavigationService;
    public readonly DataContext _dataContext;

    #region Properties
    public FlowDirection AppFlowDirection => ApplicationProperties.FlowDirection;

    public double RotationYProperty => 180;

    public bool IsBusy
    {
        get => isBusy;
        set
        {
            // Equality guard so setting the same value raises no PropertyChanged and bound views
            // are not refreshed needlessly.
            if (isBusy == value)
                return;

            isBusy = value;
            OnPropertyChanged(nameof(IsBusy));
        }
    }

    public string ImageFromGallery
    {
        get => imageFromGallery;
        set
        {
            // Ordinal comparison, so a path that differs only in letter case still counts as a
            // change and is notified.
            if (string.Equals(imageFromGallery, value, StringComparison.Ordinal))
                return;

            imageFromGallery = value;
            OnPropertyChanged(nameof(ImageFromGallery));
        }
    }

    public string ImageFromCamera
    {
        get => imageFromCamera;
        set
        {
            if (string.Equals(imageFromCamera, value, StringComparison.Ordinal))
                return;

            imageFromCamera = value;
            OnPropertyChanged(nameof(ImageFromCamera));
        }
    }

    /// <summary>
    /// Each get copies the cached list into a new collection, so edits to the returned collection
    /// never reach the cache. It returns null while the cache slot is unset.
    /// </summary>
    public ObservableCollection<Dtos.IndexBookDto> IndexBooksList
    {
        get
        {
            var x = SingletonLockups.CurrentInstance.GetIndexBooks();
            if (x == null)
                return null;

            return new ObservableCollection<Dtos.IndexBookDto>(x);
        }
    }

    public ObservableCollection<Dtos.TaragemDto> Taragem
    {
        get
        {
            var x = SingletonLockups.CurrentInstance.GetTaragem();
            if (x == null)
                return null;

            return new ObservableCollection<Dtos.TaragemDto>(x);
        }
    }

    public ObservableCollection<Dtos.BookDto> AllBooksList
    {
        get
        {
            var x = SingletonLockups.CurrentInstance.GetAllCats();
            if (x == null)
                return null;

            return new ObservableCollection<Dtos.BookDto>(x);
        }
    }
    #endregion

    #region Constructors
    public BaseViewModel()
    {
        // The null-conditional chain yields null whenever Application.Current, its Handler or its
        // MauiContext is absent, rather than throwing during construction.
        NavigationService = Microsoft.Maui.Controls.Application.Current?.Handler?.MauiContext?.Services?.GetService<INavigationService>();
        _dataContext = new DataContext(Microsoft.Maui.Controls.Application.Current?.Handler?.MauiContext?.Services?.GetService<NetworkLayer.Providers.INetworkProvider>());
    }
    #endregion

    #region Commands

    [RelayCommand]
    public async Task ContinueWithSpesificLanguage(object lang)
    {
        if (lang is null)
            return;

        // A non-string argument becomes null through "as" and is then ignored just like an empty
        // string.
        var code = lang as string;

        if (!string.IsNullOrEmpty(code))
        {
            // The shell is replaced before the culture is applied. The culture then goes to the
            // resource strings, the saved language, both thread cultures and the localization
            // manager.
            Application.Current.MainPage = new HomeShell(NavigationService);
            CultureInfo culture = new CultureInfo(code);
            WeltaTra.Resources.Strings.AppResources.Culture = culture;
            // Only the two-letter code is stored, so "ar-SA" is saved as "ar".
            ApplicationProperties.Language = culture.TwoLetterISOLanguageName;
            CultureInfo.CurrentUICulture = culture;
            CultureInfo.CurrentCulture = culture;

            LocalizationResourceManager.Instance.SetCulture(culture);

            // Lets bindings to AppFlowDirection pick up a direction change, such as right-to-left,
            // after the new culture is set.
            OnPropertyChanged(nameof(AppFlowDirection));
        }
    }

    [RelayCommand]
    public void FlipFlyoutPresented()
    {
        Shell.Current.FlyoutIsPresented = true;
    }

    [RelayCommand]
    public async Task PickPhoto()
    {
        try
        {
            // Picking goes ahead only when the device reports capture support; otherwise the
            // command does nothing.
            if (MediaPicker.Default.IsCaptureSupported)
            {
                var result = await MediaPicker.PickPhotoAsync(new MediaPickerOptions
                {
                    Title = "asd"
                });

                if (result != null)
                {
                    ImageFromGallery = result.FullPath;
                }
            }
        }
        catch (Exception ex)
        {
            await ShowAlert(ex.Message);
        }
    }

    [RelayCommand]
    public async Task TakePhoto()
    {
        try
        {
            var result = await MediaPicker.CapturePhotoAsync(new MediaPickerOptions
            {
                Title = "Take Image"
            });

            if (result != null)
            {
                var newFile = Path.Combine(FileSystem.CacheDirectory, result.FileName);
                // Stores the captured file's own path, which bindings to ImageFromCamera receive.
                ImageFromCamera = result.FullPath;

                using var stream = await result.OpenReadAsync();

                byte[] bytes = new byte[stream.Length];
                await stream.ReadAsync(bytes, 0, (int)stream.Length);

                string base64 = Convert.ToBase64String(bytes);

                var x = ImageSource.FromStream(() => stream);
            }
        }
        catch (Exception ex)
        {
            await ShowAlert(ex.Message);
        }
    }

    [RelayCommand]
    public async Task BaseBack()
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

    #endregion

    #region Methods

    public async Task FetchIndexBooks()
    {
        try
        {
            // Fetches when the cache is unset or holds an empty list, so an empty result is
            // retried on the next call.
            if (SingletonLockups.CurrentInstance.GetIndexBooks() == null || SingletonLockups.CurrentInstance.GetIndexBooks()?.Count < 1)
            {
                var booksResult = await _dataContext.GetIndexBooksAsync();
                if (booksResult != null)
                {
                    SingletonLockups.CurrentInstance.SetIndexBooks(booksResult.ToList());
                }
            }
        }
        catch (Exception ex)
        {
            await ShowAlert(ex.Message);
        }
    }

    /// <summary>
    /// Not cached; it returns the server result, or null after alerting on failure, so callers must
    /// handle null.
    /// </summary>
    public async Task<IEnumerable<Dtos.BookDto>> FetchSharhBooks(int cat)
    {
        try
        {
            var booksResult = await _dataContext.GetSharhBooksAsync(cat);
            return booksResult;
        }
        catch (Exception ex)
        {
            await ShowAlert(ex.Message);
        }
        return null;
    }

    public async Task FetchAllCats()
    {
        try
        {
            // Only an unset slot triggers a fetch, so a cached empty list is kept and not
            // requested again.
            if (SingletonLockups.CurrentInstance.GetAllCats() == null)
            {
                var booksResult = await _dataContext.GetAllCatBooksAsync();
                if (booksResult != null)
                {
                    SingletonLockups.CurrentInstance.SetAllCats(booksResult.ToList());
                }
            }
        }
        catch (Exception ex)
        {
            await ShowAlert(ex.Message);
        }
    }

    public async Task FetchStatistics()
    {
        try
        {
            // A null server result leaves the slot unset, so the next call tries again.
            if (SingletonLockups.CurrentInstance.GetStatistics() == null)
            {
                var statistic = await _dataContext.GetStatisticAsync();
                if (statistic != null)
                    SingletonLockups.CurrentInstance.SetStatistics(statistic);
            }
        }
        catch (Exception ex)
        {

            await ShowAlert(ex.Message);
        }
    }

    /// <summary>
    /// Only NetworkAccess.Internet counts as online. Constrained, local or unknown access shows the
    /// toast and returns false, and a failure while showing the popup also returns false.
    /// </summary>
    public async Task<bool> CheckInternetConnection()
    {
        try
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await RGPopup.Maui.Services.PopupNavigation.Instance.PushAsync(new ToastPopup()
                {
                    Message = "No Internet"
                }, true);
                return false;
            }

            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    public async Task ShowAlert(string msg)
    {
        // The title and button text are fixed and do not follow the selected culture. The call
        // needs Shell.Current to be set.
        await Shell.Current.DisplayAlert("جامع السنة وشروحها", msg, "تم");
    }
    #endregion
}
