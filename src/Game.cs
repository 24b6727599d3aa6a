/*
 * Controls the player's crowd. Start spawns the Area body and one citizen. While InGame, each
 * frame destroys objects named "mob" within 0.7 units of Area and adds a new citizen for each. A
 * one-finger swipe sets a normalized direction that moves Area and faces every citizen left or
 * right, and a short raycast against mask marks obstacles. The once and once_x flags make the
 * start/stop and flip calls fire only when state changes, not every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Game : MonoBehaviour
{
    public Rigidbody2D Area;
    public float swipeDistVertical;
    public GameObject area_pref;
    public GameObject sold_pref;
    public Vector2 startPos;
    public Vector2 NowPos;
    public Vector2 direction;
    [Space(10f)]
    bool once;
    bool once_x;
    public LayerMask mask;
    public bool CanMove;
    public bool Obstacle;
    public bool InGame;
    [Space(10f)]
    public List<Citizen> citizen = new List<Citizen>();
    private void Start()
    {
        Area = Instantiate(area_pref, transform.position, area_pref.transform.rotation).GetComponent<Rigidbody2D>();
        // Z is forced to 0 so the body lies on the 2D plane whatever depth the spawner has.
        Area.transform.position = new Vector3(Area.transform.position.x, Area.transform.position.y, 0);
        // Passing null spawns the first citizen without destroying anything.
        Add(null);
    }
    public void Add(GameObject c)
    {
        if (c != null)
        {
            Destroy(c);
        }
        // New citizens appear at Area's position and take Area as their follow target.
        GameObject capa = Instantiate(sold_pref, Area.transform.position, sold_pref.transform.rotation);
        Citizen c_citizen = capa.GetComponent<Citizen>();
        c_citizen.targret_move = Area.transform;
        citizen.Add(c_citizen);
        // From the second figure on, state is copied from the first; the first keeps prefab defaults.
        if (citizen.Count > 1)
        {
            c_citizen.move = citizen[0].move;
            if (citizen[0].move)
            {
                c_citizen.StartMove();
            }
            c_citizen.speed = citizen[0].speed;
            c_citizen.sprite.flipX = citizen[0].sprite.flipX;
        }
    }
    void Update()
    {
        if (InGame)
        {
            Collider2D[] col = Physics2D.OverlapCircleAll(Area.transform.position, .7f);
            for (int i = 0; i < col.Length; i++)
            {
                print(col[i].gameObject.name);
                // Mobs are matched by object name, not by tag.
                if (col[i].gameObject.name == "mob")
                {
                    Add(col[i].gameObject);
                }
            }
            if (CanMove)
            {
                Area.MovePosition(Area.position + direction * Time.deltaTime);
                // Movement is judged from the body's reported velocity against a 0.1 threshold,
                // and an obstacle ahead counts as stopped.
                Vector2 velocity = Area.GetRelativePointVelocity(Area.transform.position);
                if (velocity.magnitude > .1f && !Obstacle)
                {
                    // once stops StartMove from being repeated each frame; it clears when speed
                    // drops to 0.1 or below, or when an obstacle is hit.
                    if (!once)
                    {
                        for (int i = 0; i < citizen.Count; i++)
                        {
                            citizen[i].move = true;
                            citizen[i].StartMove();
                        }
                        once = true;
                    }
                }
                else
                {
                    if (once)
                    {
                        for (int i = 0; i < citizen.Count; i++)
                        {
                            citizen[i].move = false;
                            citizen[i].EndMove();
                        }
                        once = false;
                    }
                }
            }
        }



        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                startPos = touch.position;
            }
            // This is the full drag distance, not only vertical: a drag of (30, 40) gives 50.
            swipeDistVertical = (new Vector3(touch.position.x, touch.position.y, 0) - new Vector3(startPos.x, startPos.y, 0)).magnitude;
            NowPos.y = touch.position.y - startPos.y;
            NowPos.x = touch.position.x - startPos.x;

            // Dragging right unflips the sprites; dragging left, or straight up or down (x = 0),
            // flips them.
            if (NowPos.x > 0)
            {
                if (!once_x)
                {
                    for (int i = 0; i < citizen.Count; i++)
                    {
                        citizen[i].X_set(false);
                    }
                    once_x = true;
                }
            }
            else
            {
                if (once_x)
                {
                    for (int i = 0; i < citizen.Count; i++)
                    {
                        citizen[i].X_set(true);
                    }
                    once_x = false;
                }

            }

            Vector2 swipe = touch.position - startPos;
            // Only the drag's direction counts: (30, 40) becomes (0.6, 0.8), so Area moves one
            // unit per second whatever the drag length.
            direction = swipe.normalized;


            // The ray starts 0.52 units ahead of Area's center and checks 0.05 units further. A
            // hit sets Obstacle, which only stops the walk animation; MovePosition still runs.
            RaycastHit2D hit = Physics2D.Raycast(
                Area.transform.position + (Vector3)direction * .52f,
                direction,
                .05f,
                mask);
            Debug.DrawRay(Area.transform.position + (Vector3)direction * .52f, direction * .05f);
            if (hit)
            {
                Obstacle = true;
            }
            else
            {
                Obstacle = false;
            }
            // Lifting the finger gives each citizen a new offset and zeroes direction, which stops
            // Area.
            if (touch.phase == TouchPhase.Ended)
            {
                for (int i = 0; i < citizen.Count; i++)
                {
                    citizen[i].RandomPos();
                }
                direction = Vector2.zero;
            }
        }
    }
}
