using System;
using UnityEngine;

[Serializable]
public class PhotoMode : MonoBehaviour
{
	public GameObject GuiPanel;

	public bool hideGui;

	public virtual void Start()
	{
	}

	public virtual void HideGui()
	{
		// The panel is shown while the GUI is not hidden.
		hideGui = !hideGui;
		if (!hideGui)
			GuiPanel.SetActive(true);
		else
			GuiPanel.SetActive(false);
	}
}
