/*
 * Describes one hadith's translations in four language slots. Each slot pairs its text with a
 * TranslationData record of ids and status.
 */
namespace WeltaTra.Dtos
{
    public  class HadithTranslationsDto
    {
        public Translations english { get; set; }
        public Translations aurd { get; set; }
        public Translations french { get; set; }
        public Translations indo { get; set; }
    }

    /// <summary>
    /// These classes do not implement INotifyPropertyChanged, so setting their properties raises no
    /// change event.
    /// </summary>
    public  class Translations
    {
        public string text { get; set; }
        public TranslationData data { get; set; }
    }

    public  class TranslationData
    {
        public int id { get; set; }
        public int hid { get; set; }
        public int cat_id { get; set; }
        public int sunnah_id { get; set; }
        public int selid { get; set; }
        public int cat_id_old { get; set; }
        public int status { get; set; }
        public string data { get; set; }
    }

    
   
}
