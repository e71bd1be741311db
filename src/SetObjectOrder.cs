using UnityEngine;

public class SetObjectOrder : MonoBehaviour {

    public string sortingLayerName;
    public int orderInLayer;

    // Use this for initialization
    void Start()
    {
        GetComponent<Renderer>().sortingLayerName = sortingLayerName;
        GetComponent<Renderer>().sortingOrder = orderInLayer;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
