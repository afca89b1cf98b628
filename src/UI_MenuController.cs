/*
 * Switches menu screens by state. Each Panel lists the objects that belong to one GameState, and
 * SetGameState turns on the objects of matching panels and turns off the rest, skipping null
 * entries. A loading canvas stays up from Awake until the ad init listener fires.
 */
using UnityEngine;

public class UI_MenuController : MonoBehaviour
{

	public enum GameState
	{
		menu = 0,
		shop,
        difficult,
    }

	public GameState state;
	
	[System.Serializable]
	public class Panel
	{
		public GameState state;
		public GameObject[] gameObjects;
		public Vector2 initialSize;
	}

	public Panel[] panels;

	[SerializeField] private GameObject canvasLoading;
	
	private void Awake()
	{
		canvasLoading.SetActive(true);
		GBNHZinit.AddOnLoadListener(OnLoad);
		SetGameState(GameState.menu);
	}

	private void OnLoad(bool ok)
	{
      	canvasLoading.SetActive(false);
	}

	private void OnDestroy()
	{
		GBNHZinit.RemoveOnLoadListener(OnLoad);
	}
	
	public void OpenShop()
	{
		SetGameState(GameState.shop);
	}
	
	public void OpenMenu()
	{
		SetGameState(GameState.menu);
	}

	public void OpenDifficult()
	{
		SetGameState(GameState.difficult);
	}
	
	public void SetGameState(GameState _state)
	{
		state = _state;
		// An object listed in several panels ends up with the setting from the last panel that
		// lists it.
		foreach (var t in panels)
		{
			foreach (var obj in t.gameObjects)
			{
				if(obj!=null)
					obj.SetActive(t.state == state);
			}
		}
	}
}
