/*
 * Tracks how far the truck has reached the delivery point using four trigger colliders named Col1
 * to Col4. Each one adds a quarter to the shared GameManager filling, and one to barCount, while
 * it overlaps an object named DeliveryPoint, and takes both back on exit. Every instance redraws
 * the bar from that shared fill each frame, but only an instance marked uniqueScript acts when
 * barCount reaches 4. It then freezes the truck and either ends the level through
 * WaitForLevelComplete or, on level 8 while endLevelLoadContainer is set, empties the bar and
 * starts a second leg through GamePlayScript.
 */
using UnityEngine;
using System.Collections;

public class BarFillingScript : MonoBehaviour {
    int intx;
    /// <summary>
    /// Only an instance with this set runs the completion check in Update; the others just count
    /// their own overlaps.
    /// </summary>
    public bool uniqueScript;
    /// <summary>
    /// Each instance only sets the flag matching its own name, so a Col object counts at most once
    /// per overlap even if OnTriggerEnter fires again before an exit.
    /// </summary>
    bool onetime, twotime, threetime, fourtime;
    /// <summary>
    /// Latches the completion so Update does not start WaitForLevelComplete again on every frame
    /// while barCount stays at 4.
    /// </summary>
    bool firstTime;


    // Use this for initialization
    void Start() {
        // Every instance zeroes the shared totals, so the order in which the Start calls run does
        // not matter.
        GameManager.Instance.filling = 0f;
        GameManager.Instance.barCount = 0;

    }

    void OnTriggerEnter(Collider other) {
        if (other.transform.name == "DeliveryPoint") {
            GameObject.Find("BgBar").GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
            if (gameObject.transform.name == "Col1" && !onetime) {
                // Example: with Col1 and Col3 inside, barCount is 2 and filling is 0.5, so Update
                // clips the bar to half its width.
                GameManager.Instance.barCount++;
                GameManager.Instance.filling += 0.25f;
                onetime = true;
            }
            if (gameObject.transform.name == "Col2" && !twotime) {
                GameManager.Instance.barCount++;
                GameManager.Instance.filling += 0.25f;
                twotime = true;
            }
            if (gameObject.transform.name == "Col3" && !threetime) {
                GameManager.Instance.barCount++;
                GameManager.Instance.filling += 0.25f;
                threetime = true;
            }
            if (gameObject.transform.name == "Col4" && !fourtime) {
                GameManager.Instance.barCount++;
                GameManager.Instance.filling += 0.25f;
                fourtime = true;
            }

        }
    }

    void OnTriggerExit(Collider other) {
        if (other.transform.name == "DeliveryPoint") {
            if (gameObject.transform.name == "Col1" && onetime) {
                // The flag check means an exit without a matching counted enter changes nothing,
                // so the totals cannot drop below what was added.
                GameManager.Instance.barCount--;
                GameManager.Instance.filling -= 0.25f;
                onetime = false;
            }
            if (gameObject.transform.name == "Col2" && twotime) {
                GameManager.Instance.barCount--;
                GameManager.Instance.filling -= 0.25f;
                twotime = false;
            }
            if (gameObject.transform.name == "Col3" && threetime) {
                GameManager.Instance.barCount--;
                GameManager.Instance.filling -= 0.25f;
                threetime = false;
            }
            if (gameObject.transform.name == "Col4" && fourtime) {
                GameManager.Instance.barCount--;
                GameManager.Instance.filling -= 0.25f;
                fourtime = false;
            }
            // The background is hidden again only once no collider overlaps the delivery point.
            if (GameManager.Instance.barCount == 0) {
                GameObject.Find("BgBar").GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0);
            }
        }
    }

    // Update is called once per frame
    void Update() {
        GameObject.Find("bar").GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, GameManager.Instance.filling, 1);

        if (uniqueScript && GameManager.Instance.barCount == 4 && !firstTime) {

            // A kinematic rigidbody is no longer moved by physics, so the truck stays put while
            // the result is handled.
            GameObject.Find("zeeTruck").GetComponent<Rigidbody>().isKinematic = true;

            // Only level 8 with endLevelLoadContainer still set takes the else branch; every other
            // full bar, including level 8 after the flag is cleared, ends the level.
            if (!GameManager.Instance.endLevelLoadContainer || PlayerPrefs.GetInt("levelConditions") != 8) {
                StartCoroutine(WaitForLevelComplete());
                firstTime = true;
            } else {
                // Zeroing barCount here is what stops the next frame from seeing 4 again and
                // repeating this branch.
                GameManager.Instance.barCount = 0;
                GameManager.Instance.filling = 0f;
                GameObject.Find("0 GAME CONTR").GetComponent<GamePlayScript>().init_Game();
                iTween.MoveTo(GameObject.Find("Loading"), iTween.Hash("x", 0.0f, "y", 0.0f, "time", 0.1f, "islocal", true, "delay", 0.0f, "easetype", iTween.EaseType.easeOutElastic));
                // Last_Level_Cont moves the delivery point, so the next full bar needs the truck
                // at the new spot.
                GameObject.Find("0 GAME CONTR").GetComponent<GamePlayScript>().Last_Level_Cont();
                GameObject.Find("BgBar").GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0);
                GameObject.Find("bar").GetComponent<tk2dClippedSprite>().ClipRect = new Rect(0, 0, GameManager.Instance.filling, 1);

                Debug.Log("this is the ....");
                GameObject.Find("Col1").GetComponent<BarFillingScript>().onetime = false;
                GameObject.Find("Col2").GetComponent<BarFillingScript>().twotime = false;
                GameObject.Find("Col3").GetComponent<BarFillingScript>().threetime = false;
                GameObject.Find("Col4").GetComponent<BarFillingScript>().fourtime = false;
                firstTime = false;
                iTween.ScaleTo(GameObject.Find("loadingBar"), iTween.Hash("x", 1.32f, "time", 2.0f, "delay", 0.1f, "easetype", iTween.EaseType.linear));

                StartCoroutine(FinishLoadingContainer());
            }

        }
    }
    /// <summary>
    /// Clearing endLevelLoadContainer after the 2-second wait makes the next full bar end the level
    /// instead of repeating the second-leg setup.
    /// </summary>
    IEnumerator FinishLoadingContainer() {
        yield return new WaitForSeconds(2f);
        GameManager.Instance.endLevelLoadContainer = false;
        iTween.MoveTo(GameObject.Find("Loading"), iTween.Hash("x", 10.0f, "y", 10.0f, "time", 0.1f, "islocal", true, "delay", 0.0f, "easetype", iTween.EaseType.easeOutElastic));

        yield return new WaitForSeconds(0.2f);
        onetime = false;
        twotime = false;
        threetime = false;
        fourtime = false;
        firstTime = false;
        // btnOk unfreezes the truck and restarts the timer with the levelTime set by
        // Last_Level_Cont.
        GameObject.Find("0 GAME CONTR").GetComponent<GamePlayScript>().btnOk();
        // Clears all four flags on each of Col1 to Col4, since each instance only ever holds the
        // flag for its own name.
        for (int i = 1; i < 5; i++) {
            GameObject.Find("Col" + i).GetComponent<BarFillingScript>().onetime = false;
            GameObject.Find("Col" + i).GetComponent<BarFillingScript>().twotime = false;
            GameObject.Find("Col" + i).GetComponent<BarFillingScript>().threetime = false;
            GameObject.Find("Col" + i).GetComponent<BarFillingScript>().fourtime = false;
        }
    }

    /// <summary>
    /// Raises the saved unlock level only when the played level equals it; playing level 3 with
    /// Level 3 saves 4, replaying level 2 with Level 4 saves nothing, and level 8 has no branch.
    /// </summary>
    IEnumerator WaitForLevelComplete() {
        if (PlayerPrefs.GetInt("levelConditions") == PlayerPrefs.GetInt("Level")) {
            if (PlayerPrefs.GetInt("Level") == 1) {
                print("L1");
                PlayerPrefs.SetInt("Level", 2);
            } else if (PlayerPrefs.GetInt("Level") == 2) {
                print("L2");
                PlayerPrefs.SetInt("Level", 3);
            } else if (PlayerPrefs.GetInt("Level") == 3) {
                print("L3");
                PlayerPrefs.SetInt("Level", 4);
            } else if (PlayerPrefs.GetInt("Level") == 4) {
                print("L4");
                PlayerPrefs.SetInt("Level", 5);
            } else if (PlayerPrefs.GetInt("Level") == 5) {
                print("L5");
                PlayerPrefs.SetInt("Level", 6);
            } else if (PlayerPrefs.GetInt("Level") == 6) {
                print("L6");
                PlayerPrefs.SetInt("Level", 7);
            } else if (PlayerPrefs.GetInt("Level") == 7) {
                print("L7");
                PlayerPrefs.SetInt("Level", 8);
            }
        }
        yield return new WaitForSeconds(0.5f);
        // Setting win lets GamePlayScript.endFunc skip its time-over screen if the timer runs out
        // during these waits.
        GameManager.Instance.win = true;
        GameObject.Find("BgBar").GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0);
        GameObject.Find("bar").GetComponent<tk2dClippedSprite>().color = new Color(1, 1, 1, 0);
        GameObject.Find("0 GAME CONTR").GetComponent<GamePlayScript>().ColorChangeToZero();
        yield return new WaitForSeconds(0.5f);
        if (PlayerPrefs.GetInt("levelConditions") == 8) {
            iTween.MoveTo(GameObject.Find("Win"), iTween.Hash("x", 0.0f, "y", 0.0f, "time", 1f, "islocal", true, "delay", 0.5f, "easetype", iTween.EaseType.easeOutElastic));
        } else {
            iTween.MoveTo(GameObject.Find("LevelComplete"), iTween.Hash("x", 0.0f, "y", 0.0f, "time", 1f, "islocal", true, "delay", 0.5f, "easetype", iTween.EaseType.easeOutElastic));
        }
    }
}
