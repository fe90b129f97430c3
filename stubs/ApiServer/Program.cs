// Stand-in for the hadith portal's REST API (the real server is not reachable here): every endpoint the app calls,
// answered from its own data file (data.json) by real filtering, text search, counting and paging.
using System.Text.Json.Nodes;

const int PageLength = 10;
var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));

var builder = WebApplication.CreateBuilder(args);
builder.Services.ConfigureHttpJsonOptions(options => options.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();
var api = app.MapGroup("/api");

api.MapPost("IndexBook/Search", () => List(Table("categories")));
api.MapPost("Cat/Search", (JsonObject body) =>
    List(Table("books").Where(book => Int(body["catid"]) is not { } catid || Int(book["category"]) == catid)));
api.MapPost("book/search", (JsonObject body) =>
    List(Table("commentaryBooks").Where(book => Int(book["cat_id"]) == Int(body["catid"]))));

api.MapPost("chapter/searchpaging", (JsonObject body) =>
    Paged(Table("chapters").Where(chapter => Int(chapter["cat_id"]) == Int(body["searchCriteria"]?["catid"]))
        .OrderBy(chapter => Int(chapter["chapter_id"])), body));
api.MapPost("chapter/searchallfromshrah", (JsonObject body) =>
    List(Table("chapters").Where(chapter => Int(chapter["cat_id"]) == Int(body["catid"])
        && Table("commentaries").Any(sharh => Int(sharh["book_id"]) == Int(body["bookId"])
            && Int(sharh["cat_id"]) == Int(chapter["cat_id"]) && Int(sharh["chapter_id"]) == Int(chapter["chapter_id"])))));
api.MapPost("bab/searchpaging", (JsonObject body) =>
    Paged(Table("sections").Where(section => Int(section["cat_id"]) == Int(body["searchCriteria"]?["catid"])
            && Int(section["chapter_id"]) == Int(body["searchCriteria"]?["chapterid"]))
        .OrderBy(section => Int(section["bab_id"])), body));

// A section's hadiths, or with Hadith_Text a search in one book; the app asks for no page, so every matching row comes back.
api.MapPost("hadithneworg/search", (JsonObject body) => body["Hadith_Text"] is { } text
    ? List(Table("hadiths").Where(hadith => Int(hadith["cat_id"]) == Int(body["CategoryID"]) && Matches(hadith, text)).Select(Full))
    : List(Table("hadiths").Where(hadith => Int(hadith["cat_id"]) == Int(body["SelectedCatId"])
        && Int(hadith["chapter_id"]) == Int(body["SelectedChapterId"]) && Int(hadith["bab_id"]) == Int(body["SelBabId"])).Select(Full)));
api.MapPost("hadithneworg/searchtext", (JsonObject body) =>
    Paged(Table("hadiths").Where(hadith => Matches(hadith, body["searchCriteria"]?["Hadith_Text"])).Select(Full), body));

api.MapPost("sharh/searchpaging", (JsonObject body) =>
    Paged(Table("commentaries").Where(sharh => Int(sharh["cat_id"]) == Int(body["searchCriteria"]?["catid"])
        && Int(sharh["book_id"]) == Int(body["searchCriteria"]?["bookId"]) && Int(sharh["bab_id"]) == Int(body["searchCriteria"]?["chapterid"])).Select(Sharh), body));
api.MapPost("sharh/HadithOtherShoroh", (JsonObject body) =>
    List(Table("commentaries").Where(sharh => Int(sharh["selid"]) == Int(body["selid"]) && Int(sharh["cat_id"]) == Int(body["catid"])).Select(Sharh)));

api.MapPost("hadithlocalize/search", (JsonObject body) => new JsonObject(new[] { "english", "aurd", "french", "indo" }.Select(language =>
    KeyValuePair.Create(language, (JsonNode)new JsonObject
    {
        ["text"] = language,
        ["data"] = new JsonObject
        {
            ["selid"] = Int(body["selid"]),
            ["data"] = Table("translations").FirstOrDefault(translation => Int(translation["selid"]) == Int(body["selid"])
                && (string)translation["language"] == language)?["text"]?.DeepClone()
        }
    }))));
api.MapPost("Takhreej/search", (JsonObject body) =>
    List(Table("takhreej").Where(takhreej => Int(takhreej["selid"]) == Int(body["selid"])).Select(takhreej =>
    {
        var hadith = Full(Table("hadiths").First(h => Int(h["id"]) == Int(takhreej["hid"])));
        return new JsonObject
        {
            ["hid"] = Int(takhreej["hid"]),
            ["babName"] = hadith["_bab"]?["name"]?.DeepClone(),
            ["catTakhreejName"] = hadith["_cat"]?["name"]?.DeepClone(),
            ["hadith"] = hadith["_hadithNewOrg"]?.DeepClone()
        };
    })));

api.MapPost("statistic/getfirst", () => Response(new JsonObject
{
    ["all_tragem"] = Table("narrators").Count,
    ["all_cat"] = Table("books").Count,
    ["all_hadith"] = Table("hadiths").Count,
    ["all_book_shroah"] = Table("commentaryBooks").Count
}, 1, 1, 1));
api.MapGet("taragem/startwith{letter}", (string letter) =>
    List(Table("narrators").Where(narrator => ((string)narrator["name"])?.StartsWith(letter) == true)));

// The portable hadith data file for the offline store: every hadith as the app's FullHadithDto.
app.MapGet("/data/hadiths.json", () => Results.Bytes(
    System.Text.Encoding.UTF8.GetBytes(new JsonArray(Table("hadiths").Select(Full).ToArray()).ToJsonString()), "application/json"));

app.Run();

JsonArray Table(string name) => data[name].AsArray();

static int? Int(JsonNode node) => node is JsonValue value
    ? value.TryGetValue<int>(out var number) ? number : int.TryParse((string)value, out number) ? number : null
    : null;

// Hadith text without tashkeel, as the portal searches it.
static string Plain(string text) => new((text ?? "").Where(c => c is not (>= '\u064B' and <= '\u065F') and not '\u0670').ToArray());

static bool Matches(JsonNode hadith, JsonNode text)
    => !string.IsNullOrWhiteSpace((string)text) && Plain((string)hadith?["matn"]).Contains(Plain((string)text).Trim());

JsonNode Full(JsonNode hadith)
{
    JsonNode Find(string table, Func<JsonNode, bool> match) => Table(table).FirstOrDefault(match)?.DeepClone();
    var plain = hadith.DeepClone();
    plain["search_txt"] = Plain((string)hadith["matn"]);
    return new JsonObject
    {
        ["_hadithNewOrg"] = plain,
        ["_cat"] = Find("books", book => Int(book?["id"]) == Int(hadith["cat_id"])),
        ["_chapter"] = Find("chapters", chapter => Int(chapter?["cat_id"]) == Int(hadith["cat_id"]) && Int(chapter?["chapter_id"]) == Int(hadith["chapter_id"])),
        ["_bab"] = Find("sections", section => Int(section?["cat_id"]) == Int(hadith["cat_id"]) && Int(section?["bab_id"]) == Int(hadith["bab_id"]))
    };
}

JsonNode Sharh(JsonNode sharh)
{
    var named = sharh.DeepClone();
    named["name_book"] = Table("commentaryBooks").First(book => Int(book?["book_id"]) == Int(sharh["book_id"]))["name"].DeepClone();
    return named;
}

static JsonObject Response(JsonNode gridData, int currentPage, int totalPageCount, int totalRowCount) => new()
{
    ["GridData"] = gridData,
    ["CurrentPage"] = currentPage,
    ["TotalPageCount"] = totalPageCount,
    ["TotalRowCount"] = totalRowCount,
    ["Status"] = true
};

static JsonObject List(IEnumerable<JsonNode> rows)
{
    var all = rows.Select(row => row?.DeepClone()).ToArray();
    return Response(new JsonArray(all), 1, 1, all.Length);
}

// The page number arrives as pagerInfo.PageSize; page 0 or 1 is the first page.
static JsonObject Paged(IEnumerable<JsonNode> rows, JsonObject body)
{
    var all = rows.ToList();
    var page = Math.Max(1, Int(body["pagerInfo"]?["PageSize"]) ?? 1);
    var pageRows = all.Skip((page - 1) * PageLength).Take(PageLength).Select(row => row?.DeepClone()).ToArray();
    return Response(new JsonArray(pageRows), page, Math.Max(1, (all.Count + PageLength - 1) / PageLength), all.Count);
}
