/*
 * Sets up and runs one level of the delivery game from the number saved under levelConditions, and
 * handles the pause, resume, replay, menu and next-level buttons. Start calls init_Game to clear
 * the shared GameManager state. It then poses the truck and delivery point for that level, picks
 * its time limit, and keeps the truck frozen until btnOk releases it and hands levelTime to the
 * timeManager component. BarFillingScript calls init_Game, Last_Level_Cont, btnOk and
 * ColorChangeToZero from here, and endFunc shows the time-over screen unless win is already set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Integrations.Admob;

public class GamePlayScript : MonoBehaviour {
    public GameObject renrelia_Game_Truck_container;
    timeManager tm;
    public GameObject[] LPlay;
    public GameObject Truck, Delivery_Point;
    bool onetime, twotime;
    /// <summary>
    /// Time limit handed to timeManager.LevelTime by btnOk; Start overwrites it per level and
    /// Last_Level_Cont sets 98 for the second leg of level 8.
    /// </summary>
    float levelTime = 10f;

    /// <summary>
    /// On a loss this freezes the truck, marks gameover, hides the controls, pauses audio and
    /// slides TimeOver in; when win is already set only the bar background is deactivated.
    /// </summary>
    public void endFunc() {
        GameObject.Find("BgBar").SetActive(false);
        print(5);
        if (!GameManager.Instance.win) {
            Truck.GetComponent<Rigidbody>().isKinematic = true;
            GameManager.Instance.gameover = true;
            ColorChangeToZero();
            AudioListener.pause = true;
            iTween.MoveTo(GameObject.Find("TimeOver"), iTween.Hash("x", 0.0f, "y", 0.0f, "time", 1.0f, "islocal", true, "easetype", iTween.EaseType.easeOutElastic));
            // TimeZero waits one second before setting timeScale to 0, so the one-second TimeOver
            // slide can finish first.
            StartCoroutine(TimeZero());
        }
        onetime = true;
        twotime = true;
    }
    /// <summary>
    /// Resets counters, flags and the bar without touching the truck, which is why BarFillingScript
    /// can reuse it before the second leg of level 8.
    /// </summary>
    public void init_Game() {
        GameManager.Instance.Counter = 0;
        GameManager.Instance.gameover = false;
        GameManager.Instance.win = false;
        onetime = true;
        twotime = false;
        GameObject.Find("BgBar").GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0);
        // A clip width of 0 shows an empty bar, matching a filling of 0.
        GameObject.Find("bar").GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, 0, 1);
        GameObject.Find("bar").GetComponent<tk2dClippedSprite>().color = new Color(1, 1, 1, 1);
        ColorChangeToZero();
    }
    /// <summary>
    /// Moves only the delivery point and shows the container; the truck stays where it finished the
    /// first leg.
    /// </summary>
    public void Last_Level_Cont() {
        levelTime = 98f;
        renrelia_Game_Truck_container.SetActive(true);
        Delivery_Point.transform.localPosition = new Vector3(305.2f, -2.65f, -125.2f);
        Delivery_Point.transform.localRotation = Quaternion.Euler(0, 180, 0);
    }
    void Start() {
        init_Game();
        // Logs the current truck and delivery point poses as C# statements in the same form as the
        // per-level assignments below.
        Debug.Log("Truck.transform.localPosition = new Vector3(" + Truck.transform.localPosition.x + "f," +
            Truck.transform.localPosition.y + "f," + Truck.transform.localPosition.z + "f);\n"
             + "Truck.transform.localRotation = Quaternion.Euler(" + Truck.transform.eulerAngles.x + "f," +
             Truck.transform.eulerAngles.y + "f," + Truck.transform.eulerAngles.z + "f);\n"
              + "Delivery_Point.transform.localPosition = new Vector3(" + Delivery_Point.transform.localPosition.x + "f," +
             Delivery_Point.transform.localPosition.y + "f," + Delivery_Point.transform.localPosition.z + "f);\n"
              + "Delivery_Point.transform.localRotation = Quaternion.Euler(" + Delivery_Point.transform.eulerAngles.x + "f," +
             Delivery_Point.transform.eulerAngles.y + "f," + Delivery_Point.transform.eulerAngles.z + "f);\n");
        // Picks the caption sprite named "Level-" plus the level number, for example Level-3, then
        // slides the Level_X panel in.
        GameObject.Find("L_X").GetComponent<tk2dSprite>().SetSprite(GameObject.Find("L_X").GetComponent<tk2dSprite>().Collection.GetSpriteIdByName("Level-" + PlayerPrefs.GetInt("levelConditions")));
        iTween.MoveTo(GameObject.Find("Level_X"), iTween.Hash("x", 0.0f, "y", 0.0f, "time", 1f, "islocal", true, "delay", 0.5f, "easetype", iTween.EaseType.linear));
        // Each branch sets the time limit, whether the container is shown, both poses, and enables
        // LPlay at index level minus one; a value outside 1 to 8 keeps levelTime at 10 and the
        // scene poses.
        if (PlayerPrefs.GetInt("levelConditions") == 1) {
            levelTime = 100f;
            renrelia_Game_Truck_container.SetActive(false);
            Truck.transform.localPosition = new Vector3(198.8f, -0.18f, -702.7f);
            Truck.transform.localRotation = Quaternion.Euler(0, 270, 0);
            Delivery_Point.transform.localPosition = new Vector3(125.5f, -2.6f, -136.6f);
            Delivery_Point.transform.localRotation = Quaternion.Euler(0, 196.2f, 0);
            LPlay[0].SetActive(true);
        } else if (PlayerPrefs.GetInt("levelConditions") == 2) {
            levelTime = 140f;
            renrelia_Game_Truck_container.SetActive(true);
            Truck.transform.localPosition = new Vector3(125f, -0.19f, -141.9f);
            Truck.transform.localRotation = Quaternion.Euler(0, 192.47f, 0);
            Delivery_Point.transform.localPosition = new Vector3(395.7f, -1.89f, -547.76f);
            Delivery_Point.transform.localRotation = Quaternion.Euler(0, 0, 0);
            LPlay[1].SetActive(true);
        } else if (PlayerPrefs.GetInt("levelConditions") == 3) {
            levelTime = 120f;
            renrelia_Game_Truck_container.SetActive(false);
            Truck.transform.localPosition = new Vector3(395.7f, 0.8f, -538.41f);
            Truck.transform.localRotation = Quaternion.Euler(0, 354f, 0);
            Delivery_Point.transform.localPosition = new Vector3(562.2f, -2.67f, -293.1f);
            Delivery_Point.transform.localRotation = Quaternion.Euler(0, 270, 0);
            LPlay[2].SetActive(true);
        } else if (PlayerPrefs.GetInt("levelConditions") == 4) {
            levelTime = 65f;
            renrelia_Game_Truck_container.SetActive(true);
            Truck.transform.localPosition = new Vector3(557.57f, 0f, -293.94f);
            Truck.transform.localRotation = Quaternion.Euler(0, 87.40005f, 0);
            Delivery_Point.transform.localPosition = new Vector3(305f, -2.67f, -125.99f);
            Delivery_Point.transform.localRotation = Quaternion.Euler(0, 180, 0);
            LPlay[3].SetActive(true);
        } else if (PlayerPrefs.GetInt("levelConditions") == 5) {
            levelTime = 105f;
            renrelia_Game_Truck_container.SetActive(false);
            Truck.transform.localPosition = new Vector3(125.4f, -0.8f, -139.3f);
            Truck.transform.localRotation = Quaternion.Euler(0, 180f, 0);
            Delivery_Point.transform.localPosition = new Vector3(488.64f, -2.56f, -304.95f);
            Delivery_Point.transform.localRotation = Quaternion.Euler(0, 0, 0);
            LPlay[4].SetActive(true);
        } else if (PlayerPrefs.GetInt("levelConditions") == 6) {
            levelTime = 160f;
            renrelia_Game_Truck_container.SetActive(false);
            Truck.transform.localPosition = new Vector3(454.4f, -0.8f, -188.0703f);
            Truck.transform.localRotation = Quaternion.Euler(0, 270.0001f, 0);
            Delivery_Point.transform.localPosition = new Vector3(390.7f, -2.25f, -575.35f);
            Delivery_Point.transform.localRotation = Quaternion.Euler(0, 0f, 0);
            LPlay[5].SetActive(true);
        } else if (PlayerPrefs.GetInt("levelConditions") == 7) {
            levelTime = 80f;
            renrelia_Game_Truck_container.SetActive(true);
            Truck.transform.localPosition = new Vector3(312.31f, -0.8f, -641.49f);
            Truck.transform.localRotation = Quaternion.Euler(0, 90.00001f, 0);
            Delivery_Point.transform.localPosition = new Vector3(334f, -2.65f, -61.73f);
            Delivery_Point.transform.localRotation = Quaternion.Euler(0, 90.02001f, 0);
            LPlay[6].SetActive(true);
        } else if (PlayerPrefs.GetInt("levelConditions") == 8) {
            levelTime = 135f;
            renrelia_Game_Truck_container.SetActive(false);
            Truck.transform.localPosition = new Vector3(334f, -0.8f, -61.73f);
            Truck.transform.localRotation = Quaternion.Euler(0, 90.00002f, 0);
            Delivery_Point.transform.localPosition = new Vector3(409f, -2.65f, -671.17f);
            Delivery_Point.transform.localRotation = Quaternion.Euler(0, 90.00001f, 0);
            LPlay[7].SetActive(true);
            // Only level 8 sets this flag, which makes the first full bar in BarFillingScript
            // start a second leg instead of ending the level.
            GameManager.Instance.endLevelLoadContainer = true;
        }
        // The truck stays kinematic, and so cannot move, until btnOk clears this.
        Truck.GetComponent<Rigidbody>().isKinematic = true;
        TsAdsManager.InitializeAdmobInterstitial();
    }
    /// <summary>
    /// Closes the intro panel; its oncomplete callback ColorChangeToOne shows the controls once the
    /// slide ends, and the timer starts with this level's levelTime.
    /// </summary>
    public void btnOk() {
        onetime = false;
        iTween.MoveTo(GameObject.Find("Level_X"), iTween.Hash("x", 0.0f, "y", 10.0f, "time", 1f, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "ColorChangeToOne", "oncompletetarget", gameObject));
        Truck.GetComponent<Rigidbody>().isKinematic = false;
        GameManager.Instance.tag = true;
        gameObject.GetComponent<timeManager>().LevelTime = levelTime;
        gameObject.GetComponent<timeManager>().pause = false;
        twotime = false;
    }

    // Update is called once per frame

    void Update() {
        // Time scale and audio pause are global and survive a scene load, so they are restored
        // before returning to the level list.
        if (Input.GetKey(KeyCode.Escape)) {
            Time.timeScale = 1.0f;
            AudioListener.pause = false;
            Application.LoadLevel("1_Levels");
        }
    }
    /// <summary>
    /// Advances the saved level number by one, for example 3 to 4, and reloads the gameplay scene,
    /// whose Start then sets up the new level.
    /// </summary>
    void btnNextLevel() {
        TsAdsManager.ShowChartboost();
        int a = PlayerPrefs.GetInt("levelConditions") + 1;
        PlayerPrefs.SetInt("levelConditions", a);
        Debug.Log(PlayerPrefs.GetInt("levelConditions"));
        Application.LoadLevel("2_GamePlay");
    }
    void btnPause() {
        ColorChangeToZero();
        AudioListener.pause = true;
        iTween.MoveTo(GameObject.Find("PauseMenu"), iTween.Hash("x", 0.0f, "y", 0.0f, "time", 1f, "islocal", true, "delay", 0.5f, "easetype", iTween.EaseType.easeOutElastic));
        // Same delayed freeze as endFunc, giving the pause menu one second of movement before time
        // stops.
        StartCoroutine(TimeZero());
    }
    IEnumerator TimeZero() {
        yield return new WaitForSeconds(1f);
        Time.timeScale = 0f;
    }
    void btnMenu() {
        Time.timeScale = 1.0f;
        TsAdsManager.ShowAdmobInterstitial();
        AudioListener.pause = false;
        Application.LoadLevel("0_MainMenu");
    }
    void btnReplay() {
        TsAdsManager.ShowUnityAd();
        Time.timeScale = 1.0f;
        AudioListener.pause = false;
        Application.LoadLevel("2_GamePlay");
    }
    void btnResume() {
        // Stopping this component's coroutines cancels a pending TimeZero, which would otherwise
        // freeze the game again after resuming.
        StopAllCoroutines();
        Time.timeScale = 1f;
        AudioListener.pause = false;
        ColorChangeToOne();
        // Both overlays are moved out, so this one handler serves the pause menu and the game-over
        // panel alike.
        iTween.MoveTo(GameObject.Find("GameOver"), iTween.Hash("x", 0.0f, "y", 10.0f, "time", 1f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(GameObject.Find("PauseMenu"), iTween.Hash("x", 0.0f, "y", 10.0f, "time", 1f, "islocal", true, "easetype", iTween.EaseType.linear));
    }
    /// <summary>
    /// Makes the three control images fully opaque and slides the timer background and pause button
    /// to y 1.7; ColorChangeToZero does the reverse with alpha 0 and y 4.
    /// </summary>
    public void ColorChangeToOne() {
        GameObject.Find("Gas").GetComponent<Image>().color = new Color(1, 1, 1, 1);
        GameObject.Find("Brake").GetComponent<Image>().color = new Color(1, 1, 1, 1);
        GameObject.Find("Steering Wheel").GetComponent<Image>().color = new Color(1, 1, 1, 1);
        iTween.MoveTo(GameObject.Find("TimerBg"), iTween.Hash("y", 1.7f, "time", 1f, "easetype", iTween.EaseType.easeOutElastic));
        iTween.MoveTo(GameObject.Find("Pause"), iTween.Hash("y", 1.7f, "time", 1f, "easetype", iTween.EaseType.easeOutElastic));
    }
    public void ColorChangeToZero() {
        GameObject.Find("Gas").GetComponent<Image>().color = new Color(1, 1, 1, 0);
        GameObject.Find("Brake").GetComponent<Image>().color = new Color(1, 1, 1, 0);
        GameObject.Find("Steering Wheel").GetComponent<Image>().color = new Color(1, 1, 1, 0);
        iTween.MoveTo(GameObject.Find("TimerBg"), iTween.Hash("y", 4f, "time", 1f, "easetype", iTween.EaseType.easeOutElastic));

        iTween.MoveTo(GameObject.Find("Pause"), iTween.Hash("y", 4f, "time", 1f, "easetype", iTween.EaseType.easeOutElastic));
    }
    /// <summary>
    /// Sets a local position but a world rotation, so the rotation ignores any parent's rotation.
    /// </summary>
    void moveDeliveryPoint(string name, Vector3 pos, Vector3 rot) {
        GameObject.Find(name).transform.localPosition = pos;
        GameObject.Find(name).transform.eulerAngles = rot;
    }
}
