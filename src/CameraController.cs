using UnityEngine;

public class CameraController : MonoBehaviour {

    private Camera cam;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
