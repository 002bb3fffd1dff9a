/*
 * Vacuum drag tool that fades oil stains. Entering a target stain starts emission and the vacuum
 * sound, and Update lowers the stain's alpha each frame. A fully faded stain is swapped for its
 * cleaned child, switched off for collisions and reported to CleanUpLevelManager. Dragging shows
 * highlight children on stains still to be cleaned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OilCleanUp : DragableObject
{
    public Transform dragPoint;
    public ParticleSystem particleSys;
    public List<GameObject> targets = new List<GameObject>();
	
    private Image oilStain;
    private bool cleaningOil;
    /// <summary>
    /// A copy of the particle system's EmissionModule. Unity modules write through to the system,
    /// so setting rateOverTime here changes the live particles. It is fetched in BeginDragMethod.
    /// </summary>
    private ParticleSystem.EmissionModule emission;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (targets.Contains(other.gameObject))
        {
            cleaningOil = true;
            oilStain = other.GetComponent<Image>();
            emission.rateOverTime = 100;

            SoundManager.Instance.Play_Vacum();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (targets.Contains(other.gameObject))
        {
            cleaningOil = false;
            oilStain = null;
            emission.rateOverTime = 0;

            SoundManager.Instance.Stop_Vacum();
        }
    }

    private void Update()
    {
        if (cleaningOil)
        {
            if (oilStain != null)
            {
                // Fades per frame, not per second: at 0.008 per frame, a stain goes from alpha 1
                // to 0 in 125 frames of contact.
                oilStain.color -= new Color(0, 0, 0, 0.008f);

                if (oilStain.color.a <= 0)
                {
                    oilStain.transform.GetChild(0).gameObject.SetActive(false);
                    oilStain.transform.GetChild(1).gameObject.SetActive(true);
                    emission.rateOverTime = 0;
                    // Disabling the collider stops further triggers and keeps BeginDragMethod from
                    // highlighting this stain again.
                    oilStain.GetComponent<Collider2D>().enabled = false;
					oilStain = null;
					cleaningOil = false;
					GameObject.Find("CleanUpLevelManager").GetComponent<CleanUpLevelManager>().OilStainCleaned();
                    SoundManager.Instance.Stop_Vacum();
                }
            }
        }
    }

    protected override void BeginDragMethod()
    {
        offsetVector = transform.position - dragPoint.position;
        particleSys.gameObject.SetActive(true);
        emission = particleSys.emission;
        emission.rateOverTime = 0;

        for(int i = 0; i <targets.Count; i++)
        {
            if(targets[i].GetComponent<Collider2D>().enabled)
            {
                targets[i].transform.GetChild(0).gameObject.SetActive(true);
            }
        }
    }

    protected override void EndDragMethod()
    {
        SoundManager.Instance.Stop_Vacum();

        particleSys.gameObject.SetActive(false);
        for (int i = 0; i < targets.Count; i++)
        {
            if (targets[i].GetComponent<Image>().enabled)
            {
                targets[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }
}
