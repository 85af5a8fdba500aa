/*
 * Loads the scene at build index 1 as soon as this object wakes.
 */
using UnityEngine;

public class LoadMainMenu: MonoBehaviour {
	
	void Awake()
	{
		Application.LoadLevel(1);
	}
}
