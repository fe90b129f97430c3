/*
 * Groups a parsed record list into one shared lookup keyed by each record's book id, replaced
 * whole on each Prepare; ids 3, 3, 7 give keys 3 and 7.
 */
using WeltaTra.Dtos;

namespace WeltaTra.HadithParser.models;

public static class HadithData4ParsingBasedHashmap
{
    /// <summary>
    /// Each book's records, by the book's id.
    /// </summary>
    public static IReadOnlyDictionary<int, List<FullHadithDto>> Books { get; private set; } = new Dictionary<int, List<FullHadithDto>>();

    public static void Prepare(List<FullHadithDto> rawList)
        => Books = rawList.GroupBy(record => record._cat.id).ToDictionary(book => book.Key, book => book.ToList());
}
