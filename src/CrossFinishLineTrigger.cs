using UnityEngine;

public class CrossFinishLineTrigger : MonoBehaviour
{
    bool isTrigger;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerEnter(Collider other)
    {
        // Guards a second OnTriggerEnter in the same physics step, because Destroy only takes
        // effect at the end of the frame.
        if (isTrigger) return;
        if (other.gameObject.layer == Layer.Player)
        {
            isTrigger = true;
            SceneControl.Instance.CrossFinishLine();
            Destroy(gameObject);

        }
    }
}
