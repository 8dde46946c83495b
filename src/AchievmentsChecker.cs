/*
 * Three seconds after start, if other code has set the static tutrialisdone flag, unlocks the
 * skillful achievement on Android and clears the flag so it fires once.
 */
using UnityEngine;
using System.Collections;

public class AchievmentsChecker : MonoBehaviour
{
    public static bool tutrialisdone;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(3f);
        if (tutrialisdone)
        {
            Debug.Log("TUTORIAL IS DONE!");
            if (Application.platform == RuntimePlatform.Android)
            {
                AchievementController.UnlockAchievement(AchievementController.skillful);
            }
            tutrialisdone = false;
        }
        
    }
}
