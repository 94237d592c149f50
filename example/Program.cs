// The host: does Unity's part for the game's scripts. It builds each scene with the objects the scripts
// look up, runs frames of 0.02 s and passes typed input to the scripts, one command a line.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
    /// <summary>
    /// Seconds per frame: each Frame call from here advances Time.time by 0.02 times
    /// Time.timeScale, so "wait 1" is 50 frames.
    /// </summary>
    const float step = 0.02f;

    /// <summary>
    /// Starts at the main menu and runs one command per input line until a script calls
    /// Application.Quit or input ends.
    /// </summary>
    static void Main() {
        Load("0_MainMenu");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) {
            Run(line);
        }
    }

    /// <summary>
    /// Build must be set before the first Frame, because LoadLevel only records the scene index;
    /// the Frame that follows clears all objects, calls build and then runs Start on the new
    /// behaviours.
    /// </summary>
    public static void Load(string scene) {
        Engine.build = Build;
        Application.LoadLevel(scene);
        Engine.Frame(step);
    }

    public static void Run(string line) {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        // Everything after the command word, with its spaces kept, so "print Steering Wheel" looks
        // up "Steering Wheel"; an empty line gives an empty command and falls to the last branch.
        string name = line.Trim().Substring(command.Length).Trim();
        int number;
        float seconds;
        KeyCode key;
        // Sends the message to every active object, with an optional integer: "click btnPlay 2"
        // passes 2 and "click btnPlay" passes null. It walks a copy, so an object made by a
        // handler can't change the list mid-loop.
        if (command == "click" && (words.Length == 2 || words.Length == 3 && int.TryParse(words[2], out number))) {
            object value = words.Length == 3 ? int.Parse(words[2]) : null;
            foreach (GameObject go in Engine.objects.ToArray()) {
                if (go.activeSelf) {
                    go.SendMessage(words[1], value);
                }
            }
            Engine.Frame(step);
        } else if (command == "key" && words.Length == 2 && Enum.TryParse(words[1], out key)) {
            // The key counts as held for exactly one frame and is released after it.
            Input.held.Add(key);
            Engine.Frame(step);
            Input.held.Clear();
        } else if ((command == "enter" || command == "exit") && words.Length == 3 && GameObject.Find(words[1]) != null && GameObject.Find(words[2]) != null) {
            GameObject.Find(words[1]).SendMessage(command == "enter" ? "OnTriggerEnter" : "OnTriggerExit", GameObject.Find(words[2]).GetComponent<Collider>());
            Engine.Frame(step);
        } else if (command == "wait" && words.Length == 2 && float.TryParse(words[1], out seconds)) {
            // The frame count is rounded: "wait 0.3" runs 15 frames, and a zero or negative time
            // runs none.
            for (int i = 0; i < Math.Round(seconds / step); i++) {
                Engine.Frame(step);
            }
        } else if (command == "print" && Engine.objects.Exists(go => go.name == name)) {
            GameObject go = Engine.objects.Find(o => o.name == name);
            Console.WriteLine(go.name + ": active " + go.activeSelf);
            foreach (Component component in go.GetComponents<Component>()) {
                string fields = "";
                foreach (FieldInfo field in component.GetType().GetFields()) {
                    fields += " " + field.Name + " " + field.GetValue(component) + ";";
                }
                Console.WriteLine("  " + component.GetType().Name + ":" + fields);
            }
        } else {
            // Anything unmatched, such as a click whose third word isn't an integer, is reported
            // instead of run.
            Console.WriteLine("can't read: " + line);
        }
    }

    // Every object starts off screen at (10, 10, 0).
    static GameObject Make(string name) {
        GameObject go = new GameObject(name);
        go.transform.localPosition = new Vector3(10, 10, 0);
        return go;
    }

    static void Make(params string[] names) {
        foreach (string name in names) {
            Make(name);
        }
    }

    /// <summary>
    /// Called from Engine.Frame after the old objects are cleared; any scene name other than the
    /// first two builds the gameplay scene.
    /// </summary>
    static void Build(string scene) {
        if (scene == "0_MainMenu") {
            Make("titl", "play", "moreFun", "rateUs", "Dialog");
            Make("MainMenu").AddComponent<MainMenuEfftecs>();
        } else if (scene == "1_Levels") {
            for (int i = 1; i <= 8; i++) {
                Make("u" + i);
            }
            GameObject loading = Make("Loading");
            loading.transform.eulerAngles = new Vector3(0, 90, 0);
            Make("loadingBar");
            Make("Levels").AddComponent<LevelsScript>().loadingMenu = loading;
        } else {
            GameObject control = Make("0 GAME CONTR");
            control.AddComponent<timeManager>();
            GamePlayScript game = control.AddComponent<GamePlayScript>();
            game.Truck = Make("zeeTruck");
            game.Truck.AddComponent<Rigidbody>();
            game.Delivery_Point = Make("DeliveryPoint");
            game.Delivery_Point.AddComponent<Collider>();
            game.renrelia_Game_Truck_container = Make("Container");
            game.LPlay = new GameObject[8];
            for (int i = 0; i < 8; i++) {
                game.LPlay[i] = Make("LPlay" + (i + 1));
                // The eight LPlay objects start inactive, so GameObject.Find misses them until a
                // script activates one.
                game.LPlay[i].SetActive(false);
            }
            for (int i = 1; i <= 4; i++) {
                GameObject corner = Make("Col" + i);
                corner.AddComponent<Collider>();
                corner.AddComponent<BarFillingScript>().uniqueScript = i == 1;
            }
            Make("Arrow").AddComponent<ArrowLookAt>();
            Make("BgBar").AddComponent<tk2dSprite>();
            Make("bar").AddComponent<tk2dClippedSprite>();
            tk2dSprite levelSprite = Make("L_X").AddComponent<tk2dSprite>();
            levelSprite.Collection = new tk2dSpriteCollectionData();
            // Names Level-1 to Level-8 sit at indexes 0 to 7, so GetSpriteIdByName("Level-3")
            // gives 2.
            levelSprite.Collection.spriteNames = new string[8];
            for (int i = 0; i < 8; i++) {
                levelSprite.Collection.spriteNames[i] = "Level-" + (i + 1);
            }
            foreach (string button in new[] { "Gas", "Brake", "Steering Wheel" }) {
                Make(button).AddComponent<Image>();
            }
            Make("Level_X", "Loading", "loadingBar", "TimeOver", "PauseMenu", "GameOver", "LevelComplete", "Win", "TimerBg", "Pause");
        }
    }
}
