/*
 * Starts a normal game, then closes this menu and opens the in-game menu.
 */
using Audio;
using UnityEngine;


public class GameStartMenuUIRoot : BaseView
{
	public void StartGame()
	{
		SingletonUnity<GameController>.Instance.StartNormalGame();

		CloseUI(()=>{
			SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.GameMenuUIRoot, null, null);
		});


	}
}
