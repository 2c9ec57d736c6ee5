using UnityEngine;

/// <summary>
/// Empty behaviour; attaching it adds no work of its own.
/// </summary>
public class WorldOutline : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
