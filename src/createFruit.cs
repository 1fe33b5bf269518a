/*
 * Spawns fruit prefabs in timed batches while the showButton pause flag is off. Every five seconds
 * Update rolls createFruitMode below levelRange. On each spawn tick selectCreateMode maps that
 * mode to one or two spawn edges and a roll limit, and CreateModeFruit either starts a batch (a
 * count and a prefab slot chosen from the roll) or continues the running one. CreatePosition fixes
 * the spawn point and launch impulse for the edge, and CreateFruit instantiates the prefab and
 * hands the edge code and spin direction to its script. setLevel resets levelRange and fruitCount
 * from the GameData level.
 */
using UnityEngine;

public class createFruit : MonoBehaviour {
	/// <summary>
	/// Slots 6, 7 and 8 are the named special prefabs; random picks take slots below fruitCount, so
	/// fruitCount 8 reaches up to slot 7 and 9 reaches all nine.
	/// </summary>
	public GameObject[] fruit = new GameObject[9];
	public const int goldApple = 6;
	public const int hamster = 7;
	public const int ghostWaterMelon = 8;

	private GameObject cloneFruit;

	private float currentTime;
	private float lastTime;

	private float createFruitTime;
	private float time1;
	private float time2 = 2;

	private float currentTime2;
	private float lastTime2;

	private int createFruitMode;
	private int levelRange;

	private Vector3 myVector3;
	private Vector3 topRight;
	private Vector3 leftBottom;

	private Vector3 createPosition;
	private Vector3 createForce;
	private int createPos;

	private int fruitCount = 7;

	private bool isCreating;
	private int number;
	private int index;

	// Use this for initialization
	void Start () {
		isCreating = false;
		number = 0;
		index = 0;

		myVector3.x = 0f;
		myVector3.y = 0f;
		myVector3.z = 0f;

		myVector3.x = Screen.width;
		myVector3.y = Screen.height;
		myVector3.z = 0;
		topRight = Camera.main.ScreenToWorldPoint (myVector3);
		myVector3.x = 0;
		myVector3.y = 0;
		leftBottom = Camera.main.ScreenToWorldPoint (myVector3);

		Physics.gravity = new Vector3 (0f, -20f, 0f);

		currentTime = Time.time;
		lastTime = currentTime;

		createFruitTime = Random.Range (0f, 2f);

		createFruitMode = 0;

		setLevel ();
	}
	
	// Update is called once per frame
	void Update () {
		showButton script = GameObject.Find ("GameObjectScript").GetComponent<showButton> ();
		if (!script.isPause) {
			currentTime2 = Time.time;
			// lastTime2 starts at 0, so the first mode change comes once Time.time reaches 5
			// seconds. Clearing isCreating drops any unfinished batch, and the next tick rolls a
			// fresh one.
			if(currentTime2 - lastTime2 >= 5){
				createFruitMode = Random.Range(0,levelRange);
				lastTime2 = currentTime2;
				isCreating = false;
				setLevel();
			}
			currentTime = Time.time;
			if (currentTime - lastTime > createFruitTime) {
				selectCreateMode();
				lastTime = currentTime;
				// time1 and time2 were set in selectCreateMode from isCreating before this tick's
				// spawn, so the gap right after a batch starts is still 0–2 s and later gaps
				// within the batch are 0–0.2 s.
				createFruitTime = Random.Range (time1, time2);

			}
		}
	}

	void CreateFruit(int id){
		int index;
		// An id of 0 means a random slot below fruitCount, so slot 0 is never requested directly.
		if (id == 0) {
			index = Random.Range (0, fruitCount);
		} else {
			index = id;
		}
		

		cloneFruit = Instantiate (fruit [index], createPosition, Quaternion.identity) as GameObject;
		// createPos 1 comes from the left-edge spawn; those fruit get an extra upward push of size
		// -Physics.gravity.y, which is 20 with the gravity set in Start.
		if(createPos == 1){
			myVector3.x = 0f;
			myVector3.y = -Physics.gravity.y;
			myVector3.z = 0f;
			cloneFruit.rigidbody.AddForce (myVector3,ForceMode.Force);
		}
		cloneFruit.rigidbody.AddForce (createForce,ForceMode.Impulse);
		myVector3.x = 0;
		myVector3.y = 0;
		// Integer Range gives -120 to 119; the sign of this angle becomes isForward on the fruit's
		// script.
		myVector3.z = Random.Range(-120,120);
		cloneFruit.transform.localEulerAngles = myVector3;

		// Clones are matched by Instantiate's "(Clone)" name suffix to find which script holds
		// createPos and isForward.
		if(cloneFruit.name == "ghostHead(Clone)"){
			cloneFruit.GetComponent<ghostHead>().createPos = createPos;
			if(myVector3.z >= 0){
				cloneFruit.GetComponent<ghostHead>().isForward = true;
			}else{
				cloneFruit.GetComponent<ghostHead>().isForward = false;
			}
		}else if(cloneFruit.name == "hamster00(Clone)"){
			cloneFruit.GetComponent<hamster>().createPos = createPos;
			if(myVector3.z >= 0){
				cloneFruit.GetComponent<hamster>().isForward = true;
			}else{
				cloneFruit.GetComponent<hamster>().isForward = false;
			}
		}else{
			cloneFruit.GetComponent<hitFruit>().createPos = createPos;
			if(myVector3.z >= 0){
				cloneFruit.GetComponent<hitFruit>().isForward = true;
			}else{
				cloneFruit.GetComponent<hitFruit>().isForward = false;
			}
		}
	}

	void CreateModeFruit(int pos,int max){
		if(!isCreating){
			isCreating = true;
			// Only the listed rolls start special batches, and any other roll gives one random
			// fruit. A roll must be below max to occur: with max 20 only 5, 9, 13 and 17 are
			// reachable, and 98 needs max 100.
			int select = Random.Range(0,max);
			switch(select){
			case 5:
				index = 0;
				number = 4;
				// Narrows random picks to slots 0 to 5 for this batch; setLevel restores
				// fruitCount when number reaches 0.
				fruitCount = 6;
				break;
			case 9:
				index = 0;
				number = 3;
				fruitCount = 6;
				break;
			case 13:
				index = hamster;
				number = 1;
				break;
			case 17:
				index = goldApple;
				number = 1;
				break;
			case 25:
				index = 0;
				number = 5;
				fruitCount = 6;
				break;
			case 32:
				index = ghostWaterMelon;
				number = 1;
				break;
			case 36:
				index = 0;
				number = 4;
				fruitCount = 6;
				break;
			case 46:
				index = hamster;
				number = 2;
				break;
			case 51:
				index = 0;
				number = 5;
				fruitCount = 6;
				break;
			case 54:
				index = 0;
				number = 6;
				fruitCount = 6;
				break;
			case 64:
				index = 0;
				number = 6;
				fruitCount = 6;
				break;
			case 69:
				index = ghostWaterMelon;
				number = 2;
				break;
			case 73:
				index = 0;
				number = 5;
				fruitCount = 6;
				break;
			case 77:
				index = goldApple;
				number = 2;
				break;
			case 85:
				index = hamster;
				number = 2;
				break;
			case 88:
				index = ghostWaterMelon;
				number = 3;
				break;
			case 95:
				index = 0;
				number = 6;
				fruitCount = 6;
				break;
			case 98:
				index = 0;
				number = 5;
				fruitCount = 6;
				break;
			default:
				index = 0;
				number = 1;
				break;
			}
		}

		if(number > 0){
			CreatePosition(pos);
			CreateFruit(index);
			number --;
		}
		if(number == 0){
			isCreating = false;
			setLevel();
		}
	}

	void setLevel(){
		gameData script = GameObject.Find ("GameData(Clone)").GetComponent<gameData> ();
		switch (script.level) {
		case 1:
			levelRange = 20;
			fruitCount = 8;
			break;
		case 2:
			levelRange = 40;
			fruitCount = 9;
			break;
		case 3:
			levelRange = 60;
			fruitCount = 9;
			break;
		case 4:
			levelRange = 80;
			fruitCount = 9;
			break;
		case 5:
			levelRange = 100;
			fruitCount = 9;
			break;
		default:
			levelRange = 20;
			fruitCount = 8;
			break;
		}
	}

	void selectCreateMode(){
		if (!isCreating) {
			time1 = 0;
			time2 = 2;
		} else {
			time1 = 0;
			time2 = 0.2f;
		}
		// Integer Range excludes 4, so pos is 1, 2 or 3.
		int pos = Random.Range(1,4);

		// Each band passes an edge and a roll limit, and with levelRange 20 only the first band
		// occurs. For mode 82 the first call spawns from the bottom; the second, from the left,
		// continues that batch if fruit remain or else starts a new one.
		if(createFruitMode < 20){
			CreateModeFruit(1,20);
		}else if(createFruitMode >= 20 && createFruitMode < 40){
			CreateModeFruit(1,40);
		}else if(createFruitMode >= 40 && createFruitMode < 50){
			CreateModeFruit(2,40);
		}else if(createFruitMode >= 50 && createFruitMode < 60){
			CreateModeFruit(3,50);
		}else if(createFruitMode >= 60 && createFruitMode < 65){
			CreateModeFruit(2,70);
		}else if(createFruitMode >= 65 && createFruitMode < 70){
			CreateModeFruit(3,70);
		}else if(createFruitMode >= 70 && createFruitMode < 80){
			CreateModeFruit(pos,70);
		}else if(createFruitMode >= 80 && createFruitMode < 85){
			CreateModeFruit(1,100);
			CreateModeFruit(2,100);
		}else if(createFruitMode >= 85 && createFruitMode < 90){
			CreateModeFruit(2,100);
			CreateModeFruit(3,100);
		}else if(createFruitMode >= 90 && createFruitMode < 95){
			CreateModeFruit(3,100);
			CreateModeFruit(1,100);
		}else if(createFruitMode >= 95 && createFruitMode < 100){
			CreateModeFruit(pos,100);
		}
	}

	void CreatePosition (int pos){
		// Bottom edge: x within 80% of the width, impulse x pointing back toward the centre line,
		// upward impulse 65–75% of topRight.y. The createPos codes 0, 1 and 2 stand for pos 1, 2
		// and 3.
		if (pos == 1) {
			myVector3.x = Random.Range (leftBottom.x * 0.8f, topRight.x * 0.8f);
			myVector3.y = leftBottom.y;
			myVector3.z = -9;
			createPosition = myVector3;
			if(createPosition.x>0){
				myVector3.x = Random.Range (leftBottom.x * 0.1f, 0);
			}else{
				myVector3.x = Random.Range (0, topRight.x * 0.1f);
			}
			myVector3.y = Random.Range (topRight.y * 0.65f, topRight.y * 0.75f);
			myVector3.z = 0;
			createForce = myVector3;
			createPos = 0;
		} else if (pos == 2) {
			// Left edge, in the band between leftBottom.y and half of it, pushed right; pos 3
			// mirrors this from the right edge.
			myVector3.x = leftBottom.x;
			myVector3.y = Random.Range (leftBottom.y, leftBottom.y * 0.5f);
			myVector3.z = -9;
			createPosition = myVector3;
			myVector3.x = Random.Range (topRight.x * 0.1f, topRight.x * 0.2f);
			myVector3.y = Random.Range (topRight.y * 0.55f, topRight.y * 0.6f);
			myVector3.z = 0;
			createForce = myVector3;
			createPos = 1;
		} else if (pos == 3) {
			myVector3.x = topRight.x;
			myVector3.y = Random.Range (leftBottom.y, leftBottom.y * 0.5f);
			myVector3.z = -9;
			createPosition = myVector3;
			myVector3.x = Random.Range (leftBottom.x * 0.1f, leftBottom.x * 0.2f);
			myVector3.y = Random.Range (topRight.y * 0.55f, topRight.y * 0.6f);
			myVector3.z = 0;
			createForce = myVector3;
			createPos = 2;
		}

	}
}
