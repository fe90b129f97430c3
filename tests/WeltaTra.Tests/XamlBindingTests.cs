/*
 * Loads every embedded .xaml page of the app assembly and creates the page to find its view model
 * type. For each command or `IsVisible` binding that targets the page's own context, it asserts
 * that the named property exists on that view model.
 */
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.Maui.Controls;
using Xunit;

namespace WeltaTra.Tests;

[Collection("app")]
public class XamlBindingTests
{
    /// <summary>What a tap runs, and what shows or hides a part, must be found on the page's view model.</summary>
    [Fact]
    public void EveryCommandAndVisibilityAPageBindsIsOnItsViewModel()
    {
        AppHost.Start();
        var app = typeof(MauiProgram).Assembly;
        // This is the XAML namespace, needed to read the `x:Class` attribute.
        XNamespace x = "http://schemas.microsoft.com/winfx/2009/xaml";
        foreach (var resource in app.GetManifestResourceNames().Where(name => name.EndsWith(".xaml")))
        {
            var xaml = XDocument.Load(app.GetManifestResourceStream(resource));
            var type = app.GetType((string)xaml.Root.Attribute(x + "Class"));
            // Only content pages are checked. The app, resource dictionaries and other views are
            // skipped.
            if (!typeof(ContentPage).IsAssignableFrom(type))
                continue;
            // The page is constructed so that its constructor sets the `BindingContext`, whose
            // runtime type is checked.
            var viewModel = ((Page)Activator.CreateInstance(type)).BindingContext.GetType();
            foreach (var attribute in xaml.Descendants().Attributes().Where(a => a.Name.LocalName.EndsWith("Command") || a.Name.LocalName == "IsVisible"))
            {
                // For "{Binding Source={x:Reference rootPage},
                // Path=BindingContext.SearchCommand}", groups 1 and 2 match and group 3 is
                // "SearchCommand". A literal value such as "True" does not match and is skipped.
                var path = Regex.Match(attribute.Value, @"^\{Binding (Source=\{x:Reference rootPage\}, Path=)?(BindingContext\.)?(\w+)");
                // Inside a `DataTemplate`, a plain binding targets the item and not the view
                // model, so it is checked only when it goes through `rootPage` or
                // `BindingContext.`.
                var onPage = path.Groups[1].Success || path.Groups[2].Success || !attribute.Parent.Ancestors().Any(e => e.Name.LocalName == "DataTemplate");
                if (path.Success && onPage)
                    Assert.True(viewModel.GetProperty(path.Groups[3].Value) != null, $"{resource}: {attribute}");
            }
        }
    }
}
