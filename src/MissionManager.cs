/*
 * Selects from allMissions the mission whose index DataManager saved as current. It also writes
 * the finished mission's star rating and happiness high score under that same index.
 */
using UnityEngine;

public class MissionManager : MonoBehaviour
{
    public Mission currentMission;
    public GameController gameController;
    public DataManager data;
    public Mission[] allMissions;

    public void LoadCurrentMission()
    {
        // The saved mission index must lie within allMissions.
        currentMission = allMissions[GetCurrentMissionNumber()];
        ActivateMission();
    }

    public int GetCurrentMissionNumber()
    {
        return data.LoadCurrentMission();
    }

    public void ActivateMission()
    {

    }

    public void SaveMissionResults()
    {
        data.SaveMissionRating(GetCurrentMissionNumber(), gameController.starsForThisMission);
        data.SaveMissionHigh(GetCurrentMissionNumber(), gameController.happiness);
    }

    public void FlagReturningFromCompletedMission()
    {
        data.Set_JUSTCOMPLETEDMISSION();
    }
}
