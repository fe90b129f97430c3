/*
 * Holds the four totals from the portal's statistics answer: narrators, books, hadiths and
 * commentary books.
 */
using System.ComponentModel;

namespace WeltaTra.Dtos
{
    public class StatisticDto : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int all_tragem { get; set; }
        public int all_cat { get; set; }
        public int all_hadith { get; set; }
        public int all_book_shroah { get; set; }
    }
}
