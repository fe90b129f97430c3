using static WeltaTra.Core.App;
using WeltaTra.HadithParser.models;
using static WeltaTra.Services.FileService.DownloadFile;
using static WeltaTra.Foldering.BackOfFoldering;
using System.Net;

namespace WeltaTra.Stores.making_request;
public class StoreDownloader
{
	/// <summary>
	/// يتحدث بناءً على تقديم الشريط من قبل التحميل أو قبل البيانات
	/// </summary>
	public event Action<(int AfterProgress, int Total, int BeforeProgress)>? OnSlide;

	/// <summary>
	/// تحميل البيانات وعرضها في شريط النسبة المئوية
	/// </summary>
	public event Action<(int AfterProgress, int Total, int BeforeProgress)>? OnLoadAndAccessing;
	public event ErrorEventHandler? Error;


	/// <summary>
	/// استخراج البيانات من الرابط
	///		أو الوصول للمحفوظ
	///			أو لا شيء
	///	يتحدث الحدث عند تقديم الشريط
	/// </summary>
	/// <param name="toDownload">هل نواصل الاتصال بالرابط</param>
	public async Task CheckingAndDownloading(bool toDownload)
	{
		string dataUrl = Environment.GetEnvironmentVariable("WELTATRA_DATA_URL") ?? "https://drive.google.com/uc?export=download&confirm=00000&id=YOUR_FILE_ID";

		if (toDownload)
		{
			if (!HaveNetConnection)
			{
				Error?.Invoke(null, null!);
				Exit();
			}
			else
			{
				HttpWebRequest webReq = (HttpWebRequest)WebRequest.Create(requestUriString: dataUrl)!;
				using WebResponse webResp = await webReq
									.GetResponseAsync();
				// The first response is read only for its ContentLength, which becomes the
				// progress total; a length the server does not send arrives as -1.
				int total_size = (int)webResp.ContentLength;
				await System.IO.File.WriteAllBytesAsync(HadithDataLocalPath(),
					await HandleFile.ReadBytesUsingHttpClient(
						url: dataUrl,
						reportProgress: (wroteSize, _, fileSize, speed) =>
						{
							OnLoadAndAccessing?.Invoke((wroteSize, total_size, 0));

						}
						)
					);
			}
		}

		await HadithPortableParser.PrepareAsync(
						filePath: HadithDataLocalPath(),
						onRead: progress =>
						{
							// The parser reports a percentage, so the total is fixed at 100.
							OnSlide?.Invoke((progress, 100, 0));
						},
						onAssigneeHashmapRef: rawList =>
						{
							//توفير المصفوفة كاملة
							HadithData4ParsingBasedHashmap.Prepare(rawList);
						});
	}
}
