using UnityEngine;

/// <summary>
/// Holds the game's lasting parts on its own GameObject and finds the loaded game level's rules and menu.
/// </summary>
public class Manager : Singleton<Manager>
{
	public GameModelProvider gameProvider;
	public SoundManager SoundManager;
	public Appwarp appwarp;
	public GPGTBMultiplayerEventListener GPGTBMultiplayerEventListener;
	public string menuToolKitStr = string.Empty;

	public GameRules gameRules { get { return (GameRules)FindObjectOfType(typeof(GameRules)); } }
	public InGameMenu InGameMenuOb { get { return (InGameMenu)FindObjectOfType(typeof(InGameMenu)); } }
	public float CameraSize { get { return Camera.main.orthographicSize; } }

	void Awake()
	{
		gameProvider = gameObject.AddComponent<GameModelProvider>();
		SoundManager = gameObject.AddComponent<SoundManager>();
		appwarp = gameObject.AddComponent<Appwarp>();
		GPGTBMultiplayerEventListener = gameObject.AddComponent<GPGTBMultiplayerEventListener>();
		gameObject.AddComponent<GPGSEventListener>();
	}

	/// <summary>Picks the interface atlas for the screen.</summary>
	public void getDevice()
	{
		if (Screen.width == 1024 && Screen.height == 768)
			menuToolKitStr = Consts.IPAD;
		else if (Screen.width == 2048 && Screen.height == 1536)
			menuToolKitStr = Consts.IPAD_HD;
		else
			menuToolKitStr = Consts.IPHONE_HD;
	}
}
