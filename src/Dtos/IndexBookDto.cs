/*
 * Holds one index entry: an id, a name, and nullable sort and menu-level numbers. PropertyChanged
 * is raised whenever a property is set.
 */
using System.ComponentModel;
using PropertyChanged;

namespace WeltaTra.Dtos
{
    public class IndexBookDto : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int id { get; set; }
        public string name { get; set; }
        public int? sort_menu { get; set; }
        public int? master_menu { get; set; }
        public int? sub_menu { get; set; }

    }
}
