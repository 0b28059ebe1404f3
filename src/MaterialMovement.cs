using UnityEngine;

public class MaterialMovement : MonoBehaviour {

    public Material arrowBallMaterial;

    float offset_Y;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // The offset grows without bound. With a repeating texture it scrolls down one texture per
        // second on every renderer sharing this material.
        offset_Y += Time.deltaTime;
        arrowBallMaterial.mainTextureOffset = Vector2.down * offset_Y;
    }
}
