namespace WeltaTra.Foldering;

public static class BackOfFoldering
{
    /// <summary>
    /// مكان ملف بيانات الأحاديث المحفوظ في مجلد التطبيق
    /// </summary>
    public static string HadithDataLocalPath() => Path.Combine(FileSystem.AppDataDirectory, "hadith_data.json");
}
