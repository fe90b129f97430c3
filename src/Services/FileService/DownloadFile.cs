using System.Diagnostics;

namespace WeltaTra.Services.FileService;

public static class DownloadFile
{
    public static class HandleFile
    {
        /// <summary>
        /// Reads the body in chunks and reports, after each, the bytes written so far, the chunk's size,
        /// the file's size (-1 when the server does not say) and the speed in bytes per second.
        /// </summary>
        public static async Task<byte[]> ReadBytesUsingHttpClient(string url, Action<int, int, int, double> reportProgress)
        {
            using var client = new HttpClient();
            using var response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
            response.EnsureSuccessStatusCode();

            int fileSize = (int)(response.Content.Headers.ContentLength ?? -1);
            using var body = await response.Content.ReadAsStreamAsync();
            using var written = new MemoryStream();
            var buffer = new byte[81920];
            var clock = Stopwatch.StartNew();
            int read;
            while ((read = await body.ReadAsync(buffer)) > 0)
            {
                written.Write(buffer, 0, read);
                reportProgress((int)written.Length, read, fileSize, written.Length / Math.Max(clock.Elapsed.TotalSeconds, 0.001));
            }

            return written.ToArray();
        }
    }
}
