/*
 * Start gate of the player select screen. It shows CanPlayNotification while play is possible and
 * loads TransitionLevel when player one presses Submit on keyboard or joystick.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TeamUtility.IO;

public class PlayerSelectTransition : MonoBehaviour
{
	[SerializeField]
	private TankSpriteSelector[] Selectors;

	[SerializeField]
	private string TransitionLevel, MainMenuLevel;

	[SerializeField]
	private GameObject CanPlayNotification;

	/// <summary>
	/// Play needs at least two confirmed selectors and none left active but unconfirmed. Example:
	/// confirmed, confirmed, disabled passes; confirmed, active, disabled fails.
	/// </summary>
	private bool CanPlay()
	{
		int activePlayers = 0;
		foreach (TankSpriteSelector sel in Selectors)
		{
			if (sel.Active && !sel.Confirmed)
			{
				return false;
			}

			if (sel.Confirmed)
			{
				activePlayers++;
			}
		}

		return activePlayers >= 2;
	}

	void Update()
	{
		bool canHostGame = CanPlay();

		CanPlayNotification.SetActive(canHostGame);

		if (canHostGame)
		{
			if (InputManager.GetButtonDown("Submit", PlayerID.One) || InputManager.GetButtonDown("Submit Joystick", PlayerID.One))
            {
				SceneManager.LoadScene(TransitionLevel);
			}
		}
	}

	public void LoadMainMenu()
	{
		SceneManager.LoadScene(MainMenuLevel);
	}
}
