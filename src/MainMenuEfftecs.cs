/*
 * Animates the main menu into place and routes its buttons, with an exit dialog opened by Escape
 * that blocks the other buttons until dismissed.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuEfftecs : MonoBehaviour {
    bool btnPress;

    // Use this for initialization
    void Start() {
        // Staggered entrances: the title drops in over 0.5 seconds and then spins while play
        // slides in, and moreFun and rateUs follow at 2 and 2.5 seconds.
        iTween.MoveTo(GameObject.Find("titl"), iTween.Hash("y", 0.8699377f, "time", 0.5f, "delay", 0f, "easetype", iTween.EaseType.easeOutElastic));
        iTween.RotateTo(GameObject.Find("titl"), iTween.Hash("y", 1800f, "time", 1f, "delay", 0.5f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(GameObject.Find("play"), iTween.Hash("x", -1.931988f, "time", 1f, "delay", 0.5f, "easetype", iTween.EaseType.easeOutBounce));
        iTween.MoveTo(GameObject.Find("moreFun"), iTween.Hash("x", -1.931988f, "time", 1f, "delay", 2f, "easetype", iTween.EaseType.easeOutElastic));
        iTween.MoveTo(GameObject.Find("rateUs"), iTween.Hash("x", -1.931988f, "time", 1f, "delay", 2.5f, "easetype", iTween.EaseType.easeOutElastic));
    }

    // Update is called once per frame
    void Update() {
        if (Input.GetKey(KeyCode.Escape)) {
            iTween.MoveTo(GameObject.Find("Dialog"), iTween.Hash("y", 0f, "time", 1f, "delay", 0.5f, "easetype", iTween.EaseType.easeOutElastic));
            // While btnPress is set, play, fun and rate do nothing; only btnNo clears it.
            btnPress = true;
        }
    }
    void btnPlay() {
        if (!btnPress) {
            // Loads scene index 1 in build order.
            Application.LoadLevel(1);
        }
    }
    void btnFun() {
        if (!btnPress) {
            // Opens an external store page through the platform.
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en");
        }
    }
    void btnRate() {
        if (!btnPress) {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.trailer.truck.simulator&hl=en");
        }
    }
    void btnYes() {
        Application.Quit();
    }
    void btnNo() {
        btnPress = false;
        // Slides the dialog back down to y -6 after re-enabling the other buttons.
        iTween.MoveTo(GameObject.Find("Dialog"), iTween.Hash("y", -6f, "time", 1f, "delay", 0.3f, "easetype", iTween.EaseType.linear));
    }
}
