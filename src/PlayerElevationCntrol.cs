/*
 * Applies the min and max fields as the Player airplane's height limits once at start.
 */
using UnityEngine;

[System.Serializable]
public class PlayerElevationCntrol : MonoBehaviour
{
	
	public int min = -100;
	public int max = 120;
	
	private GameObject pPlayer;
	private Airplane pAirplane;
	
	public virtual void Start()
	{
		pPlayer = GameObject.Find("Player");

		pAirplane = (Airplane)pPlayer.GetComponent(typeof(Airplane));
		pAirplane.minHeight = min;
		pAirplane.maxHeight = max;
		// Removes only this component after that single use.
		Object.Destroy(this);
	}
	
	public virtual void Main()
	{
	}
	
}
