// Stand-in of the 2D character controller asset: moves its transform by the delta it is given, stopping
// on the 2D colliders ahead and below (those in platformMask), and tells whether it stands on the ground.
using System;
using UnityEngine;

public class CharacterController2D : MonoBehaviour
{
	/// <summary>Gap kept between the body and what it stands on or runs into.</summary>
	const float skin = 0.02f;

	public LayerMask platformMask = -1;
	[HideInInspector]
	public bool isGrounded;
	/// <summary>The movement last made, per second.</summary>
	[HideInInspector]
	public Vector3 velocity;

	public event Action<RaycastHit2D> onControllerCollidedEvent;

	/// <summary>
	/// The rays start at the transform's position raised by the skin; the body's own collider is left
	/// out of them. Moving up is never stopped.
	/// </summary>
	public void move (Vector3 deltaMovement)
	{
		Collider2D own = GetComponent<Collider2D>();
		bool ownEnabled = own != null && own.enabled;
		if (ownEnabled) own.enabled = false;
		Vector3 start = transform.position;
		isGrounded = false;
		if (deltaMovement.x != 0f) {
			float side = Mathf.Sign(deltaMovement.x);
			RaycastHit2D hit = Physics2D.Raycast(new Vector2(start.x, start.y + skin), new Vector2(side, 0f), Mathf.Abs(deltaMovement.x) + skin, platformMask);
			if (hit) {
				deltaMovement.x = side * (hit.distance - skin);
				Collided(hit);
			}
		}
		if (deltaMovement.y <= 0f) {
			RaycastHit2D hit = Physics2D.Raycast(new Vector2(start.x + deltaMovement.x, start.y + skin), new Vector2(0f, -1f), skin - deltaMovement.y, platformMask);
			if (hit) {
				deltaMovement.y = skin - hit.distance;
				isGrounded = true;
				Collided(hit);
			}
		}
		if (ownEnabled) own.enabled = true;
		transform.position = start + deltaMovement;
		if (Time.deltaTime > 0f) velocity = deltaMovement / Time.deltaTime;
	}

	void Collided (RaycastHit2D hit)
	{
		if (onControllerCollidedEvent != null) onControllerCollidedEvent(hit);
	}
}
