using UnityEngine;

public class ArrowLookAt : MonoBehaviour {

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        // Finds the delivery point by name each frame, so the arrow follows it when it moves.
        transform.LookAt(GameObject.Find("DeliveryPoint").transform);
    }
}
