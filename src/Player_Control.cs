/*
 * The four tap buttons. Each one judges a tap of its kind for a player through the play controller
 * on the same object: MainGameControl in MainGame, MultiGameControl in MultiGame.
 */
using UnityEngine;

public class Player_Control : MonoBehaviour
{
	public void Button_SmallRed(int player)
	{
		Tap(player, 1);
	}

	public void Button_SmallBlue(int player)
	{
		Tap(player, 2);
	}

	public void Button_BigRed(int player)
	{
		Tap(player, 3);
	}

	public void Button_BigBlue(int player)
	{
		Tap(player, 4);
	}

	private void Tap(int player, int TouchType)
	{
		MainGameControl main = GetComponent<MainGameControl>();
		if (main != null)
		{
			main.CheckHitTempo(player, TouchType);
		}
		else
		{
			GetComponent<MultiGameControl>().CheckHitTempo(player, TouchType);
		}
	}
}
