/*
 * While pause is false, each Update takes scaled frame time off LevelTime; reaching zero clamps it
 * to 0, sets pause and calls GamePlayScript.endFunc.
 */
using UnityEngine;

public class timeManager : MonoBehaviour {
    public float LevelTime;
    public bool pause = true;

    // Update is called once per frame
    void Update() {
        if (!pause) {
            LevelTime -= Time.deltaTime;
            if (LevelTime <= 0f) {
                LevelTime = 0f;
                pause = true;
                GetComponent<GamePlayScript>().endFunc();
            }
        }
    }
}
