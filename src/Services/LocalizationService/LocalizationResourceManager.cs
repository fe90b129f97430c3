using System.ComponentModel;
using System.Globalization;
using System.Resources;
using WeltaTra.ViewModels;

namespace WeltaTra.Services.LocalizationService;
public partial class LocalizationResourceManager
	: INotifyPropertyChanged
{
	public class TxtForImgs
	{
		public string Prayer = CurrentLang.English ? "Prayer time" : "موعد الصلاةَ";
		public class Months
		{
			public string Safar = CurrentLang.English ? "Safar" : "صَفَر";
			public string Shaaban = CurrentLang.English ? "Sha'baan" : "شَعبان";
			public string Sha2ual = CurrentLang.English ? "Shawwal" : "شوّال";

			public string DhulQai3da = CurrentLang.English ? "Dhu al-Qa'dah" : "ذوُ القَعدَة";
			public string DhulHi = CurrentLang.English ? "Dhu al-Hijjah" : "ذوُ الحِجّة";

			public string Muharram = CurrentLang.English ? "Muharram" : "المُحرَّم";
			public string RabiuAwal = CurrentLang.English ? "Rabi-ul-Awwal" : "رَبيع الأوّل";
			public string RabiuThani = CurrentLang.English ? "Rabi-ul-Thani" : "رَبيع الثاني";

			public string GomadaAwal = CurrentLang.English ? "Jumada-l-Ula" : "جمادى الأولى";
			public string GomadaThani = CurrentLang.English ? "Jumada-l-Akhirah" : "جمادى الآخرة";

			public string Rajab = CurrentLang.English ? "Rajab" : "رَجَب";
			public string Ramadan = CurrentLang.English ? "Ramadan" : "رَمضان";
		}

		public class Prayers
		{
			public string Fajer = CurrentLang.English ? "Fajer" : "الفَجر";
			public string Sunrise = CurrentLang.English ? "Sunrise" : "الشُرُوق";

			public string Duhr = CurrentLang.English ? "Duhr" : "الظُّهر";
			public string ASR = CurrentLang.English ? "Asr" : "العَصر";
			public string MAGHRIB = CurrentLang.English ? "Maghrib" : "المَغرِب";
			public string ISHA = CurrentLang.English ? "Isha'a" : "العِشاء";
		}
	}

	public class CurrentLang
	{
		public static bool English
		{
			get => CurrentCultureCode == "en-US";
			set => IsEnglish = value;
		}
	}


	#region changing lang
	static bool LastIsEnglishBoolForReset = false;
	/// <summary>
	///		التغييرات على الاعدادات الخاصة باللغة بتسبب مشاكل
	///		إذا كانت اللغة متغيرة
	/// </summary>
	public static event Func<bool?, Task>? CurrentCultureCodeChanged;


	static LocalizationResourceManager _instance = new LocalizationResourceManager();
	public static string CurrentCultureCode
	{
		get => CulturInfo.TwoLetterISOLanguageName switch
		{
			"ar" => "ar-SA",
			"en" => "en-US",

			_ => "en-US"
		};
	}
	public static CultureInfo? CulturInfo
	{
		get => _instance.Culture;
		set
		{
			if (value == null || _instance == null || _instance.Culture.Name == value.Name) { return; }
			_instance.Culture = value;

			CurrentLang.English = value.TwoLetterISOLanguageName switch
			{
				"ar" => false,
				"en" => true,

				_ => CurrentLang.English
			};

			IsEnglish = CurrentLang.English;
			Preferences.Default.Set("IsEnglish", IsEnglish);

			MainViewModel.ResetFirstLoad();

			if (LastIsEnglishBoolForReset != IsEnglish && CurrentCultureCodeChanged != null) CurrentCultureCodeChanged(IsEnglish);
			if (LastIsEnglishBoolForReset != IsEnglish) LastIsEnglishBoolForReset = IsEnglish;
		}
	}

	public static bool HaveNoConnections = false;


	/// <summary>
	/// This setter will trigger the Preferences.Get function again.
	///		Preferences get is a static variable it won't triggger unless u called the setter
	/// </summary>
	public static bool IsEnglish
	{
		get => Preferences.Default.Get(nameof(IsEnglish), false);
		set
		{
			if (Preferences.Default.Get(nameof(IsEnglish), false) != value)
			{
				if (value == true)
					CulturInfo = new CultureInfo(name: "en-US");
				else
				{
					CulturInfo = new CultureInfo(name: "ar-SA");
				}

				Preferences.Default.Set(nameof(IsEnglish), value);
			}
		}
	}
	#endregion changing lang




	readonly ResourceManager resManager;

	public CultureInfo Culture { get; set; } = new(IsEnglish ? "en-US" : "ar-SA");

	public LocalizationResourceManager()
	{
		resManager = new("WeltaTra.Resources.Strings.AppResources", typeof(LocalizationResourceManager).Assembly!);

		IsEnglish = Preferences.Default.Get(nameof(IsEnglish), false);



#if IOS

				string folderLang = Preferences.Default.Get("IsEnglish", false) ? "en-us" : "ar-sa";
				Console.WriteLine("language = " + folderLang);
				Foundation.NSUserDefaults.StandardUserDefaults.SetString(folderLang, "language");

#endif
	}

	public string this[string resourceKey]
		=> CheckPossibleKeyItem(resourceKey);

	/// <summary>
	///		it can be used as an indexer
	/// </summary>
	public static string GetValueUsingResourceManager(string resourceKey, params object[] @params)
	{
		var txt = _instance[resourceKey];
		return @params == null || !@params.Any() ? txt : string.Format(txt, @params);
	}

	private string CheckPossibleKeyItem(string resourceKey)
	{
		string? item = resManager.GetString(name: resourceKey, CulturInfo);
			item ??= $"[{resourceKey}]";

		if (item == null) return $"[{resourceKey}]";
		else return item.Replace("~~", "|");
	}

	public event PropertyChangedEventHandler? PropertyChanged;

}
