using UnityEngine;

/// <summary>
/// Pattrik (tag PATTRIK): zombies and their heads take his health; his "healt" child shows it.
/// </summary>
public class Pattrik : MonoBehaviour
{
	public float healt = 100;
}
