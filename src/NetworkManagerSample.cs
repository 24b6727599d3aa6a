using UnityEngine;
using UnityEngine.Networking;

public class NetworkManagerSample : NetworkManager
{
	public override void OnStartServer()
	{
		base.OnStartServer();
		for (int i = 0; i < this.BotNames.Length; i++)
		{
			// Bots start 3 units from the centre, evenly round a circle. The index is the bot's colour,
			// an index into its banner sprites.
			Vector3 position = Quaternion.AngleAxis(360f * i / this.BotNames.Length, Vector3.forward) * new Vector3(3f, 0f, 0f);
			GameObject bot = UnityEngine.Object.Instantiate<GameObject>(this.bot_pref, position, this.bot_pref.transform.rotation);
			NetworkServer.Spawn(bot);
			bot.GetComponent<Bot>().StartBot(i, this.BotNames[i]);
		}
	}

	public void CheckToWin()
	{
		// A falling crowd untags itself before this runs, so only crowds still in the game count.
		GameObject[] bots = GameObject.FindGameObjectsWithTag("Bot");
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		if (bots.Length + players.Length == 1 && players.Length == 1)
		{
			GameObject.Find("GUI").GetComponent<GameGUI>().ActiveGUI("Win", false);
		}
	}

	public GameObject bot_pref;

	public string[] BotNames;
}
