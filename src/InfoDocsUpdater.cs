/*
 * Keeps local game data files in step with the server. Run asks the server for the current version
 * of each name in GameConstants.SERVER_INFO_FILES, hashes the local text with MD5, and starts a
 * separate download for every name whose hash differs. Each download stores the body in encrypted
 * form under the gamedata folder, then reports the changed name through GameController's
 * InfoDocUpdatedDelegate.
 */
using UnityEngine;
using System.IO;
using BestHTTP;


public class InfoDocsUpdater
{
	public static void Run()
	{
		string documentsPath = SaveModel.GetDocumentPath ()+ "gamedata/";
		// The folder must exist before any download callback opens a file inside it.
		if (!Directory.Exists(documentsPath)) {
			Directory.CreateDirectory(documentsPath);
		}
		ServerAPI.InfoFilesVersion (delegate (ServerResponse response) {
				if (!response.IsSuccess) {
					return;
				}
				string fileResponseInfoName;
				string fileHashLocal;
				string listChangedFiles = string.Empty;
				ServerResponse serverSingleResponsed;
				for (int i = 0; i < GameConstants.SERVER_INFO_FILES.Length; i++) {
					fileResponseInfoName = GameConstants.SERVER_INFO_FILES [i];
					serverSingleResponsed = response.GetServerResponse (fileResponseInfoName);
					fileHashLocal = GHEncryption.Md5Sum (InfoDocs.LoadAsText (fileResponseInfoName));

					// Any difference triggers a download. A failed download leaves the old file in
					// place, so the next Run sees the same mismatch and tries again.
					if (fileHashLocal != serverSingleResponsed.GetString ("hash")) {
						if (GameModel.isTestMode) {
							Debug.Log ("New version of " + fileResponseInfoName + " found in server.");
							listChangedFiles += fileResponseInfoName + ",";
						}
						DownloadInfoFoc (fileResponseInfoName, serverSingleResponsed.GetString ("url"));
					}
				}
				if(GameModel.isTestMode && listChangedFiles.Length > 1){
					Singleton<NotificationModel>.instance.CreateNotification (listChangedFiles + " changed");
				}
		});
	}

	private static void DownloadInfoFoc(string infoDocName, string downloadUrl){
		new HTTPRequest (new System.Uri (downloadUrl), (request, response) => {
			// The stored file name is the MD5 of the doc name, not the name itself, and
			// FileMode.Create overwrites any earlier copy.
			string filepath = string.Format("{0}{1}{2}.fadat", SaveModel.GetDocumentPath(), "gamedata/", GHEncryption.Md5Sum(infoDocName));
			if (!response.IsSuccess) {
				return;
			}
			if(GameModel.isTestMode){
				Debug.Log(string.Format("{0} info file downloaded", infoDocName));
			}

			string encryptedRequestData = GHEncryption.SimpleEncrypt(response.DataAsText);
			FileStream fileStream = File.Open(filepath, FileMode.Create, FileAccess.Write);
			using (StreamWriter fileWriter = new StreamWriter(fileStream))
			{
				fileWriter.Write(encryptedRequestData);
				fileWriter.Flush();
			}
			if(Singleton<GameController>.instance.InfoDocUpdatedDelegate != null){
				Singleton<GameController>.instance.InfoDocUpdatedDelegate(infoDocName);
			}
		}).Send();
	}


}
