/*
 * Holds lookup data fetched from the portal on one shared CurrentInstance, where callers store
 * lists and statistics and read them back through plain get and set methods, with no fetching or
 * checking here.
 */
using System.Collections.Generic;
using WeltaTra.Dtos;

namespace WeltaTra.Cashing
{
    public class SingletonLockups
    {
        private List<IndexBookDto> indexBooks;
        private List<BookDto> allCats;
        private StatisticDto statistics;
        private List<TaragemDto> taragem;

        /// <summary>
        /// Created once on first use of the class, so a value set through it is seen by every
        /// caller; getters give null until a set and again after Reset.
        /// </summary>
        public static SingletonLockups CurrentInstance { get; } = new SingletonLockups();

        public List<IndexBookDto> GetIndexBooks() => indexBooks;
        public void SetIndexBooks(List<IndexBookDto> value) => indexBooks = value;

        public List<BookDto> GetAllCats() => allCats;
        public void SetAllCats(List<BookDto> value) => allCats = value;

        public StatisticDto GetStatistics() => statistics;
        public void SetStatistics(StatisticDto value) => statistics = value;

        public List<TaragemDto> GetTaragem() => taragem;

        /// <summary>
        /// Clears what the first load fetched, so the next load asks the portal again.
        /// </summary>
        public void Reset()
        {
            indexBooks = null;
            allCats = null;
            statistics = null;
            taragem = null;
        }
    }
}
