using System;
[Serializable]
public class GameControl
{
	public const string BEST_SCORE_KEY = "BestScore";
	public const string COINS_KEY = "Coins";
	public const string PLAYER_NAME_KEY = "PlayerName";
	public const string PLAYER_EXISTS_KEY = "PlayerExists";
	public const string GAME_BESTSCORE_KEY = "GameBestScore";
	public const string GAME_BESTSCORED_PLAYER_KEY = "GameBestScoredPlayer";

	/// <summary>
	/// The name of the player's bike object: HayabusaBike, HayabusaBikeBlue, HarleyVRodDef or HarleyVRodRed.
	/// </summary>
	public static string PlayerBike = "HayabusaBike";
	public static bool isBoosted = false;
	public static int score = 0;
	public static int coins = 0;

	/// <summary>
	/// The speed limit that boosting gives the bike; 0 while it has none.
	/// </summary>
	public static float SpeedLimit = 0;

	[System.NonSerialized]
	private static GameControl instance;

	public bool isCrashed = false;
	public bool VolumeOn = true;

	private GameControl()
	{
	}

	public static GameControl GetInstance()
	{
		if (instance == null)
		{
			instance = new GameControl();
		}
		return instance;
	}

	/// <summary>
	/// A pickup is one point, whatever it pays.
	/// </summary>
	public virtual void AddScore()
	{
		score++;
	}

	public virtual void AddCoins(int dollars)
	{
		coins += dollars;
	}

	/// <summary>
	/// A new game's data: score, coins, crash and boost cleared, and the speed limit back.
	/// </summary>
	public static void ResetGameData()
	{
		score = 0;
		coins = 0;
		isBoosted = false;
		SpeedLimit = 0;
		GetInstance().isCrashed = false;
	}

	public static void SetSpeedLimits(float limit)
	{
		SpeedLimit = limit;
	}
}
