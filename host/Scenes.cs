// The game's scenes, built in code in their plainest form (Unity's scene files are not rebuilt
// here): each script's fields wired as the editor would; art is a blank placeholder named for what
// it stands for. Build order: 0 menu, 1 level; the particle showcase stands alone.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene out of objects made in code. Make creates an object under a parent, at a world
/// position, active or not. Label, Button and Buttons add a Text or a Button to such an object.
/// Menu wires MainMenu, Level wires gamemanager and seven cars carrying vehcile, and Demo wires
/// GE_Elementals_Demo. PlayerLoop.Load runs these builders with its building flag set, so no
/// SetActive here calls Awake; the behaviours active in the hierarchy are woken only after the
/// whole scene exists, so their Awake sees every field wired here.
/// </summary>
public static class Scenes {
    public static void Menu() {
        MainCamera(new Vector3(3.5f, 1, -10));
        // The panels made inactive below stay hidden until a script calls SetActive on them; only
        // MainMenuPanel and privacyPanel start visible.
        MainMenu menu = Make("MainMenu", null).AddComponent<MainMenu>();
        GameObject canvas = Make("Canvas", null);
        menu.coinsText = Label("coins", canvas, "0");
        menu.MainMenuPanel = Make("MainMenuPanel", canvas);
        menu.QuitPanel = Make("QuitPanel", canvas, false);
        menu.CarSelectioPanel = Make("CarSelectioPanel", canvas, false);
        menu.LevelSelectionPanel = Make("LevelSelectionPanel", canvas, false);
        menu.nocoins = Make("nocoins", canvas, false);
        menu.privacyPanel = Make("privacyPanel", canvas);
        menu.loading = Label("loading", canvas, "Loading...", false).gameObject;
        Button("PrivacyBack", menu.privacyPanel, menu.PrivacyBack);
        // Each button passes its own name to menu.Buttons. The host's press command fires the
        // first object with that name that is active in the hierarchy and interactable, so "back",
        // which sits in three panels, reaches whichever of them is showing.
        Buttons(menu.nocoins, menu.Buttons, "quitcoin");
        Buttons(menu.QuitPanel, menu.Buttons, "quit", "back");
        Buttons(menu.LevelSelectionPanel, menu.Buttons, "back", "unlocklvl");
        GameObject[] main = Buttons(menu.MainMenuPanel, menu.Buttons, "play", "sound", "more", "rateus", "removeads", "privacy");
        // The garage array runs 0 back, 1 prev, 2 next, 3 buy, 4 playingarage, 5 sound; the next
        // lines pick their fields by these indices.
        GameObject[] garage = Buttons(menu.CarSelectioPanel, menu.Buttons, "back", "prev", "next", "buy", "playingarage", "sound");
        (menu.prevBtn, menu.nextBtn, menu.buybtn, menu.garagePlaybtn) = (garage[1], garage[2], garage[3], garage[4]);
        // The buy button starts hidden, so it stays hidden until MainMenu shows it.
        menu.buybtn.SetActive(false);
        // main[1] and garage[5] are the two buttons named "sound", so both share one set of on and
        // off sprites.
        menu.soundbtn = new[] { main[1], garage[5] };
        // Without an Image the sprite swap has nothing to set; Show prints a missing sprite as
        // "-".
        foreach (GameObject sound in menu.soundbtn) sound.AddComponent<Image>();
        // Index 0 is the "on" sprite and 1 the "off" sprite.
        menu.onoff = new[] { new Sprite { name = "sound on" }, new Sprite { name = "sound off" } };

        menu.lvlunlock = Make("lvlunlock", menu.LevelSelectionPanel);
        // Range(1, 20) gives levels 1 to 20. Each closure keeps its own level because a foreach
        // variable is fresh each iteration. Every level starts locked, and press skips a button
        // that is not interactable.
        foreach (int level in Enumerable.Range(1, 20))
            Button("Level " + level, menu.lvlunlock, () => menu.levelselection(level)).GetComponent<Button>().interactable = false;

        // Seven cars on the turntable, car 0 free.
        menu.price = new[] { 0, 1000, 2000, 5000, 10000, 20000, 50000 };
        // These four arrays have seven slots to match the seven prices, so car i costs price[i].
        menu.cars = new GameObject[7];
        menu.carDetails = new GameObject[7];
        menu.carDetails2 = new GameObject[7];
        menu.carPrice = new GameObject[7];
        for (int i = 0; i < 7; i++) {
            // Cars are inactive roots at (3.5, 0, 0), the x of the menu camera; at most the ones a
            // script activates are shown.
            menu.cars[i] = Make("car" + i, null, false);
            menu.cars[i].transform.position = new Vector3(3.5f, 0, 0);
            // Even cars spin clockwise: 0, 2, 4 and 6 do, and 1, 3 and 5 do not.
            menu.cars[i].AddComponent<CarRotation>().clockWise = i % 2 == 0;
            menu.carDetails[i] = Label("details" + i, menu.CarSelectioPanel, "engine and speed of car " + i, false).gameObject;
            menu.carDetails2[i] = Label("details2 " + i, menu.CarSelectioPanel, "steering and brakes of car " + i, false).gameObject;
            // Car 3's price label, for example, reads "5000".
            menu.carPrice[i] = Label("price" + i, menu.CarSelectioPanel, menu.price[i].ToString(), false).gameObject;
        }
    }

    public static void Level() {
        GameObject camera = MainCamera(new Vector3(0, 3, -6));
        camera.AddComponent<RCCCarCamera>();
        gamemanager game = Make("gamemanager", null).AddComponent<gamemanager>();
        GameObject canvas = Make("Canvas", null);
        game.hud = Make("hud", canvas);
        game.parkpic = Make("parkpic", canvas, false);
        // The park bar starts empty, so Show prints "fill 0.00" until something raises it.
        Make("bar", game.parkpic).AddComponent<Image>().fillAmount = 0;
        game.Pausepanel = Make("Pausepanel", canvas, false);
        game.Levelcomplete = Make("Levelcomplete", canvas, false);
        game.levelfail = Make("levelfail", canvas, false);
        // "retry" and "home" appear on three panels, so game.buttons gets the same name from
        // whichever panel the player is on.
        Buttons(game.hud, game.buttons, "pause", "cameraChange");
        Buttons(game.Pausepanel, game.buttons, "Resume", "retry", "home");
        Buttons(game.Levelcomplete, game.buttons, "next", "retry", "home");
        Buttons(game.levelfail, game.buttons, "retry", "home");

        // The prefabs root is inactive, so Wake skips stars and HitParticle. Instantiate copies
        // them with no parent and activeSelf still true, so each copy is active.
        GameObject prefabs = Make("prefabs", null, false);
        game.stars = Make("stars", prefabs);
        game.HitParticle = Make("HitParticle", prefabs);
        game.lvl1 = Make("lvl1", null, false);
        game.lvl2 = Make("lvl2", null, false);

        // Each level: a parking spot (empty and parked markers) and an obstacle, and a start position.
        game.levels = Make("levels", null);
        game.postions = Make("postions", null);
        // All twenty obstacles share this one Material object.
        Material obstacle = new Material { name = "obstacle" };
        // Level i puts its spot at (i*20, 0, 12), its obstacle 4 further along x and 6 nearer, and
        // its start at (i*20, 0, 0) turned i*10 degrees about y. Level 3, for example, gives a
        // spot at (60, 0, 12), an obstacle at (64, 0, 6) and a start turned 30 degrees.
        for (int i = 1; i <= 20; i++) {
            // Levels start inactive, so GameObject.Find cannot reach their spot or obstacle until
            // a script activates that level.
            GameObject level = Make("level " + i, game.levels, false);
            GameObject spot = Make("spot", level, true, new Vector3(i * 20, 0, 12));
            spot.tag = "Finish";
            spot.AddComponent<Collider>();
            Make("empty", spot);
            Make("parked", spot, false);
            GameObject block = Make("obstacle", level, true, new Vector3(i * 20 + 4, 0, 6));
            block.AddComponent<Collider>();
            block.AddComponent<MeshRenderer>().material = obstacle;
            Make("position " + i, game.postions, true, new Vector3(i * 20, 0, 0)).transform.rotation = Quaternion.Euler(0, i * 10, 0);
        }

        // The wall has a Collider only; nothing shows it except the tree that Show prints.
        Make("wall", null, true, new Vector3(0, 0, 40)).AddComponent<Collider>(); // invisible, no renderer
        game.cars = Make("cars", null);
        for (int i = 0; i < 7; i++) {
            GameObject car = Make("car" + i, game.cars, false);
            // All seven cars carry the Player tag. Inside the active cars root,
            // FindGameObjectWithTag returns only a car that is itself active, and the first of
            // them in creation order.
            car.tag = "Player";
            car.AddComponent<Rigidbody>();
            car.AddComponent<AudioSource>();
            car.AddComponent<RCCCarControllerV2>();
            car.AddComponent<Collider>();
            vehcile vehcile = car.AddComponent<vehcile>();
            vehcile.camera = camera;
            vehcile.collideMaterial = new Material { name = "collide" };
            // Transforms here hold world values, and every car stays at the origin, so all seven
            // cars' camera spots sit at the same three world points.
            vehcile.PositionOne = Make("camera spot 1", car, true, new Vector3(0, 6, -8));
            vehcile.PositionTwo = Make("camera spot 2", car, true, new Vector3(0, 12, 0));
            vehcile.PositionThree = Make("camera spot 3", car, true, new Vector3(6, 4, -6));
            // Spot 2 looks straight down. Spot 3 tilts 20 degrees down and turns 45 degrees to the
            // left.
            vehcile.PositionTwo.transform.rotation = Quaternion.Euler(90, 0, 0);
            vehcile.PositionThree.transform.rotation = Quaternion.Euler(20, -45, 0);
        }
    }

    public static void Demo() {
        GE_Elementals_Demo demo = Make("GE_Elementals_Demo", null).AddComponent<GE_Elementals_Demo>();
        GameObject prefabs = Make("prefabs", null, false);
        // A few placeholder effects a category, three or two, so that each list wraps at its own length.
        GameObject[] Effects(string name, int count) => Enumerable.Range(1, count).Select(n => Make(name + " " + n, prefabs)).ToArray();
        (demo.m_PrefabListFire, demo.m_ColorFire) = (Effects("fire", 3), new Color(1, 0.4f, 0, 1));
        (demo.m_PrefabListWater, demo.m_ColorWater) = (Effects("water", 2), new Color(0, 0.5f, 1, 1));
        (demo.m_PrefabListWind, demo.m_ColorWind) = (Effects("wind", 3), new Color(0.6f, 1, 0.6f, 1));
        (demo.m_PrefabListEarth, demo.m_ColorEarth) = (Effects("earth", 2), new Color(0.6f, 0.4f, 0.2f, 1));
        (demo.m_PrefabListThunder, demo.m_ColorThunder) = (Effects("thunder", 3), new Color(1, 1, 0, 1));
        (demo.m_PrefabListIce, demo.m_ColorIce) = (Effects("ice", 2), new Color(0.7f, 0.9f, 1, 1));
        (demo.m_PrefabListLight, demo.m_ColorLight) = (Effects("light", 3), Color.white);
        (demo.m_PrefabListDarkness, demo.m_ColorDarkness) = (Effects("darkness", 2), new Color(0.3f, 0, 0.4f, 1));
        GameObject canvas = Make("Canvas", null);
        // Both labels start with empty text.
        Label("Text Category_Name", canvas, "");
        Label("Text Particle_Name", canvas, "");
    }

    /// <summary>
    /// A null parent makes a root. SetActive comes last; during building it wakes nothing.
    /// </summary>
    static GameObject Make(string name, GameObject parent, bool active = true, Vector3 position = default) {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent?.transform;
        obj.transform.position = position;
        obj.SetActive(active);
        return obj;
    }

    static GameObject MainCamera(Vector3 position) {
        GameObject camera = Make("Main Camera", null, true, position);
        // The MainCamera tag is what Camera.main searches for.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        return camera;
    }

    static Text Label(string name, GameObject parent, string text, bool active = true) {
        Text label = Make(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Button(string name, GameObject parent, Action click) {
        GameObject button = Make(name, parent);
        // The assignment replaces onClick rather than adding to it, so each button calls one
        // action.
        button.AddComponent<Button>().onClick = click;
        return button;
    }

    /// <summary>A button a name, each calling click with its own name.</summary>
    static GameObject[] Buttons(GameObject panel, Action<string> click, params string[] names) =>
        names.Select(name => Button(name, panel, () => click(name))).ToArray();
}
