/*
 * At start, checks each plane's required mission count against MissionManager.missionsUnlocked,
 * marks newly reached planes in PlayerPrefs with a delayed popup, and reports progress to
 * AchievementManager. When the achievement window is open, the popup is not shown and the static
 * unlockWindow flag is set instead.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class UnlockPlanes : MonoBehaviour
{
	/// <summary>
	/// Indexed by plane id; a plane is open when its entry is at most missionsUnlocked.
	/// </summary>
	public int[] missionsToUnlock;
	
	public GameObject popupWindow;	//	спывающее окно с inapw
	public GameObject achievementWindow;//	окно достижений
	
	[System.NonSerialized]
	public static bool unlockWindow;
	
	public int count = 0;
	
	public virtual void Start()
	{
		count = 0;
		for (int i = 0; i < missionsToUnlock.Length; i++)
			if (missionsToUnlock[i] <= MissionManager.missionsUnlocked)
		{
			int open = PlayerPrefs.GetInt("PlaneUnlocked" + i, 0);
			if (open == 0)
			{
				PlayerPrefs.SetInt("PlaneUnlocked" + i, 1);
				PlayerPrefs.Save();
				StartCoroutine_Auto(ShowPopup());
			}
			AchievementManager.Instance().SetProgress("ach_id_grade_" + (i + 1), this.count);

			// Plane 0 is not counted, so thresholds {0,3,5} with 4 missions give count 1.
			if(i>0)count++;
		}
		AchievementManager.Instance().SetProgress("ach_id00_unlockplane", this.count);
		AchievementManager.Instance().SetProgress("ach_id01_unlockallplanes", this.count);
	}
	
	public virtual bool IsPlaneLocked(int planeId)
	{
		return missionsToUnlock[planeId] > MissionManager.missionsUnlocked;
	}
	
	[ContextMenu("ShowPopup")]
	public virtual IEnumerator ShowPopup()
	{
		yield return new WaitForSeconds(0.55f);
		if (achievementWindow.activeSelf)
			unlockWindow = true;
		else
			popupWindow.SetActive(true);
	}
	
	public virtual void Main()
	{
	}
	
}
