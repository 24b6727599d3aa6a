/*
 * Moves a projectile on the server only, along its local right axis at speed units per second, and
 * checks a small circle for hits on each physics step. The first collider that is not IgnoreObject
 * and is tagged Player, Bot or Untagged ends the projectile: players and bots take one point of
 * damage, then the projectile is destroyed on all clients.
 */
using UnityEngine;
using UnityEngine.Networking;

public partial class Hasta : NetworkBehaviour
{
    public float speed;
    public GameObject IgnoreObject;
    bool candamage = true;
    void FixedUpdate()
    {
        if (isServer)
        {
            transform.Translate((Vector2.right) * Time.deltaTime*speed);
            if (candamage)
            {
                var cols = Physics2D.OverlapCircleAll(transform.position, 0.1f);
                foreach (var col in cols)
                {
                    if (IgnoreObject != col.gameObject)
                    {
                        if (col.gameObject.tag == "Player")
                        {
                            // The Player tag is on a child collider, so the connection component
                            // is fetched from its parent.
                            col.transform.parent.gameObject.GetComponent<PlayerConnectionObject>().RpcApplyAttack(1);
                            candamage = false;
                            NetworkServer.Destroy(gameObject);
                            break;
                        }
                        else if (col.gameObject.tag == "Bot")
                        {
                            col.gameObject.GetComponent<Bot>().ApplyAttack(1);
                            candamage = false;
                            NetworkServer.Destroy(gameObject);
                            break;
                        }
                        else if (col.gameObject.tag == "Untagged")
                        {
                            candamage = false;
                            NetworkServer.Destroy(gameObject);
                            break;
                        }
                    }
                }
            }
        }
    }
}
