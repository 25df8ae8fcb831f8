using System;
using UnityEngine;

/// <summary>
/// Lazily created singleton that reports achievement progress to the platform.
/// </summary>
[Serializable]
public class AchievementManager
{
	[NonSerialized]
	private static AchievementManager instance;

	public static AchievementManager Instance()
	{
		if (instance == null)
			instance = new AchievementManager();
		return instance;
	}

	public virtual void SetProgress(string achievementId, int progress)
	{
		Social.ReportProgress(achievementId, progress, null);
	}
}
