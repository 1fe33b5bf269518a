/*
 * Clones each of two prefabs once and keeps the clones across scene loads; the static isClone
 * flags stop later Awake calls from duplicating them.
 */
using UnityEngine;

public class UnDestroy : MonoBehaviour {
	public GameObject[] DontDestroy=new GameObject[2];
	GameObject[] clone=new GameObject[2];
	public static bool[] isClone=new bool[2];
	
	void Awake () {
		for(int i=0;i<2;i++){
			if(!isClone[i]){
				clone[i]=Instantiate(DontDestroy[i],DontDestroy[i].transform.position,DontDestroy[i].transform.rotation)as GameObject;
				DontDestroyOnLoad(clone[i]);
				isClone[i]=true;
			}
		}
	}
}
