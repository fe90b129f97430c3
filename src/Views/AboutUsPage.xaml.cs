using WeltaTra.ViewModels;

namespace WeltaTra.Views;

public partial class AboutUsPage : ContentPage
{
	/// <summary>  
	/// Initializes a new instance of the <see cref="AboutUsPage"/> class.  
	/// </summary>  
	public AboutUsPage()
	{
		InitializeComponent();
		// Any null link in this chain leaves BindingContext null, so navigation then skips
		// loading.
		BindingContext = Application.Current?.Handler?.MauiContext?.Services?.GetService<AboutUsViewModel>();
	}

	/// <summary>
	/// Handles what happens when you navigate to this screen.
	/// Runs the view model's loading command.
	/// </summary>
	/// <param name="args">The navigation event data.</param>
	protected override async void OnNavigatedTo(NavigatedToEventArgs args)
	{
		// Errors are shown as an alert rather than escaping this async void handler.
		try
		{
			if (BindingContext is not null)
			{
				(BindingContext as AboutUsViewModel)?.LoadingCommand.Execute(null);
			}
		}
		catch(Exception ex)
		{
			await (BindingContext as AboutUsViewModel)?.ShowAlert(ex?.Message);
		}
	}

    /// <summary>
	/// Handles cleanup when leaving this screen.
	/// Releases the media player.
	/// </summary>
	public void rootPage_Unloaded(object sender, EventArgs e)
	{
		mediaElement.Handler?.DisconnectHandler();
		mediaElement.Stop();
	}
}
