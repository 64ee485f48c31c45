// Stand-in for the car-controller asset's follow camera: a plain behaviour that vehcile enables and
// disables; nothing is rendered here, so it does no following.
using UnityEngine;

public class RCCCarCamera : MonoBehaviour {
}
