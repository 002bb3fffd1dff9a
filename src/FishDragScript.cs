/*
 * Lets the player drag a fish or decoration around the tank and throw it away. A press lifts the
 * object onto the canvas and stops a fish from swimming. Update then eases it toward the pointer,
 * clamped below a top line. Triggers with the object named TrashBin set or clear a destroy flag.
 * Release either destroys the object, lowering its slot count or ending the tutorial, or puts it
 * back in the tank at its spawn position.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FishDragScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public float draggingSpeed;
    public Vector3 offsetVector;
    /// <summary>
    /// Index into GlobalVariables.fishIndexes whose count is lowered when this object is trashed.
    /// </summary>
    public int siblingIndex;

    public bool isHoldingItem;

    Vector3 currentPosition;

	bool destroyItem;
    
    Transform sand;
	Transform canvas;
	Transform tank;

	Animator anim;
    
	Vector3 topLimit;

    void Start()
    {
        canvas = GameObject.Find("Canvas").transform;
        sand = GameObject.Find("Canvas/MainFishTank/InsideTank/Sand").transform;
		tank = GameObject.Find("Canvas/MainFishTank/InsideTank").transform;
		// Kept in screen space so it can be compared directly with the pointer position in Update.
		topLimit = Camera.main.WorldToScreenPoint(GameObject.Find("Canvas/TopLimit").transform.position);
		anim = transform.GetChild(0).GetComponent<Animator>();

		currentPosition = transform.localPosition;
    }

	public void OnPointerDown (PointerEventData eventData)
    {
		if (gameObject.tag == "Fish")
		{
			GetComponent<ObjectMovementScript>().enabled = false;
		}

        isHoldingItem = true;
		transform.SetParent(canvas);

		FishPickedUp();
    }
    
    public void OnPointerUp (PointerEventData eventData)
    {
        isHoldingItem = false;

        if (destroyItem)
        {
			GameObject.Find("Canvas/Footer/TrashBin").GetComponent<Animator>().Play("TrashScaleDown");

            // During the tutorial the count is left alone, matching InstantiateFishScript, which
            // only counts fish once the tutorial has been shown.
            if (!GlobalVariables.decoTutorialShown)
            {
                GameObject.Find("Canvas/DecorationTutorial").GetComponent<DecorationTutorial>().EndTutorial();
            }
            else
            {
                GlobalVariables.fishIndexes[siblingIndex]--;
            }

			Destroy(gameObject);
        }
        else
        {
            transform.SetParent(tank);
            // While the tutorial runs, the fish stays frozen after being dropped.
            if (GlobalVariables.decoTutorialShown)
            {
                GetComponent<ObjectMovementScript>().enabled = true;
            }
            // The object goes back to the spawn position stored by ObjectMovementScript, not to
            // the spot where it was released.
            transform.localPosition = GetComponent<ObjectMovementScript>().spawnPosition;
        }
		
		FishPutDown();
    }
	
	public void OnApplicationPause(bool paused)
	{
		// A pause in the Decoration scene drops the object back into the tank, the same way as a
		// release away from the trash.
		if (Application.loadedLevelName == "Decoration")
		{
			isHoldingItem = false;
			transform.SetParent(tank);
			if (GlobalVariables.decoTutorialShown)
			{
				GetComponent<ObjectMovementScript>().enabled = true;
			}
		    transform.localPosition = GetComponent<ObjectMovementScript>().spawnPosition;
		}
        
		FishPutDown();
	}

    void OnTriggerEnter2D(Collider2D other)
    {
		if (other.name == "TrashBin")
		{
			other.GetComponent<Animator>().Play("TrashScaleUp");
			destroyItem = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
		if (other.name == "TrashBin")
		{
			other.GetComponent<Animator>().Play("TrashScaleDown");
			destroyItem = false;
        }
    }

    void Update()
    {
        if (isHoldingItem)
        {
            Vector3 v3 = Input.mousePosition + offsetVector;
            // A z of 100 sets the distance from the camera that ScreenToWorldPoint uses.
            v3.z = 100f;

			Debug.Log(topLimit.y);

			if (v3.y >= topLimit.y)
			{
				v3.y = topLimit.y;
			}

			// Each frame the object covers draggingSpeed*deltaTime of the remaining gap; for
			// example, 10*0.02 covers one fifth of it.
			transform.position = Vector3.Lerp(transform.position, Camera.main.ScreenToWorldPoint(v3), draggingSpeed * Time.deltaTime);
        }
    }

	void FishPickedUp()
	{
		if (anim != null)
		{
			anim.SetBool("IsHolding", true);
		}
	}

	void FishPutDown()
	{
		if (anim != null)
		{
			anim.SetBool("IsHolding", false);
		}
	}
}
