using WeltaTra.NetworkLayer.URIs;
using System.ComponentModel;

namespace WeltaTra.Dtos
{
    /// <summary>
    /// Only id defaults to 0. The other fields are nullable and stay null when absent, including
    /// numbers such as rank, ver and priority, so callers must handle null rather than zero.
    /// </summary>
    public class BookDto : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Id
        /// </summary>
        public int id { get; set; } = 0;
        /// <summary>
        /// book_id
        /// </summary>
        public int? book_id { get; set; }
        /// <summary>
        /// cat_id
        /// </summary>
        public int? cat_id { get; set; }
        /// <summary>
        /// name 
        /// </summary>
        public string? name { get; set; } = null;

        /// <summary>
        /// full_name
        /// </summary>
        public string? full_name { get; set; } = null;

        /// <summary>
        /// cat_name_takhreej
        /// </summary>
        public string? cat_name_takhreej { get; set; } = null;

        /// <summary>
        /// writer
        /// </summary>
        public string? writer { get; set; } = null;

        /// <summary>
        /// full_writer_name
        /// </summary>
        public string? full_writer_name { get; set; } = null;

        /// <summary>
        /// writer_death
        /// </summary>
        public string? writer_death { get; set; } = null;

        /// <summary>
        /// about_book
        /// </summary>
        public string? about_book { get; set; } = null;

        /// <summary>
        /// slug
        /// </summary>
        public string? slug { get; set; } = null;

        /// <summary>
        /// definition
        /// </summary>
        public string? definition { get; set; } = null;

        /// <summary>
        /// rank
        /// </summary>
        public double? rank { get; set; } = null;

        /// <summary>
        /// chapter_rows
        /// </summary>
        public string? chapter_rows { get; set; } = null;
        /// <summary>
        /// date is held as the raw string, with no parsing or format check.
        /// </summary>
        public string? date { get; set; } = null;
        public string? cover_image { get; set; } = null;

        /// <summary>
        /// A null or empty cover_image yields the fixed literal "hadithprtal" instead of a URL.
        /// Otherwise cover_image is appended to BaseAttachmentPreviewURL with no separator added.
        /// For example, "a.jpg" gives BaseAttachmentPreviewURL + "a.jpg", so cover_image must
        /// already be in the form the base expects.
        /// </summary>
        public string ImageFullPath
            => string.IsNullOrEmpty(cover_image) ? "hadithprtal" : EndpointsUri.BaseAttachmentPreviewURL + cover_image;


        /// <summary>
        /// category
        /// </summary>
        public int? category { get; set; } = null;

        /// <summary>
        /// lang
        /// </summary>
        public string? lang { get; set; } = null;

        /// <summary>
        /// ver
        /// </summary>
        public int? ver { get; set; } = null;

        /// <summary>
        /// start_id
        /// </summary>
        public int? start_id { get; set; } = null;

        /// <summary>
        /// end_id
        /// </summary>
        public int? end_id { get; set; } = null;

        /// <summary>
        /// death_year
        /// </summary>
        public int? death_year { get; set; } = null;

        /// <summary>
        /// index_book
        /// </summary>
        public string? index_book { get; set; } = null;

        /// <summary>
        /// type_view
        /// </summary>
        public int? type_view { get; set; } = null;

        /// <summary>
        /// priority
        /// </summary>
        public int? priority { get; set; } = null;

        /// <summary>
        /// status
        /// </summary>
        public int? status { get; set; } = null;
        /// <summary>
        /// search_order
        /// </summary>
        public int? search_order { get; set; } = null;
        /// <summary>
        /// sound
        /// </summary>
        public string? sound { get; set; } = null;

        /// <summary>
        /// multi
        /// </summary>
        public string? multi { get; set; } = null;
    }
}
