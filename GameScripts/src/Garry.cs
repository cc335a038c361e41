using UnityEngine;

/// <summary>
/// Garry (tag GARRI): zombies and their heads take his health; his "healt" child shows it.
/// </summary>
public class Garry : MonoBehaviour
{
	public float healt = 100;
}
