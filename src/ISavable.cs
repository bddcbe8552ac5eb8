/// <summary>
/// A model whose state goes into the save file. SaveFile.SetupSavables finds every class that
/// implements this by reflection, reads its static "instance" (from Singleton) and calls these two
/// methods; each section is stored under the class name.
/// </summary>
public interface ISavable
{
	/// <summary>
	/// Returns the values to save, keyed by name.
	/// </summary>
	SaveDict GetSaveDict();

	/// <summary>
	/// Restores the values saved by GetSaveDict. A new game passes an empty dictionary, so every
	/// missing key must fall back to its default.
	/// </summary>
	void LoadSaveDict(SaveDict saveDict);
}
