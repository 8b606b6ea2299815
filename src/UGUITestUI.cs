/*
 * On each left-button release, casts a 2D ray from the main camera's screen-point ray, with
 * unlimited distance, against layer 5 only, and warns on a hit; OnUGUIClick just logs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UGUITestUI : MonoBehaviour {

    RaycastHit2D hit;
    int mask = 1 << 5;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            hit = Physics2D.Raycast(ray.origin, ray.direction, Mathf.Infinity, mask);
            if (hit.collider)
            {
                Debug.LogWarning("Hit something");
            }
        }
	}

    public void OnUGUIClick()
    {
		Debug.LogFormat("UGUI Click");
    }
}
