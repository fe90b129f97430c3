using System.Globalization;
using Microsoft.Maui.Controls;
using WeltaTra.Dtos;
using WeltaTra.NetworkLayer.URIs;
using WeltaTra.ViewModels;
using WeltaTra.Views;
using Xunit;
using static WeltaTra.Tests.AppHost;

namespace WeltaTra.Tests;

/// <summary>
/// Joins the "app" collection, so the PortalApi fixture starts the API server once and points the
/// app at it before these tests run; they then run one at a time.
/// </summary>
[Collection("app")]
public class BrowseTests
{
    [Fact]
    public async Task HomePageShowsTheHijriDateTheStatisticsAndTheMainCategories()
    {
        MainViewModel.ResetFirstLoad();
        var home = Start();
        await home.LoadingCommand.ExecutionTask;
        var page = Shell.Current.CurrentPage;
        var texts = Tree(page).OfType<Label>().Select(label => label.Text).ToList();

        // The expected year is the Umm al-Qura year with each ASCII digit moved onto Arabic-Indic
        // digits: '4' minus '0' gives 4, and '٠' plus 4 gives '٤'.
        var year = string.Concat(new UmAlQuraCalendar().GetYear(DateTime.Now).ToString().Select(digit => (char)('٠' + (digit - '0'))));
        // Some label must hold the year followed by " هـ" and no ASCII digit at all, so the whole
        // date text must use Arabic-Indic digits.
        Assert.Contains(texts, text => text.Contains(year + " هـ") && !text.Any(char.IsAsciiDigit));
        // Each count must be a whole label's text, since Contains on a list compares whole
        // strings; a label with words around the number would not match.
        foreach (var table in new[] { "narrators", "books", "hadiths", "commentaryBooks" })
            Assert.Contains(Table(table).Count.ToString(), texts);

        // Main categories are those whose sub_menu is missing, null or 0, ordered by master_menu;
        // a missing key casts to a null int?.
        var mainCategories = Table("categories").Where(category => (int?)category["sub_menu"] is null or 0)
            .OrderBy(category => (int?)category["master_menu"]).Select(category => (string)category["name"]);
        // Single also requires the home page to hold exactly one CollectionView, whose items must
        // give these names in this order.
        var shown = Tree(page).OfType<CollectionView>().Single();
        Assert.Equal(mainCategories, shown.ItemsSource.Cast<IndexBookDto>().Select(category => category.name));
    }

    [Fact]
    public async Task TappingACategoryOpensItsSubCategoriesOrItsBooks()
    {
        var home = Start();
        await home.LoadingCommand.ExecutionTask;
        var categories = Tree(Shell.Current.CurrentPage).OfType<CollectionView>().Single();
        // Taps a category as the page would: builds a cell from the list's item template, binds it
        // to the named category, checks that its one label shows that name, then runs its one tap
        // command with the cell's parameter.
        void Tap(string name)
        {
            var cell = (View)categories.ItemTemplate.CreateContent();
            cell.BindingContext = home.MainCategories.Single(category => category.name == name);
            Assert.Equal(name, Tree(cell).OfType<Label>().Single().Text);
            var tap = Tree(cell).OfType<TapGestureRecognizer>().Single();
            tap.Command.Execute(tap.CommandParameter);
        }

        // Run with no category, the command must not navigate: the Shell stays on MainPage.
        home.GoToSubCatsPageCommand.Execute(null);
        Assert.IsType<MainPage>(Shell.Current.CurrentPage);

        // This category has sub-categories, so the tap must open the sub-category page with
        // exactly these two, in order.
        Tap("كتب المتون");
        var subCategories = await Shown<SubCatPageViewModel>();
        Assert.Equal(new[] { "السنن", "الصحيحان" }, subCategories.SubCategories.Select(category => category.name));

        // The second sub-category has no sub-categories of its own, so it opens the books page,
        // titled with its name.
        await subCategories.GoToBooksPageCommand.ExecuteAsync(subCategories.SubCategories[1]);
        var books = await Shown<BooksViewModel>();
        Assert.Equal("الصحيحان", books.Title);
        Assert.Equal(new[] { "صحيح البخاري", "صحيح مسلم" }, books.Books.Select(book => book.name));

        // Two backs leave the books and sub-category pages; the category list from home is then
        // tapped again.
        await books.BaseBackCommand.ExecuteAsync(null);
        await books.BaseBackCommand.ExecuteAsync(null);
        // This category has no sub-categories, so the tap goes straight to its books.
        Tap("الأربعينات");
        var forty = await Shown<BooksViewModel>();
        Assert.Equal(new[] { "الأربعون النووية" }, forty.Books.Select(book => book.name));
    }

    [Fact]
    public async Task CommentariesLeadFromTheirBooksDownToTheCommentaryTexts()
    {
        var home = Start();
        await home.GoToSubCatsSharhPageCommand.ExecuteAsync(null);
        var categories = await Shown<SubCatPageViewModel>();
        // The commentary path lists exactly eight categories; category 33 is then taken.
        Assert.Equal(8, categories.SubCategories.Count);

        await categories.GoToBooksPageCommand.ExecuteAsync(categories.SubCategories.Single(category => category.id == 33));
        var books = await Shown<BooksViewModel>();
        // Books are expected in the data file's order, filtered on cat_id 33 of the commentary
        // books table.
        Assert.Equal(Table("commentaryBooks").Where(book => (int)book["cat_id"] == 33).Select(book => (string)book["name"]), books.Books.Select(book => book.name));

        await books.GoToBookChaptersPageCommand.ExecuteAsync(books.Books[0]);
        var chapters = await Shown<BookChaptersPageViewModel>();
        await chapters.LoadingCommand.ExecutionTask;
        Assert.Equal(new[] { "كتاب بدء الوحي", "كتاب الإيمان" }, chapters.Chapters.Select(chapter => chapter.name));

        await chapters.GoToBookBabsPageCommand.ExecuteAsync(chapters.Chapters[0]);
        var sections = await Shown<BookBabsPageViewModel>();
        // No command is awaited for the sections here, so the test polls until exactly three are
        // listed.
        await Until(() => sections.Babs.Count == 3);

        await sections.GoToBookAhadithPageCommand.ExecuteAsync(sections.Babs[0]);
        var texts = await Shown<BookAhadithPageViewModel>();
        // Books[0] and Babs[0] are expected to be commentary book 101 and section 1 of category
        // 33, whose texts come back in table order.
        var expected = Table("commentaries").Where(sharh => (int)sharh["book_id"] == 101 && (int)sharh["bab_id"] == 1 && (int)sharh["cat_id"] == 33)
            .Select(sharh => (string)sharh["sharh"]);
        // Waiting for the first text only; the exact comparison then requires every text to be
        // there already.
        await Until(() => texts.SharhList.Count > 0);
        Assert.Equal(expected, texts.SharhList.Select(sharh => sharh.sharh));
    }

    /// <summary>
    /// Opens category 2's books, then book 33's chapters, and waits for their first load to finish.
    /// </summary>
    static async Task<BookChaptersPageViewModel> OpenBukhari()
    {
        var books = await OpenBooks(Start(), 2);
        await books.GoToBookChaptersPageCommand.ExecuteAsync(books.Books.Single(book => book.id == 33));
        var chapters = await Shown<BookChaptersPageViewModel>();
        await chapters.LoadingCommand.ExecutionTask;
        return chapters;
    }

    /// <summary>
    /// Names of a data.json table's rows that pass the filter, in table order, the order the pages
    /// are compared against.
    /// </summary>
    static IEnumerable<string> Names(string table, Func<System.Text.Json.Nodes.JsonNode, bool> where)
        => Table(table).Where(where).Select(row => (string)row["name"]);

    [Fact]
    public async Task BookChaptersComeInOrderAndTheNextPageIsAppended()
    {
        var chapters = await OpenBukhari();
        var all = Names("chapters", chapter => (int)chapter["cat_id"] == 33).ToList();
        // The first load shows only the first ten chapters, the server's page length.
        Assert.Equal(all.Take(10), chapters.Chapters.Select(chapter => chapter.name));

        // The next page is appended, not swapped in; the full list holds only while category 33
        // has at most 20 chapters, since one page adds at most ten.
        await chapters.GetNextPageCommand.ExecuteAsync(null);
        await Until(() => chapters.Chapters.Count == all.Count);
        Assert.Equal(all, chapters.Chapters.Select(chapter => chapter.name));
    }

    [Fact]
    public async Task AboutABookShowsTheBookOrItsWriter()
    {
        var chapters = await OpenBukhari();
        await chapters.GoToAboutBookCommand.ExecuteAsync(null);
        var about = await Shown<AboutBookViewModel>();
        // The about page must show this book's own about_book and writer_death fields.
        var bukhari = Table("books").Single(book => (int)book["id"] == 33);
        Assert.Equal((string)bukhari["about_book"], about.Book.about_book);
        Assert.Equal((string)bukhari["writer_death"], about.Book.writer_death);
        // The book view is shown first; the two commands switch between book and writer, each
        // showing its own view and hiding the other.
        Assert.True(about.AboutBookVisiblity);

        await about.AboutWriterCommand.ExecuteAsync(null);
        Assert.True(about.AboutWriterVisiblity);
        Assert.False(about.AboutBookVisiblity);
        await about.AboutBookCommand.ExecuteAsync(null);
        Assert.True(about.AboutBookVisiblity);
        Assert.False(about.AboutWriterVisiblity);
    }

    /// <summary>
    /// Section names of chapter n of category 33, in table order.
    /// </summary>
    static IEnumerable<string> Sections(int chapter) => Names("sections", section => (int)section["cat_id"] == 33 && (int)section["chapter_id"] == chapter);

    [Fact]
    public async Task ChapterSectionsWithTheNextAndPreviousChapter()
    {
        var chapters = await OpenBukhari();
        await chapters.GoToBookBabsPageCommand.ExecuteAsync(chapters.Chapters[0]);
        var sections = await Shown<BookBabsPageViewModel>();
        await Until(() => sections.Babs.Select(bab => bab.name).SequenceEqual(Sections(1)));
        // Chapter 1 comes first, so there is a next chapter but no previous one.
        Assert.True(sections.HasNext);
        Assert.False(sections.HasPrevious);

        await sections.NextBookCommand.ExecuteAsync(null);
        await Until(() => sections.Babs.Select(bab => bab.name).SequenceEqual(Sections(2)));
        Assert.True(sections.HasPrevious);

        await sections.PreviousBookCommand.ExecuteAsync(null);
        await Until(() => sections.Babs.Select(bab => bab.name).SequenceEqual(Sections(1)));

        // After a chapter's second page, the chapter beside it starts again at its first page.
        await sections.NextBookCommand.ExecuteAsync(null);
        await Until(() => sections.Babs.Select(bab => bab.name).SequenceEqual(Sections(2)));
        await sections.NextBookCommand.ExecuteAsync(null);
        // Only the first ten of chapter 3's sections are expected, one page of the server's
        // length.
        await Until(() => sections.Babs.Select(bab => bab.name).SequenceEqual(Sections(3).Take(10)));
        // A next page that fails is told, and is asked for again on the next try.
        var alerts = await AlertsWithout(nameof(EndpointsUri.GetBookBabsURI), () => sections.GetNextPageCommand.ExecuteAsync(null));
        // AlertsWithout points GetBookBabsURI at a closed loopback port and captures the console,
        // where the app's alerts carry an "[alert]" tag.
        Assert.Contains("[alert]", alerts);
        // The busy flag must be down after the failure; the retry that follows runs with the
        // address restored.
        Assert.False(sections.IsBusy);
        await sections.GetNextPageCommand.ExecuteAsync(null);
        // With the missing page appended, all of chapter 3's sections show, in order.
        Assert.Equal(Sections(3), sections.Babs.Select(bab => bab.name));
        await sections.PreviousBookCommand.ExecuteAsync(null);
        await Until(() => sections.Babs.Select(bab => bab.name).SequenceEqual(Sections(2)));
    }

    /// <summary>The hadiths of the first section of Sahih al-Bukhari.</summary>
    static async Task<BookAhadithPageViewModel> OpenFirstSection()
    {
        var chapters = await OpenBukhari();
        await chapters.GoToBookBabsPageCommand.ExecuteAsync(chapters.Chapters[0]);
        var sections = await Shown<BookBabsPageViewModel>();
        await Until(() => sections.Babs.Count > 0);
        await sections.GoToBookAhadithPageCommand.ExecuteAsync(sections.Babs[0]);
        var hadiths = await Shown<BookAhadithPageViewModel>();
        await Until(() => hadiths.Ahadith.Count > 0);
        return hadiths;
    }

    /// <summary>
    /// chapter_id is not in the filter, so section numbers are matched across the whole of category
    /// 33.
    /// </summary>
    static IEnumerable<string> Matns(int bab)
        => Table("hadiths").Where(hadith => (int)hadith["cat_id"] == 33 && (int)hadith["bab_id"] == bab).Select(hadith => (string)hadith["matn"]);

    [Fact]
    public async Task SectionHadithsWithAndWithoutTashkeelTheNextAndPreviousSectionAndBackHome()
    {
        var hadiths = await OpenFirstSection();
        Assert.Equal(Matns(1), hadiths.Ahadith.Select(hadith => hadith._hadithNewOrg.matn));
        // search_txt must be the text with tashkeel dropped, U+064B to U+065F and U+0670; a letter
        // followed by a fatha, U+064E, keeps only the letter.
        Assert.Equal(Matns(1).Select(Plain), hadiths.Ahadith.Select(hadith => hadith._hadithNewOrg.search_txt));

        // The two flags are exclusive, and each command sets its own.
        await hadiths.HideTashkeelCommand.ExecuteAsync(null);
        Assert.True(hadiths.WithoutTashkeel);
        Assert.False(hadiths.WithTashkeel);
        await hadiths.ShowTashkeelCommand.ExecuteAsync(null);
        Assert.True(hadiths.WithTashkeel);

        // Moving to section 2 must replace the list with its hadiths and allow going back.
        await hadiths.NextBabCommand.ExecuteAsync(null);
        await Until(() => hadiths.Ahadith.Select(hadith => hadith._hadithNewOrg.matn).SequenceEqual(Matns(2)));
        Assert.True(hadiths.HasPrevious);
        await hadiths.PreviousBabCommand.ExecuteAsync(null);
        await Until(() => hadiths.Ahadith.Select(hadith => hadith._hadithNewOrg.matn).SequenceEqual(Matns(1)));

        // A failing next section must raise an alert and leave the page not busy.
        var alerts = await AlertsWithout(nameof(EndpointsUri.GetBookBabsAhadithURI), () => hadiths.NextBabCommand.ExecuteAsync(null));
        Assert.Contains("[alert]", alerts);
        Assert.False(hadiths.IsBusy);

        // Back to home must land on MainPage itself, not on an earlier page of the stack.
        await hadiths.BackToHomeCommand.ExecuteAsync(null);
        Assert.IsType<MainPage>(Shell.Current.CurrentPage);
    }

    [Fact]
    public async Task TranslationsOfAHadithWithNoneWhereALanguageIsMissing()
    {
        var hadiths = await OpenFirstSection();
        await hadiths.GoToTranslationsCommand.ExecuteAsync(hadiths.Ahadith[0]);
        var translations = await Shown<HadithTranslationsViewModel>();
        // Waits until Indo is set; the other three languages are then expected filled too.
        await Until(() => translations.Indo != null);

        // Single also requires exactly one translation row per language for selid 1001.
        string Text(string language) => (string)Table("translations").Single(t => (int)t["selid"] == 1001 && (string)t["language"] == language)["text"];
        Assert.Equal(Text("english"), translations.English);
        Assert.Equal(Text("french"), translations.French);
        Assert.Equal(Text("aurd"), translations.Aurd);
        // No Indo row exists for this hadith, so the page must show the placeholder text in its
        // place.
        Assert.Equal("لا يوجد ترجمه", translations.Indo);
    }

    [Fact]
    public async Task TakhreejOfAHadithAndTheSelectedOne()
    {
        var hadiths = await OpenFirstSection();
        await hadiths.GoToTakhreegPageCommand.ExecuteAsync(hadiths.Ahadith[0]);
        var takhreej = await Shown<TakhregViewModel>();
        await Until(() => takhreej.TakhreegList != null);

        // Entries keep the server's order: names, hids and section names pair up by position.
        Assert.Equal(new[] { "صحيح مسلم", "سنن أبي داود" }, takhreej.TakhreegList.Select(t => t.catTakhreejName));
        Assert.Equal(new[] { 12, 13 }, takhreej.TakhreegList.Select(t => t.hid));
        Assert.Equal(new[] { "باب بيان الإيمان والإسلام", "باب فيما عني به الطلاق والنيات" }, takhreej.TakhreegList.Select(t => t.babName));
        // The first entry must carry the full related hadith, whose text is the twelfth row of the
        // table.
        Assert.Equal((string)Table("hadiths")[11]["matn"], takhreej.TakhreegList[0].hadith.matn);

        await takhreej.SelectTakhreegCommand.ExecuteAsync(takhreej.TakhreegList[1]);
        // Selecting stores the very object from the list, checked by reference.
        Assert.Same(takhreej.TakhreegList[1], takhreej.SelectedTakhreeg);
    }

    [Fact]
    public async Task OtherCommentariesOfAHadithAndTheChosenOnesDetails()
    {
        var hadiths = await OpenFirstSection();
        await hadiths.GoToOtherShorohCommand.ExecuteAsync(hadiths.Ahadith[0]);
        var others = await Shown<AnotherShorohViewModel>();
        // The page shown must be AnotherShorohPage, not just any page bound to this view model.
        Assert.IsType<AnotherShorohPage>(Shell.Current.CurrentPage);
        await Until(() => others.AnotherShorohList != null);
        // Only commentaries for this hadith are listed, in table order, each named by its book.
        Assert.Equal(new[] { "فتح الباري شرح صحيح البخاري", "عمدة القاري شرح صحيح البخاري" }, others.AnotherShorohList.Select(sharh => sharh.name_book));

        await others.SelectSharhCommand.ExecuteAsync(others.AnotherShorohList[1]);
        var details = await Shown<SharhDetailsViewModel>();
        Assert.Equal("عمدة القاري شرح صحيح البخاري", details.SelectedSharh.name_book);
        // The details page must show the text of commentary 4, the second one listed.
        Assert.Equal((string)Table("commentaries").Single(sharh => (int)sharh["id"] == 4)["sharh"], details.SelectedSharh.sharh);
    }
}
