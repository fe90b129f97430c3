/*
 * Holds one book record's descriptive text fields, id and optional numeric year. The
 * PropertyChanged package raises PropertyChanged from each property setter so bound views refresh.
 */
using System.ComponentModel;
using PropertyChanged;

namespace WeltaTra.Dtos
{
    public class CatDto : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int id { get; set; }
        public string name { get; set; }
        public string full_name { get; set; }
        public string writer { get; set; }
        public string full_writer_name { get; set; }
        public string writer_death { get; set; }
        public string about_book { get; set; }
        public string definition { get; set; }
        public string chapter_rows { get; set; }
        public string cover_image { get; set; }
        /// <summary>
        /// Nullable, so a record without this value stays null rather than reading as zero.
        /// </summary>
        public double? death_year { get; set; } 
        public string index_book { get; set; }

    }
}
