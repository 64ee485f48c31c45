/*
 * Drives the menu scene: the main, quit, car-selection and level-selection panels, a garage that
 * shows one car at a time, buying cars with coins, a sound toggle and starting a level. Progress
 * is kept in PlayerPrefs under "coins", "car" (the last chosen car), "car" plus an index for each
 * owned car, and "level" (the highest unlocked level). The static currentlevel and currentCar
 * carry the choice into the next scene, where gamemanager reads them. The Escape key and the
 * "back" button both call back(), and UI buttons call Buttons with a string name.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {
    public GameObject MainMenuPanel;
    public GameObject QuitPanel;
    public GameObject CarSelectioPanel;
    public GameObject LevelSelectionPanel;
    public GameObject loading;

    public GameObject[] soundbtn;
    public Sprite[] onoff;
    bool issound;
    public GameObject lvlunlock;

    public GameObject nextBtn;
    public GameObject prevBtn;
    public GameObject buybtn;
    public GameObject garagePlaybtn;
    /// <summary>
    /// The garage's current car. cars, carDetails, carDetails2, carPrice and price are all indexed
    /// by it, so each array needs at least as many entries as cars.
    /// </summary>
    int index;
    public GameObject nocoins;

    public int[] price;
    public GameObject[] cars;
    public GameObject[] carDetails;
    public GameObject[] carDetails2;

    public GameObject[] carPrice;

    public GameObject main;
    public Text coinsText;
    /// <summary>
    /// These static fields keep their values across scene loads. gamemanager reads them when a
    /// level starts.
    /// </summary>
    public static int currentlevel = 1;
    public static int currentCar = 1;

    public GameObject privacyPanel;

    void Start() {

        AdsManager.Instance.ShowBannerAtTop();
        // Car 0 is marked as owned on every start, so the first car can always be played.
        PlayerPrefs.SetInt("car0", 1);
        // GetInt returns 0 for a missing key, so a first run shows car 0.
        index = PlayerPrefs.GetInt("car");
        currentCar = index;
        coinsText.text = PlayerPrefs.GetInt("coins").ToString();
        // The previous arrow is hidden on the first car and the next arrow on the last car.
        if (index > 0) {
            prevBtn.SetActive(true);
        }
        else {
            prevBtn.SetActive(false);
        }
        if (index < cars.Length - 1) {
            nextBtn.SetActive(true);
        }
        else {
            nextBtn.SetActive(false);
        }

        cars[index].SetActive(true);
        carDetails[index].SetActive(true);
        carDetails2[index].SetActive(true);

        carPrice[index].SetActive(true);
        // gamemanager sets this flag before it loads this scene from a finished level. Returning
        // from a level therefore opens level selection directly.
        if (gamemanager.islevelcomplete) {
            MainMenuPanel.SetActive(false);
            LevelSelectionPanel.SetActive(true);
        }

        // issound is set to true just before the test, so every scene start shows the "on" sprite
        // and unpauses audio.
        issound = true;
        if (issound) {
            soundbtn[0].GetComponent<Image>().sprite = onoff[0];
            soundbtn[1].GetComponent<Image>().sprite = onoff[0];
            AudioListener.pause = false;
        }
        else if (!issound) {

            soundbtn[0].GetComponent<Image>().sprite = onoff[1];
            soundbtn[1].GetComponent<Image>().sprite = onoff[1];
            AudioListener.pause = true;
        }

        // Enables level buttons 0 through the saved "level" value, inclusive. A saved 3 enables
        // four buttons, so lvlunlock needs at least level + 1 children.
        for (int i = 0; i <= PlayerPrefs.GetInt("level"); i++) {
            lvlunlock.transform.GetChild(i).GetComponent<UnityEngine.UI.Button>().interactable = true;

        }
        privacyPanel.SetActive(false);
    }

    void Update() {

        // Device Back Button event handling               

        if (Input.GetKeyDown(KeyCode.Escape)) {

            back();

        }

        // Moves the camera on x every frame: to -20 while level selection is visible and to 3.5
        // otherwise. The y and z positions are left as they are.
        if (LevelSelectionPanel.activeSelf) {
            Camera.main.transform.position = new Vector3(-20, Camera.main.transform.position.y, Camera.main.transform.position.z);
        }
        else {
            Camera.main.transform.position = new Vector3(3.5f, Camera.main.transform.position.y, Camera.main.transform.position.z);
        }
    }

    public void buy() {
        // For example, with 1000 coins and a price of 700, the new balance of 300 is saved. The
        // car is then flagged as owned and the buy button is swapped for the play button.
        if (PlayerPrefs.GetInt("coins") >= price[index]) {
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - price[index]);
            coinsText.text = PlayerPrefs.GetInt("coins").ToString();
            buybtn.SetActive(false);
            garagePlaybtn.SetActive(true);
            PlayerPrefs.SetInt("car" + index, 1); // multi car shop            
        }
        else {
            // Shows the no-coins panel and hides navigation and play. The "quitcoin" button later
            // restores the arrows.
            nocoins.SetActive(true);
            prevBtn.SetActive(false);
            nextBtn.SetActive(false);
            garagePlaybtn.SetActive(false);
            buybtn.SetActive(true);
        }
    }
    public void back() {
        // Steps back one panel: main goes to quit, car selection to main, level selection to car
        // selection, and quit to main. Only the first active panel in this order is handled.
        if (MainMenuPanel.activeSelf) {
            MainMenuPanel.SetActive(false);
            QuitPanel.SetActive(true);
        }
        else if (CarSelectioPanel.activeSelf) {
            for (int i = index; i > 0; i--) {
                if (PlayerPrefs.GetInt("car" + index) == 0)  // car shop
                    Buttons("prev");
            }
            MainMenuPanel.SetActive(true);
            CarSelectioPanel.SetActive(false);
        }
        else if (LevelSelectionPanel.activeSelf) {
            LevelSelectionPanel.SetActive(false);
            CarSelectioPanel.SetActive(true);
        }
        else if (QuitPanel.activeSelf) {
            QuitPanel.SetActive(false);
            MainMenuPanel.SetActive(true);
        }
    }

    public void Buttons(string btnName) {
        if (btnName == "back") {
            back();
        }
        else if (btnName == "play") {
            CarSelectioPanel.SetActive(true);
            MainMenuPanel.SetActive(false);
            AdsManager.Instance.ShowInterstitial();

        }
        else if (btnName == "quit") {
            Application.Quit();
        }
        else if (btnName == "quitcoin") {
            CarSelectioPanel.SetActive(true);
            nocoins.SetActive(false);
            prevBtn.SetActive(true);
            nextBtn.SetActive(true);
        }
        else if (btnName == "playingarage") {
            LevelSelectionPanel.SetActive(true);
            CarSelectioPanel.SetActive(false);
            cars[index].SetActive(true);
            currentCar = index;
            // Saves the chosen car so the next Start shows it. currentCar tells the level scene
            // which car child to enable.
            PlayerPrefs.SetInt("car", index);
            AdsManager.Instance.ShowInterstitial();

        }
        else if (btnName == "privacy") {
            privacyPanel.SetActive(true);

        }
        else if (btnName == "more") {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Games");
        }
        else if (btnName == "rateus") {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.parking.game");
        }
        else if (btnName == "removeads") {
            Application.OpenURL("");
        }
        else if (btnName == "unlocklvl") {
            Application.OpenURL("");
        }
        else if (btnName == "sound") {
            issound = !issound;

            if (issound) {
                soundbtn[0].GetComponent<Image>().sprite = onoff[0];
                soundbtn[1].GetComponent<Image>().sprite = onoff[0];
                AudioListener.pause = false;
            }
            else if (!issound) {

                soundbtn[0].GetComponent<Image>().sprite = onoff[1];
                soundbtn[1].GetComponent<Image>().sprite = onoff[1];
                AudioListener.pause = true;
            }
        }
        else if (btnName == "next") {  // right key                        
            // Clamped at the last car. With 3 cars, moving from index 1 gives 2 and hides the next
            // arrow.
            index++;
            prevBtn.SetActive(true);
            if (index >= cars.Length - 1) {
                nextBtn.SetActive(false);

                index = cars.Length - 1;

            }
            cars[index].gameObject.SetActive(false);

            // Hides every car and its panels, then shows only the selected one.
            for (int i = 0; i < cars.Length; i++) {
                cars[i].gameObject.SetActive(false);
                carDetails[i].SetActive(false);
                carDetails2[i].SetActive(false);
                carPrice[i].SetActive(false);

            }
            cars[index].gameObject.SetActive(true);
            carDetails[index].SetActive(true);
            carDetails2[index].SetActive(true);
            carPrice[index].SetActive(true);

            // The owned flag decides whether the buy button or the play button is shown.
            if (PlayerPrefs.GetInt("car" + index) == 1) {
                buybtn.SetActive(false);
                garagePlaybtn.SetActive(true);
            }
            else {


                buybtn.SetActive(true);
                garagePlaybtn.SetActive(false);
            }



        }
        else if (btnName == "prev") {// left key            
            index--;
            nextBtn.SetActive(true);
            // Clamped at 0. Reaching the first car hides the previous arrow.
            if (index <= 0) {
               
                prevBtn.SetActive(false);

                index = 0;

            }
            cars[index].gameObject.SetActive(false);
            carDetails[index].SetActive(false);
            carDetails2[index].SetActive(false);
            carPrice[index].SetActive(false);

            for (int i = 0; i < cars.Length; i++) {
                cars[i].gameObject.SetActive(false);
                carDetails[i].SetActive(false);
                carDetails2[i].SetActive(false);

                carPrice[i].SetActive(false);
            }
            cars[index].gameObject.SetActive(true);
            carDetails[index].SetActive(true);
            carDetails2[index].SetActive(true);
            carPrice[index].SetActive(true);

            if (PlayerPrefs.GetInt("car" + index) == 1) {
                buybtn.SetActive(false);
                garagePlaybtn.SetActive(true);
            }
            else {


                buybtn.SetActive(true);
                garagePlaybtn.SetActive(false);
            }
        }
        else if (btnName == "buy") {
            buy();
        }

    }

    /// <summary>
    /// levelnum is 1-based, because gamemanager uses currentlevel - 1 as a child index. The level
    /// is the scene after this one in build order.
    /// </summary>
    public void levelselection(int levelnum) {

        currentlevel = levelnum;

        loading.SetActive(true);
        AdsManager.Instance.ShowInterstitial();
        // Loads asynchronously while the loading panel is shown.
        Application.LoadLevelAsync(Application.loadedLevel + 1);


    }

    public void PrivacyBack() {
        privacyPanel.SetActive(false);
    }

}
