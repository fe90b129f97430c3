#pragma warning disable
namespace WeltaTra.Views;
using CommunityToolkit.Maui.Views;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
public partial class BookBabsPage : global::Microsoft.Maui.Controls.ContentPage
{	
	public BookBabsPage()
	{
		this.InitializeComponent();
		this.BindingContext = global::Microsoft.Maui.Controls.Application.Current?.Handler?.MauiContext?.Services?.GetService<global::WeltaTra.ViewModels.BookBabsPageViewModel>();
	}
}
