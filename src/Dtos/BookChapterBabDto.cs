using System.ComponentModel;

namespace WeltaTra.Dtos
{
    /// <summary>
    /// Only id has a non-null default (0); every other field stays null when the source leaves it
    /// out, so a missing value is distinguishable from zero.
    /// </summary>
    public class BookChapterBabDto : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// id
        /// </summary>
        public int id { get; set; } = 0;
        /// <summary>
        /// name
        /// </summary>
        public string? name { get; set; } = null;
        /// <summary>
        /// cat_id
        /// </summary>
        public int? cat_id { get; set; }
        /// <summary>
        /// chapter_id
        /// </summary>
        public int? chapter_id { get; set; }
        /// <summary>
        /// bab_id
        /// </summary>
        public int? bab_id { get; set; }
        /// <summary>
        /// my_sort
        /// </summary>
        public int? my_sort { get; set; }
        /// <summary>
        /// cron
        /// </summary>
        public int? cron { get; set; }
    }
}
