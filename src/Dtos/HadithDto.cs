/*
 * Carries one hadith row with its text fields and nullable ids. It also exposes an audio link that
 * is computed from selid and re-announced whenever selid changes.
 */
using System.ComponentModel;
using PropertyChanged;

namespace WeltaTra.Dtos
{
    public class HadithDto : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int id { get; set; }
        public int? cat_id { get; set; }
        public int? bab_id { get; set; }
        public string m_hadtih { get; set; }
        public string matn { get; set; }
        public int? h_id { get; set; }
        public int? selid { get; set; }
        /// <summary>
        /// DependsOn makes a change to selid also raise PropertyChanged for HadithAudio, because
        /// the getter reads selid.
        /// </summary>
        [DependsOn(nameof(selid))]
        public string HadithAudio
        {
            get
            {
                // Without a selid there is no file to point at, so bindings receive an empty
                // string instead of a half-built link.
                if (!selid.HasValue)
                    return string.Empty;
                // For example, selid 42 gives a link ending in new_mp3/42.mp3.
                var fullpath = $"https://hadith-audio.example/hadith_mp3/new_mp3/{selid.Value}.mp3";
                return fullpath.TrimStart('/');
            }
            set
            {
                if (HadithAudio == value)
                    return;
            }
        }
        public int? uid { get; set; }
        public int? chapter_id { get; set; }
        public string search_txt { get; set; }
        public string hokm { get; set; }
        public string shaker { get; set; }
        public string nass { get; set; }
        public int? rawy_id { get; set; }
        public int? word_menaing { get; set; }
        public int? tarf { get; set; }
        public string sharh { get; set; }
    }
}
