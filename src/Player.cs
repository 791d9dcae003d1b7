/*
 * Controls the player body: Update turns jump and horizontal input into velocity and force, sets
 * facing and animator flags, and relies on the grounded flag FixedUpdate refreshes each physics
 * step. A Deadly collision or Death message launches the body, then after one second records the
 * level and loads the death screen.
 */
using UnityEngine;

public class Player : MonoBehaviour {

	public float jumpVelocity;
	public float minJumpVelocity;
	public float moveForce;
	public float moveSpeed = 5;
	public float moveDrag = 0.75f;

	[HideInInspector]
	public bool grounded;
	public bool moving;

	public Vector3 rightFacingScale;
	public Vector3 leftFacingScale;

	public Animator animator;

	// Use this for initialization
	void Start () {
		rightFacingScale = transform.localScale;
		leftFacingScale = transform.localScale;
		leftFacingScale.x *= -1;

		animator = GetComponent(typeof(Animator)) as Animator;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Tops vertical speed up to exactly jumpVelocity; faster rising is left alone.
		if(Input.GetButtonDown("Jump") && grounded)
			if(rigidbody.velocity.y < jumpVelocity)
			{
				Vector3 velocity = rigidbody.velocity;
				velocity.y += jumpVelocity - rigidbody.velocity.y;
				rigidbody.velocity = velocity;
			}

		// Releasing Jump early cuts rising speed to minJumpVelocity, shortening the hop.
		if(Input.GetButtonUp("Jump"))
			if(rigidbody.velocity.y > minJumpVelocity)
			{
				Vector3 velocity = rigidbody.velocity;
				velocity.y = minJumpVelocity;
				rigidbody.velocity = velocity;
			}
		
		if(Input.GetAxis("Horizontal") != 0)
		{
			int direction = Input.GetAxis("Horizontal") <= 0 ? -1 : 1;

			// Force is added only below moveSpeed in the pressed direction, capping walking speed.
			if(rigidbody.velocity.x * direction < moveSpeed)
				rigidbody.AddForce(Vector2.right * Input.GetAxis("Horizontal") * moveForce);

			transform.localScale = direction > 0 ? rightFacingScale : leftFacingScale;

			moving = true;
		} else { moving = false; }

		animator.SetBool("moving", moving);
		animator.SetBool("jumping", !grounded);

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("mainMenu");
		}
	}

	void FixedUpdate()
	{
		// A 0.2-radius sphere 0.4 below the pivot, tested against the Ground layer only.
		grounded = Physics.CheckSphere(transform.position + Vector3.down * 0.4f, 0.2f, 1 << LayerMask.NameToLayer("Ground"));
		
		if(grounded && !moving)
		{
			Vector3 velocity = rigidbody.velocity;
			// Keeps moveDrag of horizontal speed per step, e.g. 0.75 takes 10 to about 5.6 in two
			// steps.
			velocity.x *= moveDrag;
			rigidbody.velocity = velocity;
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.CompareTag("Deadly"))
		{
			Death();
		}
	}

	void Death()
	{
		Debug.Log("Deaded");
		collider.enabled = false;
		rigidbody.velocity = new Vector3(0, 10, -10);
		rigidbody.constraints = RigidbodyConstraints.FreezePositionX;

		Invoke("GoToDeathScreen", 1);
	}

	void GoToDeathScreen()
	{
		// Stored so a MenuButton with returnToLastScene can reload this level.
		StaticState.lastScene = Application.loadedLevelName;
		Application.LoadLevel("deathScreen");
	}
}
