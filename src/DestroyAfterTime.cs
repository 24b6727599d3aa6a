/*
 * Fades a sprite's alpha linearly from 1 to 0 over time seconds, then destroys the object when the
 * fade ends.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
    public float time;
    public SpriteRenderer sprite;
    float t;
    void Start()
    {
        sprite.sortingOrder = (int)(-(transform.position.y) * 100f);
        Destroy(gameObject, time);
        t = time;
    }
    private void Update()
    {
        t -= Time.deltaTime;
        sprite.color = new Color(1, 1, 1, t/time);
    }
}
