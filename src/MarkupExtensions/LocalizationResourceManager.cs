/*
 * Supplies localized strings to XAML. LocalizationResourceManager is a single shared instance
 * whose indexer reads AppResources for the current culture. TranslateExtension binds a control to
 * that indexer by key, so calling SetCulture refreshes every such binding. The non-generic
 * ProvideValue instead returns a one-time string for the culture in the stored app language.
 */
using WeltaTra.Resources.Strings;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace WeltaTra.MarkupExtensions
{
    public class LocalizationResourceManager : INotifyPropertyChanged
    {
        LocalizationResourceManager()
        {
            AppResources.Culture = CultureInfo.CurrentCulture;
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        public static LocalizationResourceManager Instance { get; } = new LocalizationResourceManager();

        public object? this[string resourceKey]
        {
            // GetObject returns null for a missing key, so an empty string is shown instead.
            get => AppResources.ResourceManager.GetObject(resourceKey, AppResources.Culture) ?? string.Empty;
        }

        public void SetCulture(CultureInfo culture)
        {
            AppResources.Culture = culture;
            // A null property name tells listeners that all properties changed, which makes every
            // indexer binding such as [Title] read its value again.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }
    }

    [ContentProperty(nameof(Name))]
    public class TranslateExtension : IMarkupExtension<BindingBase>
    {
        const string ResourceId = "WeltaTra.Resources.Strings.AppResources";

        public string? Name { get; set; }

        public BindingBase? ProvideValue(IServiceProvider serviceProvider)
        {
            var binding = new Binding
            {
                Mode = BindingMode.OneWay,
                Path = $"[{Name}]",
                Source = LocalizationResourceManager.Instance
            };

            return binding;
        }

        static readonly Lazy<ResourceManager> resmgr = new(() => new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));

        object? IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            if (Name == null)
                return string.Empty;

            // When no language is stored, English is used; the string returned here is not a
            // binding, so a later SetCulture does not update it.
            var culture = new CultureInfo(Cashing.ApplicationProperties.Language ?? "en");

            var translation = resmgr.Value.GetString(Name, culture);

            return translation ?? string.Empty;
        }

    }
}
