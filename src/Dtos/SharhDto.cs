/*
 * Holds one commentary record from the portal: its id, the nullable cat_id, book_id, bab_id and
 * selid keys, book name and text.
 */
using System.ComponentModel;

namespace WeltaTra.Dtos
{
    public class SharhDto : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int id { get; set; }
        public int? cat_id { get; set; }
        public int? book_id { get; set; }
        public int? bab_id { get; set; }
        public int? selid { get; set; }
        public string name_book { get; set; }
        public string sharh { get; set; }
    }
}
