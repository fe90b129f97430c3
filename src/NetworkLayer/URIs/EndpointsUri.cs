/*
 * Builds every endpoint URL by appending a path to BaseURL. BaseURL comes from the
 * WELTATRA_API_URL environment variable when set, or a fixed staging host otherwise. Static
 * initializers run once, in textual order, when the class is first touched, so each endpoint
 * captures BaseURL's value at that moment; assigning BaseURL later does not change them.
 */
namespace WeltaTra.NetworkLayer.URIs
{
    public abstract class EndpointsUri
    {
        /// <summary>
        /// Paths are appended with no separator, so a value from the environment must end with "/"
        /// (for example ".../api/" + "book/search").
        /// </summary>
        public static string BaseURL = Environment.GetEnvironmentVariable("WELTATRA_API_URL") ?? "https://stg.api-host.example:10001/api/";
        /// <summary>
        /// Not derived from BaseURL, so the environment variable does not move it.
        /// </summary>
        public static string BaseAttachmentPreviewURL = "https://content-site.example/upload/";

        public static string GetIndexBooksURI = EndpointsUri.BaseURL + "IndexBook/Search";
        public static string GetCatBooksURI = EndpointsUri.BaseURL + "Cat/Search";
        public static string GetBookBabsURI = EndpointsUri.BaseURL + "bab/searchpaging";
        public static string GetSharhAhadithURI = EndpointsUri.BaseURL + "sharh/searchpaging";
        public static string GetHadithTranslationsURI = EndpointsUri.BaseURL + "hadithlocalize/search";
        public static string GetBookBabsAhadithURI = EndpointsUri.BaseURL + "hadithneworg/search";
        public static string SearchAhadithTxtURI = EndpointsUri.BaseURL + "hadithneworg/searchtext";
        public static string GetStatisticsURI = EndpointsUri.BaseURL + "statistic/getfirst";
        public static string GetSharhBooksURI = EndpointsUri.BaseURL + "book/search";
        public static string GetSharhChaptersURI = EndpointsUri.BaseURL + "chapter/searchallfromshrah";
        public static string GetBookChaptersURI = EndpointsUri.BaseURL + "chapter/searchpaging";
        public static string GetTaragemURI = EndpointsUri.BaseURL + "taragem/startwith";
        public static string GetTakhreegURI = EndpointsUri.BaseURL + "Takhreej/search";
        public static string GetOtherShoroh = EndpointsUri.BaseURL + "sharh/HadithOtherShoroh";
    }
}
