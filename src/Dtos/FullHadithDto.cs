/*
 * Bundles a hadith, its book record, and its chapter and bab entries (both BookChapterBabDto) into
 * one bindable object.
 */
using System.ComponentModel;
using PropertyChanged;

namespace WeltaTra.Dtos
{
    public class FullHadithDto : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public HadithDto _hadithNewOrg { get; set; }
        public CatDto _cat { get; set; }
        public BookChapterBabDto _chapter { get; set; }
        public BookChapterBabDto _bab { get; set; }
    }
}
