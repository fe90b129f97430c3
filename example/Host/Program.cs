// Does the Android host's part on the MAUI stand-in: starts MainApplication and MainActivity as Android would,
// which opens the Shell's first page, waits for the home page to load, and prints what it shows.
using Android.Runtime;
using Microsoft.Maui.Controls;
using WeltaTra;
using WeltaTra.ViewModels;

new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
new MainActivity().PerformCreate(null);

var home = (MainViewModel)Shell.Current.CurrentPage.BindingContext;
await home.LoadingCommand.ExecutionTask!;

Console.WriteLine(home.HijriDate);
Console.WriteLine($"عدد الرواة: {home.Statistics?.all_tragem}");
Console.WriteLine($"عدد الكتب: {home.Statistics?.all_cat}");
Console.WriteLine($"عدد الأحاديث: {home.Statistics?.all_hadith}");
Console.WriteLine($"كتب الشروح: {home.Statistics?.all_book_shroah}");
Console.WriteLine("تصفح الأقسام الرئيسية:");
foreach (var category in home.MainCategories ?? new())
    Console.WriteLine($"  {category.name}");
