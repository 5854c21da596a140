using UnityEngine;


/**
 * 페이스 북 메시지 보내보내기 클래스
 * 
 * @date 2014/08/21
 */
public class FacebookButton : MonoBehaviour {
	
	/// <summary>
	/// Opens the studio page in the platform browser.
	/// </summary>
	private void onClick() {
		Application.OpenURL("https://www.facebook.com/examplestudio");
	}
}
