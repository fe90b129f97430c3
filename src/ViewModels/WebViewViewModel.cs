/*
 * Builds Link, the web page address, from an "id" navigation value by appending it to a fixed show
 * page on the content site.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.Input;

namespace WeltaTra.ViewModels
{
    public partial class WebViewViewModel : BaseViewModel, IQueryAttributable
    {
        public WebViewViewModel()
        {

        }

        private string _link;
        public string Link
        {
            get => _link;
            set
            {
                // Ordinal comparison, so only an actual change of text raises a notification.
                if (string.Equals(_link, value, StringComparison.Ordinal))
                    return;

                _link = value;
                OnPropertyChanged();
            }
        }

        public void ApplyQueryAttributes(IDictionary<string, object> query)
        {
            if (query != null && query.ContainsKey("id"))
            {
                // A null id value gives an address ending in "id=".
                Link = "https://content-site.example/" + "show.php?show=show_tragem&id="+ query["id"]?.ToString();
            }
        }
    }
}
