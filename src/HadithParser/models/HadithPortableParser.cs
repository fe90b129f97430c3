using Newtonsoft.Json.Linq;
using WeltaTra.Dtos;

namespace WeltaTra.HadithParser.models;

public static class HadithPortableParser
{
    /// <summary>
    /// Reads the portable data file (a JSON array of hadith records), reports the share parsed from 0 to 100,
    /// and hands the records on.
    /// </summary>
    public static async Task PrepareAsync(string filePath, Action<int> onRead, Action<List<FullHadithDto>> onAssigneeHashmapRef)
    {
        var records = JArray.Parse(await File.ReadAllTextAsync(filePath));
        var rawList = new List<FullHadithDto>(records.Count);
        foreach (var record in records)
        {
            onRead(rawList.Count * 100 / records.Count);
            rawList.Add(record.ToObject<FullHadithDto>());
        }

        onAssigneeHashmapRef(rawList);
        onRead(100);
    }
}
