using UnityEngine;

/// <summary>
/// Runs the level: its tasks are the trigger objects set by the scene, in order (the Park trigger,
/// then the Drop trigger). Only the current task's trigger is active. Finishing the last task shows
/// the level-complete panel; losing shows the level-failed panel.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public int CurrentLevel;
    public GameObject[] tasks;
    public GameObject levelComplete, levelFailed;
    int task;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        for (int i = 0; i < tasks.Length; i++) {
            tasks[i].SetActive(i == 0);
        }
    }

    public void TaskComplete () {
        task = task + 1;
        if (task < tasks.Length) {
            tasks[task].SetActive(true);
        }
        else {
            levelComplete.SetActive(true);
        }
    }

    public void GameLoose (int reason) {
        levelFailed.SetActive(true);
    }
}
