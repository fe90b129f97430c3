/*
 * One takhreej entry: the related hadith's id, its section and book names, and that hadith.
 */
using System.ComponentModel;

namespace WeltaTra.Dtos
{
    public class TakhreegDto : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int hid { get; set; }
        public string babName { get; set; }
        public string catTakhreejName { get; set; }
        public HadithDto hadith { get; set; }
    }
}
