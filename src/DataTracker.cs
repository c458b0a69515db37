/*
 * Queues gameplay and device statistics as one-line XML entries, stores them encrypted in a file
 * under the persistent data path, and uploads them one at a time to a tracking server.
 * AppendLevelTracking adds an entry and saves. Every five seconds, Update either polls the running
 * request or lets Post send the head of the queue. An entry leaves the queue only after its upload
 * finishes without error, or when its type is not level tracking. All state is static, and Start
 * must run first because it sets the file path and creates the queue.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Collections.Generic;
using UnityEngine;

public class DataTracker : MonoBehaviour {

	private static string mTrackingFile;
	/// <summary>
	/// Pending entries, oldest first; the head is the entry being posted or next to post.
	/// </summary>
	private static List<string> mTrackingEntries;
	
	/// <summary>
	/// True while mWWW holds an upload of the head entry that has not yet finished or failed.
	/// </summary>
	private static bool mPostPending;
	private static string mCurrentEntry;
	private static WWW mWWW;
	/// <summary>
	/// Time.time after which Update may act again; starting at 0 lets the first Update act at once.
	/// </summary>
	private static float mDelay;
	
	/// <summary>
	/// Encode and Decode share this key and iv, so the file and uploads can only be read back with
	/// the same pair.
	/// </summary>
	private static readonly byte[] key = {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                							 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};
	
	private static readonly byte[] iv =  {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
    									 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};
	
	public void Start(){
		mTrackingFile = Application.persistentDataPath + "/D1";
		mPostPending = false;
		mDelay = 0;
		
		string loadedTrackings = Load();
		// Splitting on both \r and \n and removing empty entries drops the blank lines Save leaves
		// between entries, so each item is one XML element.
		mTrackingEntries =  loadedTrackings.Split( new string[] { "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries ).ToList();
		
		// Keeps this component alive across scene loads so the queue keeps draining.
		DontDestroyOnLoad(this);
	}
	
	private void Update() {
		// Acts at most once per five seconds: a poll or a new post, never both in one tick.
		if(Time.time > mDelay){
			if(mPostPending){
				WaitForRequest();
			}
			else{
				if(mTrackingEntries.Count > 0){
					Post();
				}
			}
			mDelay = Time.time + 5;
		}
	}

	private static void Post() {
		bool canRemove = false;
		var stringReader = new StringReader(mTrackingEntries[0]);
		var xmlReader = XmlReader.Create(stringReader);
		// Moves to the first element named e; its pst attribute tells the entry type.
		xmlReader.ReadToFollowing("e");
		string postType = xmlReader.GetAttribute("pst");
		
		if(postType == "lt"){
			mCurrentEntry = mTrackingEntries[0];
			// The entry stays at the head of the list until WaitForRequest sees the upload finish.
			PostLevelTracking();
			mPostPending = true;
		}
		else{
			// Any other type has no upload here and is dropped so it cannot block the queue.
			canRemove = true;
		}
		
		if(canRemove){
			mTrackingEntries.RemoveAt(0);
			Save();
		}
	}

	private static void WaitForRequest() {
		// On error the entry is kept at the head, so the next tick five seconds later posts it
		// again.
		if(!string.IsNullOrEmpty(mWWW.error)){
			mPostPending = false;
		}
		else{
			// With no error and not done, the flag stays set and the request is polled again next
			// tick.
			if(mWWW.isDone){
				mPostPending = false;
				mTrackingEntries.RemoveAt(0);
				Save();
			}
		}
	}

	public void AppendLevelTracking(GlobalData globalData) {
		var stringWriter = new StringWriter();
		// Omitting the declaration leaves a bare element that Post can read directly, and the
		// default non-indented output keeps it on one line, which Load's line split needs.
		var xmlWriter = XmlWriter.Create(stringWriter, new XmlWriterSettings { OmitXmlDeclaration = true });
		xmlWriter.WriteStartElement("e");
		
		// Entry type
		xmlWriter.WriteAttributeString("pst", "lt");
		
		// Timestamp
		xmlWriter.WriteAttributeString("tsc", XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Local));
		
		// Player Id
		xmlWriter.WriteAttributeString("id", SystemInfo.deviceUniqueIdentifier);
		xmlWriter.WriteAttributeString("dvm", SystemInfo.deviceModel);
		xmlWriter.WriteAttributeString("os", SystemInfo.operatingSystem);
		xmlWriter.WriteAttributeString("sl", LAUX.GetAppSystemLanguage().ToString());
		
		// Controller
		xmlWriter.WriteAttributeString("cmpr", globalData.aControllerMogaPro.ToString());
		xmlWriter.WriteAttributeString("cmpo", globalData.aControllerMogaPocket.ToString());
		xmlWriter.WriteAttributeString("cmh", globalData.aControllerMogaHID.ToString());
		xmlWriter.WriteAttributeString("cps3", globalData.aControllerPS3.ToString());
		
		// Start Count
		xmlWriter.WriteAttributeString("lc", globalData.aLaunchCount.ToString());

		// Artifact menu
		xmlWriter.WriteAttributeString("acl", globalData.aArtifactCalls.ToString());

		// Briefing menu
		xmlWriter.WriteAttributeString("bcl", globalData.aBriefingCalls.ToString());
		
		// Chronicle Selection menu
		xmlWriter.WriteAttributeString("cscl", globalData.aChronicleSelectionCalls.ToString());
		
		// Chronicle menu
		xmlWriter.WriteAttributeString("ccl", globalData.aChronicleCalls.ToString());
		
		// Credits menu
		xmlWriter.WriteAttributeString("crcl", globalData.aCreditsCalls.ToString());
		
		// Triton Log menu
		xmlWriter.WriteAttributeString("tlcl", globalData.aTritonLogCalls.ToString());
		
		// Games menu
		xmlWriter.WriteAttributeString("gcl", globalData.aGamesCalls.ToString());

		// Help Controller menu
		xmlWriter.WriteAttributeString("hccl", globalData.aHelpControllerCalls.ToString());

		// Help HUD menu
		xmlWriter.WriteAttributeString("hhcl", globalData.aHelpHUDCalls.ToString());

		// Jukebox menu
		xmlWriter.WriteAttributeString("jcl", globalData.aJukeboxCalls.ToString());

		// Main Menu
		xmlWriter.WriteAttributeString("mmcl", globalData.aMainMenuCalls.ToString());

		// Missions menu
		xmlWriter.WriteAttributeString("mcl", globalData.aMissionsCalls.ToString());

		// Options Control menu
		xmlWriter.WriteAttributeString("occl", globalData.aOptionsControlCalls.ToString());

		// Options Difficulty menu
		xmlWriter.WriteAttributeString("odcl", globalData.aOptionsDifficultyCalls.ToString());

		// Options Graphics menu
		xmlWriter.WriteAttributeString("ogcl", globalData.aOptionsGraphicsCalls.ToString());

		// Options Sound menu
		xmlWriter.WriteAttributeString("oscl", globalData.aOptionsSoundCalls.ToString());

		// Options menu
		xmlWriter.WriteAttributeString("ocl", globalData.aOptionsCalls.ToString());

		// Artifacts unlocked
		xmlWriter.WriteAttributeString("aka", globalData.aArtifacts[0].fragments[0].ToString());
		// The indices are fixed: aArtifacts needs at least four items holding two, three, three
		// and four fragments.
		xmlWriter.WriteAttributeString("akb", globalData.aArtifacts[0].fragments[1].ToString());
		
		xmlWriter.WriteAttributeString("ara", globalData.aArtifacts[1].fragments[0].ToString());
		xmlWriter.WriteAttributeString("arb", globalData.aArtifacts[1].fragments[1].ToString());
		xmlWriter.WriteAttributeString("arc", globalData.aArtifacts[1].fragments[2].ToString());
		
		xmlWriter.WriteAttributeString("asa", globalData.aArtifacts[2].fragments[0].ToString());
		xmlWriter.WriteAttributeString("asb", globalData.aArtifacts[2].fragments[1].ToString());
		xmlWriter.WriteAttributeString("asc", globalData.aArtifacts[2].fragments[2].ToString());
		
		xmlWriter.WriteAttributeString("aza", globalData.aArtifacts[3].fragments[0].ToString());
		xmlWriter.WriteAttributeString("azb", globalData.aArtifacts[3].fragments[1].ToString());
		xmlWriter.WriteAttributeString("azc", globalData.aArtifacts[3].fragments[2].ToString());
		xmlWriter.WriteAttributeString("azd", globalData.aArtifacts[3].fragments[3].ToString());
		
		// Difficulty Data
		for(int i = 0; i < Defines.numDifficultyLevel; i++){
			string diffName = string.Empty;
			// Index kEasy maps to easy and kNormal to normal, and any other index to hard; the
			// name prefixes attributes such as easyHLS.
			if(i == (int)GlobalData.eDifficulty.kEasy){
				diffName = "easy";
			}
			else{
				if (i == (int)GlobalData.eDifficulty.kNormal){
					diffName = "normal";
				}
				else{
					diffName = "hard";
				}
			}
			
			xmlWriter.WriteAttributeString(diffName + "HLS", globalData.aDifficultyData[i].highestLevelSolved.ToString());
			string levelPlayTime = string.Empty;
			string levelDamageTaken = string.Empty;
			string levelScore = string.Empty;
			string levelRelicCollected = string.Empty;
			string levelMissionLost = string.Empty;
			string levelMissionWon = string.Empty;
			// Each per-level value is followed by a comma, e.g. play times 10, 20 and 30 give
			// "10,20,30,".
			for(int j = 0; j < Defines.numLevel; j++){
				levelPlayTime += (globalData.aDifficultyData[i].levelData[j].playTime.ToString() + ",");
				levelDamageTaken += (globalData.aDifficultyData[i].levelData[j].damageTaken.ToString() + ",");
				levelScore += (globalData.aDifficultyData[i].levelData[j].highscore.ToString() + ",");
				levelRelicCollected += (globalData.aDifficultyData[i].levelData[j].relicsCollected.ToString() + ",");
				levelMissionLost += (globalData.aDifficultyData[i].levelData[j].missionsLost.ToString() + ",");
				levelMissionWon += (globalData.aDifficultyData[i].levelData[j].missionsWon.ToString() + ",");
			}
			
			xmlWriter.WriteAttributeString(diffName + "PT", levelPlayTime);
			xmlWriter.WriteAttributeString(diffName + "DT", levelDamageTaken);
			xmlWriter.WriteAttributeString(diffName + "HS", levelScore);
			xmlWriter.WriteAttributeString(diffName + "RC", levelRelicCollected);
			xmlWriter.WriteAttributeString(diffName + "ML", levelMissionLost);
			xmlWriter.WriteAttributeString(diffName + "MW", levelMissionWon);	
		}
		
		xmlWriter.WriteEndElement();
		xmlWriter.Flush();
					
		// The trailing newline separates entries when they are joined; Save adds another, and Load
		// discards the resulting blank lines.
		mTrackingEntries.Add(stringWriter.ToString() + "\n");
		
		Save();
	}

	private static void PostLevelTracking() {
		// Dots in the version become underscores in the path, e.g. version 1.2 posts to
		// trackingURL + "1_2/lt.php".
		string encodedEntry = Encode(mCurrentEntry);
		
		// URI escape manually
		string requestURL = Defines.trackingURL + Defines.version.Replace('.', '_') + "/lt.php";
		// Encode returns Base64, whose + / and = would be misread in a form body, so it is
		// percent-escaped; the result is pure ASCII.
		string requestString = "message=" + Uri.EscapeDataString(encodedEntry);
		byte[] data = new ASCIIEncoding().GetBytes(requestString);
		// Supplying a body makes WWW send a POST; it runs in the background and WaitForRequest
		// polls it.
		mWWW = new WWW(requestURL, data);
	}

	
	private static string Load() {
		// Create empty string
		string trackedData = string.Empty;
		
		// With no file the result is empty, which Start turns into an empty queue.
		if (File.Exists(mTrackingFile))
		{
			// The file holds Base64 text, so ASCII decoding returns it unchanged for Decode.
			ASCIIEncoding encoding = new ASCIIEncoding();
			
			// Read current file and setup byte array
			FileInfo fileInfo = new FileInfo(mTrackingFile);
			byte[] byteData = new byte[fileInfo.Length];
			
			// Read from binary
			var fs = File.Open(mTrackingFile, FileMode.Open);
			var r = new BinaryReader(fs);
			byteData = r.ReadBytes((int)fileInfo.Length);
			// Closing the reader also closes the underlying file stream.
			r.Close();
			
			// Decrypt and Decode binary string
			trackedData = Decode(encoding.GetString(byteData));
		}
		
		return trackedData;
	}

	private static void Save() {
		string entriesToProcess = string.Empty;
		int startingIdx = 0;
		
		// Only the newest two entries are written: with 5 entries startingIdx is 3, so entries 3
		// and 4 are saved. The in-memory list is not trimmed.
		if(mTrackingEntries.Count > 2) {
			startingIdx = mTrackingEntries.Count - 2;
		}
		for(int i = startingIdx; i < mTrackingEntries.Count; i++) {
			entriesToProcess += mTrackingEntries[i] + "\n";
		}
		
		ASCIIEncoding encoding = new ASCIIEncoding();
		byte[] byteData = encoding.GetBytes(Encode(entriesToProcess));
		
		// FileMode.Create replaces any existing file, so the file holds only this write.
		using (FileStream fs = new FileStream(mTrackingFile, FileMode.Create)) {
			using (BinaryWriter w = new BinaryWriter(fs)) {
				// Encoded byte data
				w.Write(byteData);
				w.Close();
			}
		}
	}
	
	/// <summary>
	/// Encrypts UTF-8 text with Rijndael at a 256-bit block size, which is wider than AES's 128-bit
	/// block, and returns Base64. The mode is left at the CBC default, matching Decode.
	/// </summary>
	private static string Encode(string source) {
		var rijndael = new RijndaelManaged {
			KeySize = 256,
			BlockSize = 256,
			Padding = PaddingMode.PKCS7,
			Key = key,
			IV = iv
		};

		ICryptoTransform transform = rijndael.CreateEncryptor(rijndael.Key, rijndael.IV);
		using(var memoryStream = new MemoryStream()) {
			using(var cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write)) {
				var bytes = Encoding.UTF8.GetBytes(source);
				cryptoStream.Write(bytes, 0, bytes.Length);
			}
			// The CryptoStream has already been disposed here, which writes the final padded
			// block; calling ToArray inside the inner using would lose it.
			return Convert.ToBase64String(memoryStream.ToArray());
		}
	}

	/// <summary>
	/// Reverses Encode. The settings must match it exactly, or the PKCS7 padding check fails and
	/// decryption throws.
	/// </summary>
	private static string Decode(string source) {
		var rijndael = new RijndaelManaged {
			KeySize = 256,
			BlockSize = 256,
			Mode = CipherMode.CBC,
			Padding = PaddingMode.PKCS7,
			Key = key,
			IV = iv
		};		

		ICryptoTransform transform = rijndael.CreateDecryptor();
		using(var memoryStream = new MemoryStream()) {
			using(var cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write)) {
				var bytes = Convert.FromBase64String(source);
				cryptoStream.Write(bytes, 0, bytes.Length);
			}
			// As in Encode, disposing the CryptoStream first flushes the last block before the
			// plaintext is read.
			return Encoding.UTF8.GetString(memoryStream.ToArray());
		}
	}
}
