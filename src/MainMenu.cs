/*
 * Menu buttons that each load one named scene: the game, the debug menu, or an ad test.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
	void Awake()
	{

	}
	
	public void LoadWaitAndShoot()
	{
		Application.LoadLevel("Game");
	}
	
	public void LoadDebug()
	{
		Application.LoadLevel("Debug");
	}
	
	public void LoadVungleTest()
	{
		Application.LoadLevel ("VungleCombo");
	}
}
