/*
 * Runs a level scene. It enables the chosen car and level layout, and puts the Player-tagged
 * object at the level's start transform. The level ends when a parking fill image completes or
 * when _levelfail is called. Completion freezes the player's body, spawns a star effect, awards
 * coins, records progress and shows the complete panel three seconds later. Buttons that leave the
 * scene reset Time.timeScale to 1, because pausing sets it to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class gamemanager : MonoBehaviour
{
    public GameObject parkpic;
    public GameObject levels;
    public GameObject postions;
    public GameObject cars;
    public GameObject stars;
    public GameObject Pausepanel;
    public GameObject Levelcomplete;
    public GameObject levelfail;
    public GameObject hud;
    public static gamemanager instance;
    public GameObject lvl1;
    public GameObject lvl2;

    public int index;

    /// <summary>
    /// Static, so it survives the scene change. Start clears it, and the "next" button sets it
    /// before going back, where MainMenu reads it.
    /// </summary>
    public static bool islevelcomplete;
    // damage particles
    public GameObject HitParticle;

    // Use this for initialization
    void Awake()
    {
        // The child index is MainMenu.currentCar, the index chosen in the garage.
        cars.transform.GetChild(MainMenu.currentCar).gameObject.SetActive(true);
    }

    void Start()
    {

        index = 0;
        islevelcomplete = false;
        // Even levels enable lvl2 and odd levels enable lvl1; for example, level 4 enables lvl2.
        if (MainMenu.currentlevel % 2 == 0)
        {
            lvl2.SetActive(true);
        }
        else
        {
            lvl1.SetActive(true);
        }

        Time.timeScale = 1f;
        instance = this;
        // Level n uses child n - 1 of both levels and postions, so level 1 uses child 0.
        levels.transform.GetChild(MainMenu.currentlevel - 1).gameObject.SetActive(true);

        GameObject.FindGameObjectWithTag("Player").transform.position = postions.transform.GetChild(MainMenu.currentlevel - 1).position;
        GameObject.FindGameObjectWithTag("Player").transform.rotation = postions.transform.GetChild(MainMenu.currentlevel - 1).rotation;
        
        AdsManager.Instance.HideBanner();
    }


    void Update()
    {
        if (parkpic.activeSelf && !(levelfail.activeSelf))
        {
            // The fill grows by 0.25 per second, so it reaches 1 after four seconds while parkpic
            // stays shown and the fail panel stays hidden.
            parkpic.transform.GetChild(0).GetComponent<Image>().fillAmount += Time.deltaTime * 0.25f;
            if (parkpic.transform.GetChild(0).GetComponent<Image>().fillAmount >= 1f)
            {
                // Making the body kinematic stops physics from moving the car after it has parked.
                GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody>().isKinematic = true;
                _levelcomplete();
                parkpic.SetActive(false);
            }
        }
    }

    public void buttons(string btn)
    {
        if (btn == "Resume")
        {

            hud.SetActive(true);
            Pausepanel.SetActive(false);
            Time.timeScale = 1f;

        }
        if (btn == "pause")
        {
            hud.SetActive(false);
            Pausepanel.SetActive(true);
            // A timeScale of 0 also stops deltaTime and Invoke timers, so the fill and the delayed
            // panels wait during the pause.
            Time.timeScale = 0f;
            AdsManager.Instance.ShowBannerAtTop();
            AdsManager.Instance.ShowUnityHeyzappApplovinAdmobStartapp();

        }
        if (btn == "next")
        {
            islevelcomplete = true;
            Time.timeScale = 1f;
            // Goes one scene back in build order, which reverses the +1 used by
            // MainMenu.levelselection.
            Application.LoadLevel(Application.loadedLevel - 1);

        }
        if (btn == "retry")
        {
            Time.timeScale = 1f;
            Application.LoadLevel(Application.loadedLevel);

        }
        if (btn == "home")
        {
            Time.timeScale = 1f;
            Application.LoadLevel(0);

        }
        if (btn == "cameraChange")
        {
            index++;
            // Cycles the index through 0, 1 and 2.
            if (index >= 3)
            {
                index = 0;
            }


        }
    }
    public void _levelfail()
    {
        // The check on the active panel makes repeated calls do nothing after the first one.
        if (!levelfail.activeSelf)
        {
            Invoke("soundDelay", 1f);
            hud.SetActive(false);
            levelfail.SetActive(true);
            Invoke("failads", 1f);
        }
    }
    public void failads()
    {
        AdsManager.Instance.ShowBannerAtTop();
        AdsManager.Instance.ShowUnityHeyzappApplovinAdmobStartapp();
    }

    public void soundDelay()
    {
        AudioSource[] audiosrc = cars.GetComponentsInChildren<AudioSource>();
        foreach (AudioSource source in audiosrc)
        {
            source.enabled = false;
        }
    }

    public void _levelcomplete()
    {
        if (!Levelcomplete.activeSelf)
        {
            AudioSource[] audiosrc = cars.GetComponentsInChildren<AudioSource>();
            foreach (AudioSource source in audiosrc)
            {
                source.enabled = false;

            }
            Instantiate(stars, GameObject.FindGameObjectWithTag("Player").transform.position + new Vector3(0f, 2f, 0f), Quaternion.Euler(-90f, 0f, 0f));
            hud.SetActive(false);
            // Adds 500 coins on every completion, including replays of finished levels.
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + 500);
            // Progress is saved only when the level is higher than the stored value and below 20.
            // Finishing level 5 with 4 stored saves 5, and MainMenu then enables buttons 0 to 5.
            if (MainMenu.currentlevel > PlayerPrefs.GetInt("level"))        //only one level will be unlocked
            {
                if (MainMenu.currentlevel < 20)
                {

                    PlayerPrefs.SetInt("level", MainMenu.currentlevel);
                }
            }

            // The complete panel appears three seconds later, in scaled time.
            Invoke("delay", 3f);

        }
    }
    public void delay()
    {

        Levelcomplete.SetActive(true);
        AdsManager.Instance.ShowBannerAtTop();
        AdsManager.Instance.ShowUnityHeyzappApplovinAdmobStartapp();

    }
    
}
