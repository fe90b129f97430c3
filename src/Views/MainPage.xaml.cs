/*
 * Builds the home page in code: a four-row grid holding a header, a logo, a banner and a body, all
 * inside a scroll view. The body holds a two-by-two statistics grid, a category list and two menu
 * tiles. Dynamic values come through string bindings against the MainViewModel taken from the
 * app's service container, and taps run that model's commands. Navigating to the page executes
 * LoadingCommand, and unloading removes the page's messenger registrations.
 */
using CommunityToolkit.Mvvm.Messaging;
using FFImageLoading.Maui;
using WeltaTra.ViewModels;

namespace WeltaTra.Views;

public partial class MainPage : ContentPage
{
    /// <summary>
    /// This colour ends the gradients of the header, the lower statistics row, the category tiles
    /// and the menu tiles.
    /// </summary>
    private static readonly Color AccentColor = Color.FromArgb("#34C2E2");

    /// <summary>
    /// Holds the page itself so category item templates can bind to the page's view model, since
    /// each item's own BindingContext is a category.
    /// </summary>
    private MainPage rootPage;

    public MainPage()
    {
        InitializeComponent();
        // If any link in this chain is null, BindingContext stays null and every binding below
        // shows nothing.
        BindingContext = Application.Current?.Handler?.MauiContext?.Services?.GetService<MainViewModel>();
    }

    /// <summary>
    /// Any exception thrown while running LoadingCommand is caught, and its message is shown
    /// through the view model's ShowAlert.
    /// </summary>
    protected override async void OnNavigatedTo(NavigatedToEventArgs args)
    {
        try
        {
            (BindingContext as MainViewModel)?.LoadingCommand.Execute(null);
        }
        catch (Exception ex)
        {
            await (BindingContext as MainViewModel)?.ShowAlert(ex?.Message);
        }
    }

    /// <summary>
    /// rootPage is assigned first because LoadDataTemplate reads it when the CollectionView creates
    /// items. The grid rows are 82 for the header, auto for the logo, 220 for the banner and star
    /// for the body.
    /// </summary>
    private void InitializeComponent()
    {
        rootPage = this;
        this.SetAppTheme<object>(VisualElement.BackgroundColorProperty, Resource("White"), Resource("BlackBrush"));
        FlowDirection = FlowDirection.RightToLeft;
        NavigationPage.SetHasNavigationBar(this, true);
        this.SetAppTheme<object>(Shell.BackgroundColorProperty, Resource("Primary"), Resource("BlackBrush"));
        Shell.SetNavBarHasShadow(this, false);
        Shell.SetNavBarIsVisible(this, false);
        Shell.SetTitleColor(this, Colors.White);
        Unloaded += rootPage_Unloaded;

        var rootGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(82)),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(new GridLength(220)),
                new RowDefinition(GridLength.Star)
            }
        };
        rootGrid.SetAppTheme<object>(VisualElement.BackgroundColorProperty, Resource("Primary"), Resource("BlackBrush"));

        var header = new Grid
        {
            Padding = new Thickness(12, 0),
            ColumnDefinitions = { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star) },
            Background = CreateGradient(new Point(1, 0), AccentColor)
        };

        var hijriDateLabel = new Label
        {
            FontFamily = "CairoSemiBold",
            FontSize = 14,
            HorizontalOptions = LayoutOptions.Center,
            HorizontalTextAlignment = TextAlignment.Center,
            TextColor = Colors.White,
            VerticalOptions = LayoutOptions.Center,
            VerticalTextAlignment = TextAlignment.Center
        };
        Grid.SetColumn(hijriDateLabel, 0);
        hijriDateLabel.SetBinding(Label.TextProperty, "HijriDate");
        header.Children.Add(hijriDateLabel);

        var searchIcon = new Image
        {
            Margin = new Thickness(12, 0),
            HeightRequest = 32,
            HorizontalOptions = LayoutOptions.End,
            Source = new FontImageSource
            {
                FontFamily = "FontAwesomeSolid",
                Color = (Color)Resource("White"),
                Glyph = "\uF002"
            }
        };
        Grid.SetColumn(searchIcon, 1);
        searchIcon.SetBinding(VisualElement.RotationYProperty, "RotationYProperty");
        var searchTap = new TapGestureRecognizer();
        searchTap.SetBinding(TapGestureRecognizer.CommandProperty, "GoToSearchPageCommand");
        searchIcon.GestureRecognizers.Add(searchTap);
        header.Children.Add(searchIcon);
        rootGrid.Children.Add(header);

        var logo = new Image
        {
            Aspect = Aspect.Center,
            BackgroundColor = Colors.White,
            HeightRequest = 140,
            Source = ImageSource.FromFile("hadithprtal")
        };
        Grid.SetRow(logo, 1);
        rootGrid.Children.Add(logo);

        var banner = new Grid();
        Grid.SetRow(banner, 2);
        var bannerLabelStyle = new Style(typeof(Label));
        bannerLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Colors.White });
        bannerLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 16d });
        banner.Resources.Add(bannerLabelStyle);

        banner.Children.Add(new CachedImage
        {
            Aspect = Aspect.Fill,
            BackgroundColor = Colors.Transparent,
            DownsampleToViewSize = true,
            Source = ImageSource.FromUri(new Uri("https://www.library.example/upload/banner.jpg"))
        });

        banner.Children.Add(new Grid
        {
            Margin = new Thickness(0),
            BackgroundColor = Colors.Black,
            Opacity = 0.2
        });

        var welcome = new VerticalStackLayout
        {
            Margin = new Thickness(20, 0),
            Spacing = 10,
            VerticalOptions = LayoutOptions.Center
        };
        welcome.Children.Add(new Label { FontFamily = "CairoSemiBold", Text = "مرحبا بكم في أضخم بوابة جامعة" });
        welcome.Children.Add(new Label
        {
            FontAttributes = FontAttributes.Bold,
            FontFamily = "CairoSemiBold",
            FontSize = 22,
            Text = "للحديث النبوي"
        });
        welcome.Children.Add(new Label { FontFamily = "CairoSemiBold", Text = "الشريف وشروحه وتخريجه" });

        var aboutButton = new Button
        {
            FontFamily = "CairoSemiBold",
            FontSize = 11,
            HorizontalOptions = LayoutOptions.Start,
            Text = "تعرف على خصائص الموقع",
            TextColor = Colors.White
        };
        aboutButton.SetBinding(Button.CommandProperty, "GoToAboutUsCommand");
        welcome.Children.Add(aboutButton);
        banner.Children.Add(welcome);
        rootGrid.Children.Add(banner);

        var body = new VerticalStackLayout
        {
            Padding = new Thickness(18),
            Spacing = 10
        };
        Grid.SetRow(body, 3);
        body.SetAppTheme<object>(VisualElement.BackgroundColorProperty, Resource("Primary"), Resource("BlackBrush"));

        var statistics = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Star) },
            ColumnSpacing = 12,
            HeightRequest = 280,
            RowDefinitions = { new RowDefinition(new GridLength(140)), new RowDefinition(new GridLength(140)) },
            RowSpacing = 12
        };

        var narratorsFrame = CreateStatisticFrame("Statistics.all_tragem", "shrohicon", "عدد الرواة", (Color)Resource("Secondary"));
        statistics.Children.Add(narratorsFrame);

        var booksFrame = CreateStatisticFrame("Statistics.all_cat", "rwaicon", "عدد الكتب", (Color)Resource("Secondary"));
        booksFrame.BackgroundColor = (Color)Resource("Primary");
        Grid.SetColumn(booksFrame, 1);
        statistics.Children.Add(booksFrame);

        var hadithsFrame = CreateStatisticFrame("Statistics.all_hadith", "ahadithicon", "عدد الأحاديث", AccentColor);
        Grid.SetRow(hadithsFrame, 1);
        Grid.SetColumn(hadithsFrame, 0);
        statistics.Children.Add(hadithsFrame);

        var commentaryBooksFrame = CreateStatisticFrame("Statistics.all_book_shroah", "shrohicon", "كتب الشروح", AccentColor, "CairoSemiBold");
        Grid.SetRow(commentaryBooksFrame, 1);
        Grid.SetColumn(commentaryBooksFrame, 1);
        statistics.Children.Add(commentaryBooksFrame);
        body.Children.Add(statistics);

        var browseLabel = new Label
        {
            Margin = new Thickness(0, 20, 0, 0),
            FontSize = 16,
            HorizontalOptions = LayoutOptions.Center,
            HorizontalTextAlignment = TextAlignment.Center,
            Text = "تصفح الأقسام الرئيسية"
        };
        browseLabel.SetAppTheme<object>(Label.TextColorProperty, Colors.White, Resource("Primary"));
        body.Children.Add(browseLabel);

        var mainCategories = new CollectionView
        {
            FlowDirection = FlowDirection.RightToLeft,
            ItemSizingStrategy = ItemSizingStrategy.MeasureAllItems,
            EmptyView = new ActivityIndicator
            {
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                IsRunning = true,
                VerticalOptions = LayoutOptions.Center,
                Color = (Color)Resource("White")
            },
            ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical)
            {
                HorizontalItemSpacing = 10,
                SnapPointsAlignment = SnapPointsAlignment.Start,
                Span = 2,
                VerticalItemSpacing = 10
            },
            ItemTemplate = new DataTemplate(LoadDataTemplate)
        };
        mainCategories.SetBinding(ItemsView.ItemsSourceProperty, "MainCategories");
        body.Children.Add(mainCategories);

        body.Children.Add(CreateMenuFrame("الشروح", "GoToSubCatsSharhPageCommand"));
        body.Children.Add(CreateMenuFrame("التراجم", "GoToTaragemPageCommand"));
        rootGrid.Children.Add(body);

        var scroll = new ScrollView
        {
            BackgroundColor = Colors.Transparent,
            Content = rootGrid
        };

        Content = new BaseContentPage
        {
            HasNavigationBar = false,
            ContentView = scroll
        };
    }

    /// <summary>
    /// Returns null when the key is missing or there is no current Application, so callers that
    /// cast the result to Color get null.
    /// </summary>
    private static object Resource(string key)
    {
        object value = null;
        Application.Current?.Resources.TryGetValue(key, out value);
        return value;
    }

    /// <summary>
    /// With stops at 0.5 and 1 and the default start point (0,0), the first half is solid Primary
    /// and then blends to endColor. An end point of (1,0) runs the gradient horizontally, and (0,1)
    /// runs it vertically.
    /// </summary>
    private static LinearGradientBrush CreateGradient(Point endPoint, Color endColor)
    {
        var brush = new LinearGradientBrush { EndPoint = endPoint };
        brush.GradientStops.Add(new GradientStop { Offset = 0.5f, Color = (Color)Resource("Primary") });
        brush.GradientStops.Add(new GradientStop { Offset = 1f, Color = endColor });
        return brush;
    }

    /// <summary>
    /// countPath resolves against the inherited view model, so "Statistics.all_hadith" reads its
    /// Statistics.all_hadith. A null titleFontFamily keeps the default font.
    /// </summary>
    private static Frame CreateStatisticFrame(string countPath, string iconFile, string title, Color gradientEnd, string titleFontFamily = null)
    {
        var countLabel = new Label
        {
            FontSize = 16,
            HorizontalOptions = LayoutOptions.Center,
            HorizontalTextAlignment = TextAlignment.Center,
            TextColor = Colors.White,
            VerticalOptions = LayoutOptions.Center,
            VerticalTextAlignment = TextAlignment.Center
        };
        countLabel.SetBinding(Label.TextProperty, countPath);

        var countRow = new HorizontalStackLayout
        {
            HorizontalOptions = LayoutOptions.Center,
            Spacing = 16
        };
        countRow.Children.Add(countLabel);
        countRow.Children.Add(new Image
        {
            Aspect = Aspect.AspectFit,
            HeightRequest = 55,
            Source = ImageSource.FromFile(iconFile)
        });

        var titleLabel = new Label
        {
            FontFamily = titleFontFamily,
            FontSize = 16,
            HorizontalOptions = LayoutOptions.Center,
            HorizontalTextAlignment = TextAlignment.Center,
            Text = title,
            TextColor = Colors.White
        };

        var content = new VerticalStackLayout
        {
            Spacing = 9,
            VerticalOptions = LayoutOptions.Center
        };
        content.Children.Add(countRow);
        content.Children.Add(titleLabel);

        return new Frame
        {
            Padding = new Thickness(12),
            CornerRadius = 9,
            Background = CreateGradient(new Point(0, 1), gradientEnd),
            Content = content
        };
    }

    /// <summary>
    /// Runs once per item the list creates. The label shows the category's name, and the tap takes
    /// its command from the page's view model through rootPage, passing the category itself as the
    /// parameter.
    /// </summary>
    private object LoadDataTemplate()
    {
        var name = new Label
        {
            FontSize = 16,
            HorizontalOptions = LayoutOptions.Center,
            HorizontalTextAlignment = TextAlignment.Center,
            TextColor = Colors.White,
            VerticalOptions = LayoutOptions.Center,
            VerticalTextAlignment = TextAlignment.Center
        };
        name.SetBinding(Label.TextProperty, "name");

        var tap = new TapGestureRecognizer();
        tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.GoToSubCatsPageCommand", source: rootPage));
        tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

        var frame = new Frame
        {
            Padding = new Thickness(12),
            CornerRadius = 9,
            Background = CreateGradient(new Point(0, 1), AccentColor),
            Content = name
        };
        frame.GestureRecognizers.Add(tap);

        return frame;
    }

    /// <summary>
    /// commandPath binds against the inherited view model, so each tile runs the named command on
    /// that model.
    /// </summary>
    private static Frame CreateMenuFrame(string title, string commandPath)
    {
        var frame = new Frame
        {
            Padding = new Thickness(12),
            BorderColor = Colors.White,
            FlowDirection = FlowDirection.RightToLeft,
            HorizontalOptions = LayoutOptions.Fill,
            Background = CreateGradient(new Point(0, 1), AccentColor)
        };

        var tap = new TapGestureRecognizer();
        tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
        frame.GestureRecognizers.Add(tap);

        var content = new HorizontalStackLayout { HorizontalOptions = LayoutOptions.Start };
        content.Children.Add(new Label
        {
            FontAttributes = FontAttributes.Bold,
            HorizontalOptions = LayoutOptions.Start,
            HorizontalTextAlignment = TextAlignment.Start,
            Text = title,
            TextColor = Colors.White,
            VerticalOptions = LayoutOptions.Center,
            VerticalTextAlignment = TextAlignment.Center
        });
        frame.Content = content;

        return frame;
    }

    private void rootPage_Unloaded(object sender, EventArgs e)
    {
        // Removes every handler registered for this page on the default messenger, so none remain
        // once the page leaves the screen.
        WeakReferenceMessenger.Default.UnregisterAll(this);
    }
}
