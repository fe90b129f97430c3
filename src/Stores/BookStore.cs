using WeltaTra.Dtos;
using WeltaTra.HadithParser.models;

namespace WeltaTra.Stores;

public class BookStore
{
    /// <summary>
    /// The records of the book with this id, from the parsed offline data.
    /// </summary>
    public List<FullHadithDto> WhereId(int id)
        => HadithData4ParsingBasedHashmap.Books.TryGetValue(id, out var records) ? records : new List<FullHadithDto>();
}
