using UnityEngine;

public class LayerText : MonoBehaviour
{
    public int SortLayer;
    public int SortingLayerID;
    // Use this for initialization
    void Start()
    {
        // Needs a Renderer on the same object; SortLayer sets the order within the layer.
        Renderer rend = gameObject.GetComponent<Renderer>();
        rend.sortingOrder = SortLayer;
        rend.sortingLayerID = SortingLayerID;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
