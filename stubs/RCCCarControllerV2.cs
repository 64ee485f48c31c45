// Stand-in for the car-controller asset's car controller: no physics here, so speed is what the
// host's `drive` command sets as driving would.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour {
    public float speed;
}
