/*
 * Holds the game's shared state (mode, level, volumes, timer strings, current player) and keeps a
 * per-device player list in an XML file under persistent storage. The file has a userData root
 * whose first child holds user elements; each user has id and name attributes and one gameMode
 * child per modeName entry, which carries ranking and highestScore. Each read or write method
 * loads the whole file, edits the DOM, saves it if it changed anything, and copies the selected
 * player's values into the public fields. Awake sets the path and makes sure at least one player
 * exists. saveUser and deleteUser then call DescendingOrder so that rankings follow scores.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;

public class gameData: MonoBehaviour
{
	/// <summary>
	/// Index into modeName and into each user's gameMode children (0 is "Time", 1 is "Life").
	/// UpdateScore and GetUserData use it directly as a child index.
	/// </summary>
	public int gameMode;
	public int rankingHighestScore;
	/// <summary>
	/// Number of user elements. FindFirstUser sets it, saveUser increments it and deleteUser
	/// decrements it. saveUser also uses it as the id of the next new player.
	/// </summary>
	public int userCount;
	public int userScore;
	/// <summary>
	/// Zero-based id of the current player. findNextUser looks for userId + 1.
	/// </summary>
	public int userId;
	public bool isMute;
	public string userDataFile;
	public int inputState;
	public bool isMouseDown;
	public GUIStyle Sound1Button;
	public GUIStyle Sound2Button;
	public AudioClip menuAudio;
	public AudioClip levelAudio;
	public AudioSource bgSound;

	/// <summary>
	/// Its length fixes how many gameMode children saveUser writes and how many modes
	/// DescendingOrder ranks. modeHighestScore and modeRanking are sized 2 to match.
	/// </summary>
	public readonly string[] modeName = {"Time", "Life"};
	public int level = 1;
	public int[] modeHighestScore = new int[2];
	public int[] modeRanking = new int[2];
	public int rankingNumber = 1;
	public string rankingUserName = string.Empty;
	public string userName = string.Empty;
	public float bgVolume = 1.0f;
	public float gameVolume = 1.0f;
	/// <summary>
	/// Kept as text because the settings screen edits these strings directly. Saving there pads
	/// them to two digits and caps each at 59.
	/// </summary>
	public string minutes = "01";
	public string seconds = "00";
	public Vector3 hitPosition = new Vector3(0f, 0f, 0f);
	
	/// <summary>
	/// Exactly one of these two flags is true at a time. The game starts with the button that stops
	/// the music.
	/// </summary>
	private bool isSound1Button;
	private bool isSound2Button = true;

	// Awake is called when the script instance is being loaded.
	void Awake()
	{
		// Must be set before createUserFile, since every XML method reads this path.
		userDataFile = Application.persistentDataPath + "/userData.xml";
		// Runs in Awake, so the file and a current player exist before Start and before other
		// scripts call in.
		createUserFile();
	}

	// Use this for initialization
	void Start() 
	{
		this.gameMode = 0;
		gameVolume = 1.0f;
		// The music AudioSource must be on the same GameObject as this component.
		bgSound = gameObject.GetComponent<AudioSource>();
		bgSound.volume = 1.0f;
		bgSound.clip = menuAudio;
		bgSound.Play();
	}
	
	// Update is called once per frame
	void Update() 
	{
		getTouchInput();
		// Forces a full garbage collection every 30 frames, for example at frames 30, 60 and 90.
		if(Time.frameCount%30==0){
			GC.Collect();
		}
	}
	
	/// <summary>
	/// Touches are handled in list order, so the last touch processed decides inputState. An Ended
	/// touch only marks release when touchNum, counting down from touchCount, reaches zero. For
	/// example, with two touches of which one ends, touchNum stops at 1 and the state is kept. A
	/// Canceled touch releases immediately.
	/// </summary>
	void getTouchInput(){
		int touchNum = Input.touchCount;
		Touch[] touch = Input.touches;
		for (int j = 0; j < Input.touchCount; ++j) {
			if (touch[j].phase == TouchPhase.Began) {
				this.inputState = 1;	//按下
				this.isMouseDown = true;
			}
			else if (touch[j].phase == TouchPhase.Stationary) {
				this.inputState = 2;	//固定在屏幕某处
				this.isMouseDown = true;
			}
			else if (touch[j].phase == TouchPhase.Moved) {
				this.inputState = 3;	//移动
				this.isMouseDown = true;
			}
			else if (touch[j].phase == TouchPhase.Ended) {
				touchNum--;
				if(touchNum == 0){
					this.inputState = 4;	//离开
					this.isMouseDown = false;
				}
			}
			else if (touch[j].phase == TouchPhase.Canceled) {
				this.isMouseDown = false;
				this.inputState = 4;
				//系统取消该触摸：比方说面板上对话框的弹出。
			}
		}
	}

	/// <summary>
	/// Must be called during OnGUI. It draws one square button, 10% of screen width, in the
	/// bottom-left corner; on a 1000x600 screen that is 100x100 at (0, 500). Both buttons share the
	/// rect, and the two flags make sure only one is drawn.
	/// </summary>
	public void showGUI()
	{
		Rect btnRect = new Rect(0f, 0f, 0f, 0f);
		btnRect.width = Screen.width*0.1f;
		btnRect.height = btnRect.width;
		btnRect.x = 0f;
		btnRect.y = Screen.height-btnRect.height;
		if(isSound1Button){
			if (GUI.Button(btnRect, string.Empty, Sound1Button))
			{
				bgSound.Play();
				isSound1Button = false;
				isSound2Button = true;
				this.isMute = false;
			}//end sound 1 button
		}//end sound 1
		if(isSound2Button){
			if (GUI.Button(btnRect, string.Empty, Sound2Button))
			{
				bgSound.Stop();
				isSound1Button = true;
				isSound2Button = false;
				this.isMute = true;
			}//end sound 2 button
		}//end sound 2
	}

	/// <summary>
	/// When the file is missing or has no users, it is overwritten with an empty skeleton and
	/// "Player1" is added through saveUser. With userCount still 0 at that point, Player1 gets id 0
	/// and ranking 1.
	/// </summary>
	public void createUserFile()
	{
		bool bl = true;
		if (!File.Exists(userDataFile))
		{//if file doesn't exit
			bl=false;
		}
		else
		{//if file exit

			// Besides reporting success, FindFirstUser loads the first player into the fields.
			bl = FindFirstUser(userDataFile);
		}//end is file exit

		if (!bl)
		{//	if can't find any user, create one

			XmlDocument xmlDoc= new XmlDocument();
			xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0","UTF-8",null));
			XmlNode root= xmlDoc.CreateNode(XmlNodeType.Element, "userData", string.Empty);
			xmlDoc.AppendChild(root);
			XmlNode allUsers = xmlDoc.CreateNode(XmlNodeType.Element, "allUsers", string.Empty);
			root.AppendChild(allUsers);
			// The skeleton must be on disk first, because saveUser does nothing when the file is
			// missing.
			xmlDoc.Save(userDataFile);
			userName = "Player1";
			saveUser(userName);
		}

	}//end createUserFile

	/// <summary>
	/// Takes the root's first child as the player list. It sets userCount and loads the first
	/// player's id, name and per-mode ranking and score. The mode arrays are filled by child
	/// position, so gameMode order must match modeName. It returns false and leaves the fields
	/// alone when the file is missing or the list is empty.
	/// </summary>
	public bool FindFirstUser(string filePath)
	{
		bool bl= false;
		if (File.Exists(filePath))
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(filePath);
			XmlNode root= xmlDoc.DocumentElement;
			XmlNode allUsers = root.FirstChild;
			if (allUsers.HasChildNodes)
			{
				userCount = allUsers.ChildNodes.Count;					
				XmlNodeList userList = allUsers.ChildNodes;
				
				XmlElement subUser= (XmlElement)userList[0];
				userId = Convert.ToInt32(subUser.GetAttribute("id"));
				userName = subUser.GetAttribute("name");

				XmlNodeList gameModeList = subUser.ChildNodes;
				for (int m = 0, n = gameModeList.Count; m < n ; m++)
				{
					XmlElement gameMode = (XmlElement)gameModeList[m];
					modeRanking[m] = Convert.ToInt32(gameMode.GetAttribute("ranking"));
					modeHighestScore[m] = Convert.ToInt32(gameMode.GetAttribute("highestScore"));
				}
				bl = true;		
			}//end has user
		}//end file.exit
		return bl;
	}//end findFirstUser

	/// <summary>
	/// Moves to the player whose id is one above the current one, or wraps to the first element
	/// when none matches. For example, with ids 0, 1, 2 and current 2, nextId is 3, nothing
	/// matches, and the first user is selected. This relies on ids being contiguous, which saveUser
	/// and deleteUser maintain.
	/// </summary>
	public void findNextUser()
	{
		if (File.Exists(userDataFile))
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(userDataFile);
			XmlNode root= xmlDoc.DocumentElement;
			XmlNode allUsers = root.FirstChild;
			if (allUsers.HasChildNodes)
			{
				bool blNextUser = false;
				int nextId = userId+1;
				XmlElement subUser;
				XmlNodeList userList = allUsers.ChildNodes;
				for (int j =0; j < allUsers.ChildNodes.Count; j++)
				{
					subUser = (XmlElement)userList[j];
					if (nextId == Convert.ToUInt32(subUser.GetAttribute("id")))
					{
						userId = Convert.ToInt32(subUser.GetAttribute("id"));
						userName = subUser.GetAttribute("name");
						XmlNodeList gameModeList = subUser.ChildNodes;
						for (int m = 0; m < subUser.ChildNodes.Count; m++)
						{
							XmlElement gameMode = (XmlElement)gameModeList[m];
							modeRanking[m] = Convert.ToInt32(gameMode.GetAttribute("ranking"));
							modeHighestScore[m] = Convert.ToInt32(gameMode.GetAttribute("highestScore"));
						}
						blNextUser = true;
						break;
					}
				}//end foreach
				if (!blNextUser)
				{
					subUser = (XmlElement)userList[0];
					userId = Convert.ToInt32(subUser.GetAttribute("id"));
					userName = subUser.GetAttribute("name");
					XmlNodeList gameModeList = subUser.ChildNodes;
					for (int m = 0; m < subUser.ChildNodes.Count; m++)
					{
						XmlElement gameMode = (XmlElement)gameModeList[m];
						modeRanking[m] = Convert.ToInt32(gameMode.GetAttribute("ranking"));
						modeHighestScore[m] = Convert.ToInt32(gameMode.GetAttribute("highestScore"));
					}
				}//end if bool
			}//end has user
		}//end file.exit
	}//end findNextUser()

	/// <summary>
	/// Removes the first player with this name and lowers the id of every later player by one, so
	/// ids stay 0..n-1 in document order. It then saves and re-ranks. If the deleted player was
	/// current, it selects the player now at the same position, or the first if the last one was
	/// removed. For example, deleting current C from A0, B1, C2 gives deleteId 2 and count 2, so A
	/// is selected. Callers must leave at least one player; gameSet only calls this when userCount
	/// &gt; 1.
	/// </summary>
	public void deleteUser(string name)
	{
		if (File.Exists(userDataFile))
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(userDataFile);
			XmlNode root= xmlDoc.DocumentElement;
			XmlNode allUsers = root.FirstChild;
			if (allUsers.HasChildNodes)
			{
				XmlNodeList userList = allUsers.ChildNodes;
				XmlElement subUser;
				int deleteId=0;
				bool blDelete=false;
				for (int j =0; j < allUsers.ChildNodes.Count; j++)
				{
					subUser = (XmlElement)userList[j];
					if (name == subUser.GetAttribute("name"))
					{
						//deleted user
						allUsers.RemoveChild(allUsers.ChildNodes[j]);
						userCount--;
						//update other users id after deleted user
						for (int m = j; m < allUsers.ChildNodes.Count; m++)
						{
							subUser = (XmlElement)userList[m];
							int id = Convert.ToInt32(subUser.GetAttribute("id"));
							id -= 1;
							subUser.SetAttribute("id", id.ToString());
						}
						deleteId=j;
						blDelete=true;
						xmlDoc.Save(userDataFile);
						break;
					}//end if is = name
				}//end foreach
				if (blDelete)
				{
					// Rankings are recomputed from the saved file, so the document is read again.
					DescendingOrder();
					xmlDoc.Load(userDataFile);
					allUsers = xmlDoc.DocumentElement.FirstChild;
					userList = allUsers.ChildNodes;

					//if delete current user
					if (name == userName)
					{
						if (deleteId < allUsers.ChildNodes.Count)
						{
							subUser = (XmlElement)userList[deleteId];
						}
						else
						{
							subUser = (XmlElement)userList[0];
						}
						userId = Convert.ToInt32(subUser.GetAttribute("id"));
						userName = subUser.GetAttribute("name");
						XmlNodeList gameModeList = subUser.ChildNodes;
						for (int m = 0; m < subUser.ChildNodes.Count; m++)
						{
							XmlElement gameMode = (XmlElement)gameModeList[m];
							modeRanking[m] = Convert.ToInt32(gameMode.GetAttribute("ranking"));
							modeHighestScore[m] = Convert.ToInt32(gameMode.GetAttribute("highestScore"));
						}
					}//end is current user
					else if (deleteId < userId)
					{
						// The current user came after the deleted one, so its id moved down too.
						userId--;
					}
				}//end if blDelete
			}//end if has user
		}//end if file exit
	}//end deleteUser

	/// <summary>
	/// Besides answering whether the name exists, on a match this makes that player current by
	/// loading id, name and scores. The comparison is ordinal and case-sensitive. When there is no
	/// match it returns false and changes nothing.
	/// </summary>
	public bool isHasUser(string name)
	{
		bool bl= false;
		if (File.Exists(userDataFile))
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(userDataFile);
			XmlNode root= xmlDoc.DocumentElement;
			XmlNode allUsers = root.FirstChild;
			if (allUsers.HasChildNodes)
			{
				XmlNodeList userList = allUsers.ChildNodes;
				XmlElement subUser;
				for (int j =0; j < allUsers.ChildNodes.Count; j++)
				{
					subUser = (XmlElement)userList[j];
					if (name == subUser.GetAttribute("name"))
					{
						//current user					
						userId = Convert.ToInt32(subUser.GetAttribute("id"));
						userName = subUser.GetAttribute("name");
						XmlNodeList gameModeList = subUser.ChildNodes;
						XmlElement gameMode;
						for (int m = 0; m < subUser.ChildNodes.Count; m++)
						{
							gameMode = (XmlElement)gameModeList[m];
							modeRanking[m] = Convert.ToInt32(gameMode.GetAttribute("ranking"));
							modeHighestScore[m] = Convert.ToInt32(gameMode.GetAttribute("highestScore"));
						}
						bl=true;
						break;
					}//end if is = name
				}//end foreach
			}//end if has user
		}//end if file exit
		return bl;
	}//end isHasUser

	/// <summary>
	/// Appends a player with id = userCount, which keeps ids contiguous while userCount equals the
	/// number of users. Each mode starts at score 0 with ranking userCount after the increment,
	/// which is last place. For example, with 2 existing players the new one gets id 2 and ranking
	/// 3. It does not check for duplicate names; gameSet calls isHasUser first.
	/// </summary>
	public void saveUser(string name)
	{
		if (File.Exists(userDataFile))
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(userDataFile);
			XmlNode root= xmlDoc.DocumentElement;
			XmlNode allUsers = root.FirstChild;
			XmlElement element_user = xmlDoc.CreateElement("user");
			userName=name;
			userId=userCount;
			element_user.SetAttribute("id", userId.ToString());
			element_user.SetAttribute("name", userName);
			allUsers.AppendChild(element_user);
			userCount++;
			//为该玩家创建不同的记录
			XmlElement element;
			for (int j = 0 ; j <  modeName.Length; j++ )
			{
				// This provisional ranking stays in memory. The file gets the recomputed one from
				// DescendingOrder, which GetUserData can read back.
				modeRanking[j] = userCount;
				modeHighestScore[j] = 0;
				element = xmlDoc.CreateElement("gameMode");
				element.SetAttribute("name", modeName[j]);
				element.SetAttribute("ranking", userCount.ToString());
				element.SetAttribute("highestScore", "0");
				element_user.AppendChild(element);
			}//end for
			//save
			xmlDoc.Save(userDataFile);
			// Called after the save because DescendingOrder works from the file on disk.
			DescendingOrder();		
		}
	}//end saveUser

	/// <summary>
	/// Writes userScore as the current mode's highestScore for the player named userName, without
	/// comparing it to the stored value, so the caller decides whether it is a new best. Rankings
	/// are not recomputed here. The file is saved even when no name matches.
	/// </summary>
	public void UpdateScore()
	{
		if(File.Exists(userDataFile))
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(userDataFile);
			XmlNode root = xmlDoc.DocumentElement;
			XmlNodeList userList = root.FirstChild.ChildNodes;
			for (int i = 0, n = userList.Count; i < n; i++){
				XmlElement user = (XmlElement)userList[i];
				if (userName == user.GetAttribute("name"))
				{					
					XmlElement gameMode = (XmlElement)user.ChildNodes[this.gameMode];
					gameMode.SetAttribute("highestScore", userScore.ToString());
					break;
				}								
			}//end foreach
			xmlDoc.Save(userDataFile);
		}//end if file exit
	}//end update score

	//descending order
	public void DescendingOrder()
	{
		if (File.Exists(userDataFile))
		{		
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(userDataFile);
			XmlNode root = xmlDoc.DocumentElement;
			XmlNodeList userList = root.FirstChild.ChildNodes;
			int numUser = userList.Count;
			int[] userId = new int[numUser];		
			int[] userHighestScore = new int[numUser];		
			if (root.FirstChild.HasChildNodes)
			{
				//get all users high score
				for (int j = 0; j < modeName.Length; j++ )
				{
					for (int i = 0; i < numUser; i++)
					{
						XmlElement user = (XmlElement)userList[i];
						userId[i] = Convert.ToInt32(user.GetAttribute("id"));
						XmlElement gameMode = (XmlElement)user.ChildNodes[j];
						userHighestScore[i] = Convert.ToInt32(gameMode.GetAttribute("highestScore"));
					}//end for
					//descending order	
					for (int i = 0; i < numUser-1; i++)
					{
						for (int m = i+1; m < numUser; m++)
						{
							if (userHighestScore[m] > userHighestScore[i])
							{
								int temp1 = userHighestScore[m];
								userHighestScore[m] = userHighestScore[i];
								userHighestScore[i] = temp1;
								int temp2=userId[m];
								userId[m]=userId[i];
								userId[i]=temp2;
							}//end if
						}//end forj
					}//end fori
					// ranking is always one above the last rank given. A tie therefore writes
					// ranking - 1 and does not advance.
					int ranking=1;
					for(int i=0; i < numUser; i++){						
						for (int m = 0; m < numUser; m++){
							XmlElement user = (XmlElement)userList[m];
							int id = Convert.ToInt32(user.GetAttribute("id"));
							if (id == userId[i]){					
								XmlElement gameMode = (XmlElement)user.ChildNodes[j];					
								if (i == 0)
								{							
									gameMode.SetAttribute("ranking", ranking.ToString());
									ranking++;
								}
								else
								{
									int highestScore = Convert.ToInt32(gameMode.GetAttribute("highestScore"));
									if (highestScore == userHighestScore[i-1])
									{
										gameMode.SetAttribute("ranking", (ranking - 1).ToString());
									}
									else
									{
										gameMode.SetAttribute("ranking", ranking.ToString());
										ranking++;
									}//if (highestScore == userScore
								}//end if (i=0)		
								break;
							}//end for if (id = user.GetAt
						}//end for if
					}//end for i
				}//end for j
			}//end if has user
			// Saved even when there are no players; the file is then rewritten unchanged.
			xmlDoc.Save(userDataFile);
		}//end fold exit
	}//end DescendingOrder

	/// <summary>
	/// Refreshes only the current mode's ranking and score for the player named userName. Returns
	/// true if found. The loop does not stop at the first match, so the last match wins.
	/// </summary>
	public bool GetUserData()
	{
		bool bl = false;
		if (File.Exists(userDataFile))
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(userDataFile);
			XmlNode root= xmlDoc.DocumentElement;
			XmlNode allUsers = root.FirstChild;
			XmlNodeList userList = allUsers.ChildNodes;
			int userNumber = userList.Count;
			if (allUsers.HasChildNodes)
			{
				for (int j =0; j < userNumber; j++)
				{
					XmlElement subUser = (XmlElement)userList[j];
					if (userName == subUser.GetAttribute("name"))
					{
						XmlElement gameMode = (XmlElement)subUser.ChildNodes[this.gameMode];
						modeRanking[this.gameMode] = Convert.ToInt32(gameMode.GetAttribute("ranking"));
						modeHighestScore[this.gameMode] = Convert.ToInt32(gameMode.GetAttribute("highestScore"));
						bl=true;
					}//end if
				}//end for
			}//end if user
		}//end file.exit
		return bl;
	}//end GetUserData

	/// <summary>
	/// Always sets rankingNumber from the player at position userIndex in mode modeIndex. It fills
	/// the name and score, and returns true, only when that ranking equals the one asked for.
	/// Scanning userIndex over 0..userCount-1 with a fixed ranking therefore finds the holders of
	/// that rank. With no players it resets the ranking fields to their defaults.
	/// </summary>
	public bool findUserRanking(int userIndex, int modeIndex, int ranking)
	{
		bool bl = false;
		if (File.Exists(userDataFile))
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(userDataFile);
			XmlNode root= xmlDoc.DocumentElement;
			XmlNode allUsers = root.FirstChild;
			if (allUsers.HasChildNodes)
			{
				XmlElement subUser = (XmlElement)allUsers.ChildNodes[userIndex];
				XmlElement gameMode = (XmlElement)subUser.ChildNodes[modeIndex];
				rankingNumber = Convert.ToInt32(gameMode.GetAttribute("ranking"));
				if (rankingNumber == ranking)
				{
					rankingUserName = subUser.GetAttribute("name");
					rankingHighestScore = Convert.ToInt32(gameMode.GetAttribute("highestScore"));
					bl = true;
				}
			}else
			{
				rankingUserName = string.Empty;
				rankingNumber = 1;
				rankingHighestScore = 0;
			}//end if has user
		}//end file.exit
		return bl;
	}//end findUserRanking
}
