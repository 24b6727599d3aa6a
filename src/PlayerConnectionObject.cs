using UnityEngine;
using UnityEngine.Networking;

public class PlayerConnectionObject : NetworkBehaviour
{
	[ClientRpc]
	public void RpcApplyAttack(int c)
	{
		if (this.Count > 0)
		{
			this.Count -= c;
			if (this.Count <= 0)
			{
				// The crowd is untagged as a falling bot is, so tag searches skip it.
				foreach (Transform child in base.transform)
				{
					if (child.gameObject.tag == "Player")
					{
						child.gameObject.tag = "Untagged";
					}
				}
				GameGUI gui = GameObject.Find("GUI").GetComponent<GameGUI>();
				gui.ActiveGUI("Lose", false);
				// The place is one behind the crowds still in the game.
				gui.SetPlace(GameObject.FindGameObjectsWithTag("Bot").Length + GameObject.FindGameObjectsWithTag("Player").Length + 1);
			}
		}
	}

	public int Count;
}
