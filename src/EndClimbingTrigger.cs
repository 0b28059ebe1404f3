using UnityEngine;

public class EndClimbingTrigger : MonoBehaviour {
    // Use this for initialization
    void Start()
    {

    }
    
    // Update is called once per frame
    void Update()
    {

    }    
    void OnTriggerEnter(Collider col)
    {
        // This has no one-shot guard, so every entry by a Player-layer collider calls EndClimbing
        // again.
        if (col.gameObject.layer == Layer.Player)
        {
            PlayerController.Instance.EndClimbing();
        }
    }
}
