/*
 * One narrator record from the portal: an id, a name and an optional site_id.
 */
using System.ComponentModel;

namespace WeltaTra.Dtos
{
    public class TaragemDto : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int id { get; set; }
        public string name { get; set; }
        public int? site_id { get; set; }
    }
}
