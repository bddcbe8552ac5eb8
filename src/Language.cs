/// <summary>
/// The 15 sheet languages are 0 to 14 in the Localization column order (the test key wraps after
/// 14, the option buttons index them); Portuguese, with no column, comes after.
/// </summary>
public enum Language
{
	English,
	ChineseTrad,
	ChineseSimp,
	Japanese,
	Korean,
	Danish,
	Dutch,
	French,
	German,
	Italian,
	Norwegian,
	Russian,
	Spanish,
	Swedish,
	Turkish,
	Portuguese
}
