// Stand-in of the puppet rig asset: only the switch that faces the rig the other way; the rig itself is art.
using UnityEngine;

public class Puppet2D_GlobalControl : MonoBehaviour
{
	public bool flip;
}
