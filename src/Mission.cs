/*
 * Advances every mission for a given task and pays each one's reward once it reaches its count.
 */
using UnityEngine;

/// <summary>
/// A task to do count times. Done, it pays its reward once.
/// </summary>
public class Mission : MonoBehaviour
{
    public TaskType task;
    public int count = 1;
    public int reward;
    public int progress;

    public static void Progress(TaskType task, int amount)
    {
        // Every matching mission in the scene advances, so two missions with the same task both
        // gain progress.
        foreach (Mission mission in FindObjectsOfType<Mission>())
        {
            // Finished missions are skipped, so the reward is paid once. An overshoot still pays
            // once: count 2 with progress 1 plus 3 reaches 4.
            if (mission.task == task && mission.progress < mission.count)
            {
                mission.progress += amount;
                if (mission.progress >= mission.count)
                {
                    LANRIDOR.GameManager.Instance.AddMoney(mission.reward);
                    LANRIDOR.GameManager.Instance.ShowInfo("Mission complete! Reward: " + mission.reward);
                }
            }
        }
    }
}
