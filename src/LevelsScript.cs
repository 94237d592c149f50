/*
 * Level selection screen that unlocks levels up to the saved Level value and stores the chosen
 * level under levelConditions for the gameplay scene to read.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelsScript : MonoBehaviour {
    public GameObject loadingMenu;
    bool btnPress;

    void Start() {
        btnPress = false;
        // GetInt returns 0 when nothing is saved, so a first run starts with level 1 unlocked.
        if (PlayerPrefs.GetInt("Level") == 0) {
            PlayerPrefs.SetInt("Level", 1);
        }
        Debug.Log(PlayerPrefs.GetInt("Level"));
        // Hides u1 to uN for each unlocked level; with Level 3, u1, u2 and u3 are hidden.
        for (int i = 1; i <= PlayerPrefs.GetInt("Level"); i++) {
            GameObject.Find("u" + i).SetActive(false);
        }
    }

    // Update is called once per frame
    void Update() {
        if (Input.GetKey(KeyCode.Escape)) {
            Application.LoadLevel(Application.loadedLevel - 1);
        }
    }
    void btnPlay(int num) {
        if (!btnPress) {
            // Locked levels, where num is greater than Level, do nothing.
            if (num <= PlayerPrefs.GetInt("Level")) {
                PlayerPrefs.SetInt("levelConditions", num);
                iTween.RotateTo(GameObject.Find("Loading"), iTween.Hash("y", 0f, "time", 0.7f, "easetype", iTween.EaseType.linear));

                iTween.ScaleTo(GameObject.Find("loadingBar"), iTween.Hash("x", 1.32f, "time", 3.5f, "delay", 0.7f, "easetype", iTween.EaseType.linear));
                TsAdsManager.ShowAdmobInterstitial();
                StartCoroutine(LoadNextLevel());
            }
        }
    }
    IEnumerator LoadNextLevel() {
        yield return new WaitForSeconds(0.5f);
        // Loads the scene after this one in build order; Escape in Update goes to the one before.
        Application.LoadLevelAsync(Application.loadedLevel + 1);
    }
}
