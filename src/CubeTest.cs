using UnityEngine;

public class CubeTest : MonoBehaviour {
    RaycastHit hit;
    /// <summary>
    /// 1 &lt;&lt; 5 is 32, a mask selecting only layer 5, Unity's built-in UI layer.
    /// </summary>
    int mask = 1<<5;
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	    if(Input.GetMouseButtonUp(0)){
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if(Physics.Raycast(ray, out hit, 100, mask)){
                Debug.LogWarning("Hit something");
            }
        }
	}
}
