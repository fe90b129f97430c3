// Stand-in for Microsoft.Maui.Controls' views: plain property holders, nothing is drawn.
using System.Collections;
using System.Windows.Input;
using Microsoft.Maui.Graphics;

namespace Microsoft.Maui.Controls;

public enum ItemSizingStrategy { MeasureAllItems, MeasureFirstItem }
public enum ItemsLayoutOrientation { Vertical, Horizontal }
public enum SnapPointsAlignment { Start, Center, End }

public readonly record struct LayoutOptions(int Alignment)
{
    public static LayoutOptions Start { get; } = new(0);
    public static LayoutOptions Center { get; } = new(1);
    public static LayoutOptions End { get; } = new(2);
    public static LayoutOptions Fill { get; } = new(3);
}

public class VisualElement : Element
{
    public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement));
    public static readonly BindableProperty RotationYProperty = BindableProperty.Create("RotationY", typeof(double), typeof(VisualElement));

    public Color BackgroundColor
    {
        get => (Color)GetValue(BackgroundColorProperty);
        set => SetValue(BackgroundColorProperty, value);
    }

    public Brush Background { get; set; }
    public double Opacity { get; set; } = 1;
    public double HeightRequest { get; set; } = -1;
    public FlowDirection FlowDirection { get; set; }
    public bool IsVisible { get; set; } = true;
    public ResourceDictionary Resources { get; } = new();

    public event EventHandler Unloaded;

    internal void SendUnloaded() => Unloaded?.Invoke(this, EventArgs.Empty);
}

public class View : VisualElement
{
    public View() => GestureRecognizers = new ElementCollection<GestureRecognizer>(this);

    public Thickness Margin { get; set; }
    public LayoutOptions HorizontalOptions { get; set; }
    public LayoutOptions VerticalOptions { get; set; }
    public IList<GestureRecognizer> GestureRecognizers { get; }
}

public class Layout : View
{
    public Layout() => Children = new ElementCollection<View>(this);

    public IList<View> Children { get; }
    public Thickness Padding { get; set; }
}

public class VerticalStackLayout : Layout
{
    public double Spacing { get; set; }
}

public class HorizontalStackLayout : Layout
{
    public double Spacing { get; set; }
}

public record RowDefinition(GridLength Height);
public record ColumnDefinition(GridLength Width);

public class Grid : Layout
{
    public static readonly BindableProperty RowProperty = BindableProperty.Create("Row", typeof(int), typeof(Grid));
    public static readonly BindableProperty ColumnProperty = BindableProperty.Create("Column", typeof(int), typeof(Grid));

    public IList<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
    public IList<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();
    public double RowSpacing { get; set; }
    public double ColumnSpacing { get; set; }

    public static void SetRow(BindableObject view, int row) => view.SetValue(RowProperty, row);
    public static void SetColumn(BindableObject view, int column) => view.SetValue(ColumnProperty, column);
}

public class ContentView : View
{
    View content;

    public View Content
    {
        get => content;
        set => content = Adopt(value);
    }

    public Thickness Padding { get; set; }
}

public class Frame : ContentView
{
    public float CornerRadius { get; set; }
    public Color BorderColor { get; set; }
}

public class ScrollView : ContentView { }

public class Label : View
{
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Label));
    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Label));
    public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Label));
    public static readonly BindableProperty TextTypeProperty = BindableProperty.Create("TextType", typeof(TextType), typeof(Label));

    public string Text
    {
        get => GetValue(TextProperty)?.ToString();
        set => SetValue(TextProperty, value);
    }

    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set => SetValue(TextColorProperty, value);
    }

    public double FontSize
    {
        get => (double)GetValue(FontSizeProperty);
        set => SetValue(FontSizeProperty, value);
    }

    public string FontFamily { get; set; }
    public FontAttributes FontAttributes { get; set; }
    public TextAlignment HorizontalTextAlignment { get; set; }
    public TextAlignment VerticalTextAlignment { get; set; }
}

public class Button : View
{
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(Button));

    /// <summary>
    /// Command is read-only in this stub, unlike MAUI's Button, where it also has a setter, so here
    /// a command can only be attached through SetValue with CommandProperty.
    /// </summary>
    public ICommand Command => (ICommand)GetValue(CommandProperty);
    public string Text { get; set; }
    public Color TextColor { get; set; }
    public string FontFamily { get; set; }
    public double FontSize { get; set; }
}

public class SearchBar : View { }

public class ActivityIndicator : View
{
    public bool IsRunning { get; set; }
    public Color Color { get; set; }
}

public class ImageSource
{
    public object Origin { get; init; }

    /// <summary>
    /// These factories return a plain ImageSource that holds the argument in Origin, whereas MAUI
    /// returns a FileImageSource, UriImageSource or StreamImageSource, so type checks against those
    /// classes never match here.
    /// </summary>
    public static ImageSource FromFile(string file) => new() { Origin = file };
    public static ImageSource FromUri(Uri uri) => new() { Origin = uri };
    public static ImageSource FromStream(Func<Stream> stream) => new() { Origin = stream };
}

public class FontImageSource : ImageSource
{
    public string FontFamily { get; set; }
    public Color Color { get; set; }
    public string Glyph { get; set; }
}

public class Image : View
{
    public ImageSource Source { get; set; }
    public Aspect Aspect { get; set; }
}

public class GestureRecognizer : Element { }

public class TappedEventArgs(object parameter) : EventArgs
{
    public object Parameter { get; } = parameter;
}

public class TapGestureRecognizer : GestureRecognizer
{
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TapGestureRecognizer));
    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TapGestureRecognizer));

    /// <summary>
    /// Command and CommandParameter are read-only here, unlike MAUI's TapGestureRecognizer, which
    /// has setters for both; values go in through SetValue with their properties.
    /// </summary>
    public ICommand Command => (ICommand)GetValue(CommandProperty);
    public object CommandParameter => GetValue(CommandParameterProperty);
}

public class DataTemplate
{
    readonly Func<object> loadTemplate;
    readonly Dictionary<BindableProperty, object> values = new();

    public DataTemplate(Func<object> loadTemplate) => this.loadTemplate = loadTemplate;
    public DataTemplate(Type type) : this(() => Activator.CreateInstance(type)) { }

    public void SetValue(BindableProperty property, object value) => values[property] = value;

    public object CreateContent()
    {
        var content = loadTemplate();
        foreach (var (property, value) in values)
            (content as BindableObject)?.SetValue(property, value);
        return content;
    }
}

public class ItemsLayout
{
    public SnapPointsAlignment SnapPointsAlignment { get; set; }
}

public class GridItemsLayout(ItemsLayoutOrientation orientation) : ItemsLayout
{
    public ItemsLayoutOrientation Orientation { get; } = orientation;
    public int Span { get; set; } = 1;
    public double HorizontalItemSpacing { get; set; }
    public double VerticalItemSpacing { get; set; }
}

public class ItemsView : View
{
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsView));

    /// <summary>
    /// ItemsSource has no setter in this stub, unlike MAUI's ItemsView, so items are supplied with
    /// SetValue and ItemsSourceProperty.
    /// </summary>
    public IEnumerable ItemsSource => (IEnumerable)GetValue(ItemsSourceProperty);
    public DataTemplate ItemTemplate { get; set; }
    public object EmptyView { get; set; }
}

public class CollectionView : ItemsView
{
    public ItemSizingStrategy ItemSizingStrategy { get; set; }
    public ItemsLayout ItemsLayout { get; set; }
}

public class Setter
{
    public BindableProperty Property { get; set; }
    public object Value { get; set; }
}

public class Style(Type targetType)
{
    public Type TargetType { get; } = targetType;
    public IList<Setter> Setters { get; } = new List<Setter>();
}

public abstract class Brush { }

public class SolidColorBrush(Color color) : Brush
{
    public Color Color { get; } = color;
}

public class GradientStop
{
    public float Offset { get; set; }
    public Color Color { get; set; }
}

public class LinearGradientBrush : Brush
{
    public Point EndPoint { get; set; }
    public IList<GradientStop> GradientStops { get; } = new List<GradientStop>();
}

/// <summary>
/// This is a static holder for the attached property only, whereas MAUI's NavigationPage is a page
/// class that can be created and pushed onto.
/// </summary>
public static class NavigationPage
{
    public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.Create("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);

    public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);
}
