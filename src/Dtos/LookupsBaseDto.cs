/*
 * Holds a lookup item's integer ID and three name variants. PropertyChanged is raised whenever any
 * property is set.
 */
using System.ComponentModel;
using PropertyChanged;

namespace WeltaTra.Dtos
{
    public class LookupsBaseDto : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; set; }
        public string NameAr { get; set; }
        public string NameFr { get; set; }

        public int ID { get; set; }


    }
}
