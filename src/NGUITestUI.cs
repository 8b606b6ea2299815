/*
 * On each left-button release, casts a main-camera ray through the cursor, up to 100 units,
 * against layer 5 only, and warns on a hit; OnClick just logs.
 */
using UnityEngine;

public class NGUITestUI : MonoBehaviour {
    RaycastHit hit;
    LayerMask mask = 1 << 5;
    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if(Physics.Raycast(ray,out hit , 100 , mask))
            {
                Debug.LogWarning("Hit something");
            }
        }
	}
    public void OnClick()
    {
        Debug.Log("NGUI click.");
    }
}
