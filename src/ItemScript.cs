using UnityEngine;

/// <summary>
/// Breakable item: each shot hit lowers itemHealth by one and plays a damage stage. Starting at 4,
/// hits trigger destroy_0, destroy_1, destroy_2, then destroy_3 with the collider disabled, and
/// above 4 the first stage repeats. A negative health never reaches zero, so it only ever plays
/// destroy_0.
/// </summary>
public class ItemScript : MonoBehaviour {

	/// <summary>
	/// durability of the item (one shot should alter the health)
	/// </summary>
	public int itemHealth;

	/// <summary>
	/// the attached BoxCollider2d component (CACHED)
	/// </summary>
	private BoxCollider2D boxCollider;

	/// <summary>
	/// the animator of the gameobject (CACHED)
	/// </summary>
	private Animator anim;

	/// <summary>
	/// element of box is starting to get destroyed
	/// </summary>
	private string DESTROY_ZERO = "destroy_0_trigger";

	/// <summary>
	/// element of box is starting to get destroyed
	/// </summary>
	private string DESTROY_ONE = "destroy_1_trigger";

	/// <summary>
	/// element of box is destroyed in a medium way
	/// </summary>
	private string DESTROY_TWO = "destroy_2_trigger";

	/// <summary>
	/// the element is no longer alive
	/// </summary>
	private string DESTROY_THREE = "destroy_3_trigger";

	/// <summary>
	/// the current rigidbody with its settings
	/// </summary>
	private Rigidbody2D rb2d;

	/// <summary>
	/// An Animator is required once the item can take damage, and it is only looked up here.
	/// </summary>
	void Start()
	{
		//cache the acquired components
		boxCollider = this.GetComponent<BoxCollider2D>();
		rb2d = this.GetComponent<Rigidbody2D>();
		anim = this.GetComponent<Animator>();

		//prevent further collisions
		if(itemHealth == 0)
		{
			this.destroyBoxCollider();
		}
	}

	/// <summary>
	/// Switches off the boxcollider via the property enabled
	/// </summary>
	public void destroyBoxCollider()
	{
		//disable the collider
		if(boxCollider){
			boxCollider.enabled = false;
		}
	}

	/// <summary>
	/// Raises the trigger enter2 d event, only active when an object is within the collider
	/// based on this check
	/// </summary>
	/// <param name="otherCollider">Other collider.</param>
	void OnTriggerEnter2D(Collider2D otherCollider)
	{
		//check for shot element
		ShotScript shot = otherCollider.gameObject.GetComponent<ShotScript> ();

		//found shot element, than it is alive, continue;
		if(shot != null)
		{
			//destroy the shot element (we have this element in the scene, now less elements should be here)
			Destroy(shot.gameObject);

			//no boxcollider attached, nothing to do
			if(null == boxCollider)
			{
				// The shot has already been destroyed, so it is used up even when the item takes
				// no damage.
				return;
			}

			//itemhealth is zero, than this item is invicible
			if(itemHealth == 0)
			{
				return;
			}

			//box is already destroyed and should be eaten away
			if(boxCollider.enabled == false)
			{
				//nothing to do
				return;
			}

			//the item is definitely affected, diminish the current health
			this.itemHealth -= 1;

			//the item has no more health and should be destroyed, start the animation
			if(this.itemHealth == 0)
			{
				//item is broken, start the animation
				anim.SetTrigger(DESTROY_THREE);

				//destroy the box collider
				this.destroyBoxCollider();
			}
			else if(this.itemHealth == 1)
			{
				//item is earlier destroyed, still not destroyed in a medium way
				anim.SetTrigger(DESTROY_TWO);

			}
			else if(this.itemHealth == 2)
			{
				//first element, destroy it a little bit
				anim.SetTrigger(DESTROY_ONE);
			}
			else
			{
				//first element, destroy it a little bit
				anim.SetTrigger(DESTROY_ZERO);
			}
		}
	}
}
