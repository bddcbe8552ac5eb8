/*
 * Keeps one integer per social channel in a list saved under a single key. After loading, an empty
 * list is padded to three zeros so indices 0 to 2 exist.
 */
using System.Collections.Generic;

public class SocialMediaModel : Singleton<SocialMediaModel>, ISavable {

	public List<int> socialMediaBonuses = new List<int>(); //0 Mobile 1 Twitter 2 Facebook


	public SaveDict GetSaveDict ()
	{
		SaveDict saveDict = new SaveDict ();
		saveDict.Add ("socialMediaBonuses", socialMediaBonuses);
		return saveDict;
	}

	public void LoadSaveDict (SaveDict saveDict)
	{
		socialMediaBonuses = saveDict.GetValueOrDefault ("socialMediaBonuses", socialMediaBonuses);
		if (socialMediaBonuses.Count == 0) {
			socialMediaBonuses.Insert (0, 0);
			socialMediaBonuses.Insert (1, 0);
			socialMediaBonuses.Insert (2, 0);
		}
	}
}
