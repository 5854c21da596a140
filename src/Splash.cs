/*
 * After one frame, spawns the Logo prefab at x 20 and hands it this object as the loading object
 * it slides away.
 */
using UnityEngine;
using System.Collections;

/**
 * 게임로고 UI 및 Audio 체크 클래스.
 * 
 * @date 2014/08/21
 */
public class Splash : MonoBehaviour {
	void Start () {
		StartCoroutine(coLoadLogo());
	}
	
	private IEnumerator coLoadLogo() {
		yield return null;
		GameObject obj = (GameObject) Instantiate(Resources.Load("UI/Logo", typeof(GameObject)));
		obj.transform.localPosition = new Vector3(20,0, 0);
		obj.GetComponent<Logo>().loading = gameObject;
	}
	
	public void progress(float val) {
	}
}
