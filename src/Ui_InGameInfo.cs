using UnityEngine;

/// <summary>
/// The in-game HUD's buttons.
/// </summary>
public class Ui_InGameInfo : MonoBehaviour
{
	public GameObject go_BtnKey;

	// 열쇠를 쓰면 열쇠 버튼을 숨긴다
	public void HideBtnKey()
	{
		go_BtnKey.SetActive(false);
	}
}
