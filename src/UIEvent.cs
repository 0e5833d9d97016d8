/*
 * Handles UI events for the lobby, the credits popup, the skill panel and scene changes. It does
 * this by toggling objects held on the StaticData, StaticData2, PlayerSelecter and
 * StaticObjectBridge singletons. Coroutines delay the second half of each transition. Scene loads
 * choose between lobby and tutorial from a saved flag, or wait for a fade to finish.
 */
using UnityEngine;
using System.Collections;

public class UIEvent : MonoBehaviour {

	
	void Start () {
		
	}

	void Update () {
	
	}
	void EndHit()
	{
		
	}

	void EnableTouch()
	{
		StaticData2.instance.InLobbyButton.gameObject.active = true;
	}

	void LogoTouch(GameObject obj)
	{
		StaticData2.instance.InLobbyButton.gameObject.active = false;
		StaticData2.instance.FadeOut.gameObject.active = true;
	}

	void Exit(GameObject obj)
	{
		Application.Quit();
	}
	
	void PopCredits(GameObject obj)
	{
		obj.gameObject.active = false;

		for(int a = 0; a < StaticData.instance.lobbyButtons.Count; ++a)
		{
			StaticData.instance.lobbyButtons[a].gameObject.active = false;
		}

		for(int a = 0; a < PlayerSelecter.instance.listPlayers.Count; ++a)
		{
			PlayerSelecter.instance.listPlayers[a].gameObject.active = false;
		}

		StaticData.instance.PopupCredits.gameObject.active = true;
		StaticData.instance.PopupCredits.SetAppear();
		StaticData.instance.PopupCredits.SetColliders(true);

		// The close button appears only after a one-second wait, once the popup has begun to
		// appear.
		StartCoroutine(waitStartCredits());
	}

	IEnumerator waitStartCredits()
	{
		yield return new WaitForSeconds(1.0f);

		StaticData.instance.CreditsBtn.gameObject.active = true;
	}
	
	void CloseCredits(GameObject obj)
	{
		StartCoroutine(waitCloseCredits());

		// The close button is hidden straight away. By the time StartCoroutine returns, the
		// coroutine has already run up to its wait, hiding the popup and showing the players
		// again.
		StaticData.instance.CreditsBtn.gameObject.active = false;
	}

	IEnumerator waitCloseCredits()
	{
		StaticData.instance.PopupCredits.SetDisappear();
		StaticData.instance.PopupCredits.SetColliders(false);

		for(int a = 0; a < PlayerSelecter.instance.listPlayers.Count; ++a)
		{
			PlayerSelecter.instance.listPlayers[a].gameObject.active = true;
		}
		PlayerSelecter.instance.Reset();

		yield return new WaitForSeconds(0.5f);

		for(int a = 0; a < StaticData.instance.lobbyButtons.Count; ++a)
		{
			StaticData.instance.lobbyButtons[a].gameObject.active = true;
		}


		StaticData.instance.PopupCredits.gameObject.active = false;
	}

	public void GoLobby()
	{
		int tutorial = PlayerPrefs.GetInt("TUTORIAL", 0);

		// Only a saved TUTORIAL value of 1 goes to the lobby. A missing key reads as 0 and sends
		// the player to the tutorial.
		if(tutorial == 1)
		{
			Application.LoadLevel("lobby");
		}
		else
		{
			Application.LoadLevel("tutorial");
		}
	}

	public void GoTutorlal()
	{
		Application.LoadLevel("tutorial");
	}

	public void GoGame()
	{
		Application.LoadLevel("Game");
	}

	public void GoLogo2()
	{
		Application.LoadLevel("Logo2");
	}
	
	void InGame(GameObject obj)
	{
		StaticData.instance.FadeOut.gameObject.active = true;
		
		
		StartCoroutine(waitInGame());
	}
	
	IEnumerator waitInGame()
	{
		// Polls every frame until the fade's TweenColor disables itself, then loads the game.
		while(StaticData.instance.FadeOut.GetComponent<TweenColor>().enabled)
			yield return null;
		
		Application.LoadLevel("Game");
	}

	void SkillIcon(GameObject obj)
	{
		// The clicked icon's name must be a number from 0 to 3 to index the four skill slots. Any
		// other name makes int.Parse throw or the index go out of range.
		int skillIndex = int.Parse(obj.name);
		for(int a = 0; a < 4; ++a)
		{
			StaticObjectBridge.instance.listSelectSkill[a].gameObject.active = false;
			StaticObjectBridge.instance.listSkillUpBTN[a].gameObject.active = false;
		}
		StaticObjectBridge.instance.listSelectSkill[skillIndex].gameObject.active = true;
		StaticObjectBridge.instance.listSkillUpBTN[skillIndex].gameObject.active = true;

		// The three content labels copy the texts stored on the chosen button's Values component.
		StaticObjectBridge.instance.labelContent1.text = StaticObjectBridge.instance.listSkillUpBTN[skillIndex].gameObject.GetComponent<Values>().strValue1;
		StaticObjectBridge.instance.labelContent2.text = StaticObjectBridge.instance.listSkillUpBTN[skillIndex].gameObject.GetComponent<Values>().strValue2;
		StaticObjectBridge.instance.labelContent3.text = StaticObjectBridge.instance.listSkillUpBTN[skillIndex].gameObject.GetComponent<Values>().strValue3;
	}

	
	IEnumerator WaitLevelUP()
	{
		StaticObjectBridge.instance.LevelUpRoot.SetColliders(false);

		// The time scale is restored first because WaitForSeconds follows scaled time and could
		// not finish while it is 0.
		Time.timeScale = 1;
		yield return new WaitForSeconds(1.0f);
		StaticObjectBridge.instance.LevelUpRoot.gameObject.active = false;
	}

}
