using System;
using UnityEngine;

/// <summary>
/// Marks a plane that PlanesManager keeps track of.
/// </summary>
[Serializable]
public class Targetable : MonoBehaviour
{
}
