/*
 * Switches the car's camera between the RCCCarCamera follow script and three fixed viewpoints, and
 * reacts to the car's collisions and parking zones. Each frame, gamemanager.instance.index picks
 * the camera mode. A collision while moving fails the level, spawns hit particles and makes the
 * struck object blink. Entering or leaving a "Finish" trigger swaps that zone's two child visuals
 * and shows, or hides and resets, the parking picture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
public class vehcile : MonoBehaviour
{
    int hit;
    public GameObject light;
    public Material collideMaterial;
    public GameObject PositionOne;
    public GameObject PositionTwo;
    public GameObject PositionThree;
    public GameObject camera;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Index 0 gives control back to RCCCarCamera. Indices 1 and 2 disable it and ease the
        // camera toward a fixed viewpoint instead.
        if (gamemanager.instance.index == 0)
        {
            camera.GetComponent<RCCCarCamera>().enabled = true;
        }
        else
        {
            if (gamemanager.instance.index == 1)
            {
                // Even levels use PositionThree and odd levels use PositionOne, so level 4 gives 4
                // % 2 == 0 and selects PositionThree.
                if (MainMenu.currentlevel % 2 == 0)
                {
                    camera.GetComponent<RCCCarCamera>().enabled = false;
                    // Each frame covers a deltaTime*10 share of the remaining gap, about 0.17 at
                    // 60 fps, so the camera eases in ever closer. Lerp clamps the factor to 1 on
                    // long frames.
                    camera.transform.position = Vector3.Lerp(camera.transform.position, PositionThree.transform.position, Time.deltaTime * 10f);
                    camera.transform.rotation = Quaternion.Lerp(camera.transform.rotation, PositionThree.transform.rotation, Time.deltaTime * 10f);
                }
                else
                {
                    camera.GetComponent<RCCCarCamera>().enabled = false;
                    camera.transform.position = Vector3.Lerp(camera.transform.position, PositionOne.transform.position, Time.deltaTime * 10f);
                    camera.transform.rotation = Quaternion.Lerp(camera.transform.rotation, PositionOne.transform.rotation, Time.deltaTime * 10f);
                }

            }

            if (gamemanager.instance.index == 2)
            {
                camera.GetComponent<RCCCarCamera>().enabled = false;
                camera.transform.position = Vector3.Lerp(camera.transform.position, PositionTwo.transform.position, Time.deltaTime * 10f);
                camera.transform.rotation = Quaternion.Lerp(camera.transform.rotation, PositionTwo.transform.rotation, Time.deltaTime * 10f);
            }


        }
    }

    void OnTriggerStay(Collider obj)
    {
        
        
    }
    void OnCollisionEnter(Collision obj)
    {
        
        // Hits count only while speed is positive; at zero or below the collision is ignored.
        if (GetComponent<RCCCarControllerV2>().speed > 0)
        {
            // Only an obstacle with a renderer that is not already showing collideMaterial starts to blink.
            MeshRenderer meshRenderer = obj.gameObject.GetComponent<MeshRenderer>();
            if (meshRenderer && meshRenderer.material != collideMaterial)
                StartCoroutine(blink(obj.gameObject, meshRenderer.material));
            gamemanager.instance._levelfail();
            // One hit particle is spawned at each contact point, at the car's rotation.
            foreach(ContactPoint contact in obj.contacts)
            {
                print(contact.thisCollider.name + " hit " + contact.otherCollider.name);
                Instantiate(gamemanager.instance.HitParticle, contact.point, transform.rotation);
                Debug.DrawRay(contact.point, contact.normal, Color.white);
            }
        }
    }

    void OnTriggerEnter(Collider parking)
    {
        if (parking.tag == "Finish")
        {
            // Child 0 is hidden and child 1 shown while the car is inside; OnTriggerExit reverses
            // this.
            parking.transform.GetChild(0).gameObject.SetActive(false);
            parking.transform.GetChild(1).gameObject.SetActive(true);
            gamemanager.instance.parkpic.gameObject.SetActive(true);
        }
    }
    void OnTriggerExit(Collider parking)
    {
        if (parking.tag == "Finish")
        {
            parking.transform.GetChild(0).gameObject.SetActive(true);
            parking.transform.GetChild(1).gameObject.SetActive(false);

            gamemanager.instance.parkpic.gameObject.SetActive(false);

            // The fill of the picture's first child Image is reset to 0, so it starts empty the
            // next time the picture is shown.
            gamemanager.instance.parkpic.transform.GetChild(0).GetComponent<Image>().fillAmount = 0;
        }

    }

    /// <summary>
    /// Alternates the object's material between collideMaterial and the original every half second,
    /// with no exit condition. It runs until this component's GameObject is deactivated or
    /// destroyed.
    /// </summary>
    IEnumerator blink(GameObject obj, Material mat)
    {
        while (true)
        {
            obj.GetComponent<MeshRenderer>().material = collideMaterial;
            yield return new WaitForSeconds(.5f);
            obj.GetComponent<MeshRenderer>().material = mat; 
            yield return new WaitForSeconds(.5f);
        }
    }
}
