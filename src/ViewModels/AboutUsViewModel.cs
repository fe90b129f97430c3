/*
 * Provides a Loading command with an empty body, so running it completes at once.
 */
using CommunityToolkit.Mvvm.Input;
using System.Threading.Tasks;

namespace WeltaTra.ViewModels;

public partial class AboutUsViewModel : BaseViewModel
{
    [RelayCommand]
    public async Task Loading()
    {

    }
}
