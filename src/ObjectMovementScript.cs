/*
 * Makes a fish or similar object swim inside a rectangle. InitializeMovement sets the borders,
 * optionally from the parent's rect, picks a random spawn point, adds its arguments to the
 * inspector values and sets a starting heading. FixedUpdate moves the object along its own tilted
 * axis every step. When it touches an edge, FixedUpdate pushes it back inside and picks a new
 * tilt. RandomRedirect, rescheduled through Invoke, changes the heading at random intervals.
 * Facing is held in the sign of localScale.x together with translationVector, and flipObject
 * always switches the two as a pair.
 */
using UnityEngine;

public class ObjectMovementScript : MonoBehaviour
{
    [Header("Movement Borders")]
	public bool setParentAsBorder;
    /// <summary>
    /// Inset that SetParentAsBorder applies on every side.
    /// </summary>
    public float borderOffset;
    public float topBorder;
    public float botBorder;
    public float leftBorder;
    public float rightBorder;

    [Header("Movement Parameters")]
    public Vector3 spawnPosition;
    public Vector3 translationVector;
    public bool randomizeDirection = true;

    public float movementSpeed;
    public float maxAngle;
    public float redirectTimeMin;
    public float redirectTimeMax;

    float spawnX;
    float spawnY;

    bool flipValue;

	// Use this for initialization
	void Start ()
    {
        // Only in the Cleaning scene does the object turn at start; RandomRedirect then schedules
        // its own repeats.
        if (Application.loadedLevelName == "Cleaning")
        {
            RandomRedirect();
        }
    }
	
	void FixedUpdate ()
    {
        // Each physics step moves movementSpeed/100 along the negated translationVector in the
        // object's rotated axes; for example, speed 0.3 moves 0.003 per step.
        transform.Translate(-translationVector * movementSpeed / 100);

        // Object reaches edge on TOP
        if (transform.localPosition.y >= topBorder)
        {
            // Dropping the pending RandomRedirect keeps it from firing right after the border
            // turn; a new one is scheduled below.
            CancelInvoke();           
            // The push back is movementSpeed/50, twice a normal step, while the bottom and side
            // pushes use /20, five times a normal step.
            transform.Translate(Vector3.down * movementSpeed / 50);

            // Beyond 70% of a side border the object always flips; for example, with rightBorder
            // 200 that means x above 140. Elsewhere it flips only on RandomFlip's chance.
            if (transform.localPosition.x > (rightBorder * 0.7f) || transform.localPosition.x < (leftBorder * 0.7f))
            {
                Redirect(-maxAngle, -2, true);
            }
            else
            {
                Redirect(-maxAngle, -2, RandomFlip());
            }

            if (randomizeDirection)
            {
                Invoke("RandomRedirect", Random.Range(redirectTimeMin, redirectTimeMax));
            }
        }
        

        // Object reaches edge on BOTTOM
        if (transform.localPosition.y <= botBorder)
        {
            CancelInvoke();
            transform.Translate(Vector3.up * movementSpeed / 20);

			if (transform.localPosition.x > (rightBorder * 0.7f) || transform.localPosition.x < (leftBorder * 0.7f))
			{
				Redirect(2, maxAngle, true);
			}
			else
			{
				Redirect(2, maxAngle, RandomFlip());
			}

            if (randomizeDirection)
            {
                Invoke("RandomRedirect", Random.Range(redirectTimeMin, redirectTimeMax));
            }
        }

        // Object reaches edge on RIGHT or LEFT
        if (transform.localPosition.x >= rightBorder || transform.localPosition.x <= leftBorder) 
        {
            CancelInvoke();
            transform.Translate(translationVector * movementSpeed / 20);

            // At a side border the object always flips. Near the bottom the new angle is positive,
            // near the top it is negative, and otherwise it is anywhere within ±maxAngle.
            if (transform.localPosition.y <= (botBorder * 0.7f))
            {
                Redirect(0.2f, maxAngle, true);
            }            
            else if (transform.localPosition.y >= (topBorder * 0.7f))
            {
                Redirect(-maxAngle, -0.2f, true);
            }
            else
            {
                Redirect(-maxAngle, maxAngle, true);
            }

            if (randomizeDirection)
            {
                Invoke("RandomRedirect", Random.Range(redirectTimeMin, redirectTimeMax));
            }
        }
    }

    public void InitializeMovement(float speed, float angle, float redirectMin, float redirectMax, bool randomPos, bool randFlip)
    {
        translationVector = new Vector3(1, 0, 0);

		if (setParentAsBorder)
		{
			SetParentAsBorder(borderOffset);
		}

        if (randomPos)
        {
            spawnX = Random.Range(leftBorder, rightBorder);
            spawnY = Random.Range(botBorder, topBorder);
            spawnPosition = new Vector3(spawnX, spawnY, 0);

            // No sparkle is shown while a scene is loading.
            if (!GlobalVariables.sceneLoading)
            {
                GameObject.Find("DecorationManager").GetComponent<DecorationManager>().ShowSparkle(spawnPosition);
            }

            // The checks are strict, so a spawn point exactly on a border is only logged and the
            // position is left unchanged.
            if (spawnPosition.x > leftBorder && spawnPosition.x < rightBorder && 
                spawnPosition.y > botBorder && spawnPosition.y < topBorder)
            {
                transform.localPosition = spawnPosition;
            }
            else
            {
                Debug.Log("Starting position is out of borders. Check if borders are set correctly, or change the start position");
            }            
        }

        // Arguments are added to the inspector values rather than replacing them; for example, an
        // inspector maxAngle of 20 plus an angle of 15 gives 35.
        movementSpeed += speed;
        maxAngle += angle;
        redirectTimeMin += redirectMin;
        redirectTimeMax += redirectMax;
        
        if (randFlip)
        {
            Redirect(-maxAngle, maxAngle, movementSpeed, RandomFlip());
        }
        else
        {
            Redirect(-maxAngle, maxAngle, movementSpeed, false);
        }        

        if (randomizeDirection)
        {
			Invoke("RandomRedirect", Random.Range(redirectTimeMin, redirectTimeMax));
		}
    }


    void Redirect(float min, float max, bool flip)
    {
        // With mirrored scale the angle is negated, so the same range gives the same tilt relative
        // to the way the object faces.
        if (transform.localScale.x < 0)
        {
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, -Random.Range(min, max));
        }
        else
        {
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, Random.Range(min, max));
        }

        if (flip)
        {
            flipObject();
        }
    }

    void Redirect(float min, float max, float speed, bool flip)
    {
        movementSpeed = speed;
		
		if (transform.localScale.x < 0)
        {
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, -Random.Range(min, max));
        }
        else
        {
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, Random.Range(min, max));
        }

        if (flip)
        {
            flipObject();
        }
    }

	public void SetParentAsBorder(float offset)
	{
		// Borders are half the parent's rect size minus the offset, which matches local positions
		// when the parent's pivot is at its centre; for example, height 400 with offset 20 gives
		// top 180 and bottom -180.
		topBorder = transform.parent.GetComponent<RectTransform>().rect.height / 2 - offset;
		botBorder = -transform.parent.GetComponent<RectTransform>().rect.height / 2 + offset;
		rightBorder = transform.parent.GetComponent<RectTransform>().rect.width / 2 - offset;
		leftBorder = -transform.parent.GetComponent<RectTransform>().rect.width / 2 + offset;
	}

	void RandomRedirect()
    {
        Redirect(-maxAngle, maxAngle, RandomFlip());

        if (randomizeDirection)
        {
			Invoke("RandomRedirect", Random.Range(redirectTimeMin, redirectTimeMax));
		}
    }

    /// <summary>
    /// Returns true about 21% of the time, whenever Random.value is above 0.79.
    /// </summary>
    bool RandomFlip()
    {
        if (Random.value > 0.79f)
        {
            return true;
        }

        return false;
    }

    void flipObject()
    {
        if (transform.localScale.x > 0)
        {
            // Scale is set to exactly ±1, so any other scale on the object is discarded.
            transform.localScale = new Vector3(-1, 1, 1);            
            translationVector = new Vector3(-1, 0, 0);
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
            translationVector = new Vector3(1, 0, 0);
        }
    }

    void OnDisable()
    {
        // Disabling cancels any pending RandomRedirect. Re-enabling does not reschedule it, so
        // random turns resume only after the next border hit.
        CancelInvoke();
    }
    
}
