/*
 * Drives one crowd figure that follows a shared target transform. FixedUpdate steps the figure
 * toward the target plus a random offset taken from the target's circle collider, and re-rolls
 * that offset every r_wait seconds. A controller toggles move, calls StartMove and EndMove to set
 * the animator speed, and calls X_set to flip the sprite. Sorting order is recomputed from height
 * so that lower figures draw in front, and destroying the figure spawns a Corpse copy.
 */
using UnityEngine;

public partial class Citizen : MonoBehaviour
{
    public bool Is_Mob;
    public Transform targret_move;
    public GameObject Area;
    public Vector2 targret_random_in;
    public GameObject Corpse;
    public float speed;
    public Animator anim;
    public bool move;
    public bool figth;
    public SpriteRenderer sprite;
    float t;
    float t_figth;
    float r_wait;
    [Space(10f)]
    public Sprite[] fx;
    void Start()
    {
        RandomPos();
        r_wait = Random.Range(1.1f, 4.5f);
        // Sorting order grows as y falls: y = -1.23 gives 123, so figures lower on screen draw on
        // top.
        sprite.sortingOrder = (int)(-(transform.position.y) * 100f);
    }
    public void StartAttack(bool b)
    {
        anim.SetBool("Attack", b);
    }
    public void StartMove()
    {
        anim.SetFloat("speed", speed + Random.Range(-1f, 1f));
        // Resetting t restarts the countdown to the next offset re-roll.
        t = 0;
    }
    public void EndMove()
    {
        anim.SetFloat("speed", 0);
    }
    public void Punch()
    {
        Collider2D[] col = Physics2D.OverlapCircleAll(transform.position, .5f);
        for (int i = 0; i < col.Length; i++)
        {
            if (col[i].gameObject.tag == "Player" || col[i].gameObject.tag == "Bot")
            {
                // The collider whose object is Area is skipped, so only other Player or Bot
                // objects within 0.5 units trigger the punch.
                if (col[i].gameObject != Area)
                {
                    anim.SetTrigger("punch");
                }
            }
        }
    }
    public void X_set(bool b)
    {
        sprite.flipX = b;
    }
    public void RandomPos()
    {
        // The offset is drawn from a square of side 2r around the target, so it can land in the
        // corners outside the circle.
        float cr = targret_move.GetComponent<CircleCollider2D>().radius;
        targret_random_in = new Vector2(Random.Range(-cr, cr), Random.Range(-cr, cr));
    }
    public void Fx(int i)
    {
        GameObject capa = new GameObject("fx");
        capa.transform.position = transform.position + new Vector3(0f, .35f, 0f);
        capa.transform.parent = transform;
        SpriteRenderer rendersprite = capa.AddComponent<SpriteRenderer>();
        rendersprite.sprite = fx[i];
        rendersprite.sortingOrder = sprite.sortingOrder;
        // The effect object is parented to the figure and removed after 2 seconds.
        Destroy(capa, 2);
    }
    private void OnDestroy()
    {
        Instantiate(Corpse, transform.position, Corpse.transform.rotation);
    }
    void FixedUpdate()
    {
        if (!Is_Mob)
        {
            if (move)
            {
                // Mobs never walk here. Others move toward target plus offset at 1.5 times speed
                // units per second.
                transform.position = Vector2.MoveTowards(transform.position,targret_move.position + new Vector3(targret_random_in.x, targret_random_in.y), Time.deltaTime * (speed * 1.5f));
                sprite.sortingOrder = (int)(-(transform.position.y) * 100f);
                t += Time.deltaTime;
                if (t> r_wait)
                {
                    RandomPos();
                    t = 0;

                }
            }
        }

    }
}
