/*
 * Drag tool that feeds fish. While it is dragged over the collider named FeadingPlace, a timer
 * fills a progress bar and, once feadingTime is reached, reports to CleanUpLevelManager. Its
 * tilted first child and its particle emission show the feeding only during a drag.
 */
using UnityEngine;
using UnityEngine.UI;

public class Feader : DragableObject
{
    public float feadingTime;
    public Transform dragPoint;
    public Image progressFill;

    private float timer;
    private ParticleSystem.EmissionModule em;
    private bool onPlace;

    private void Start()
    {
        startPos = transform.localPosition;
        parent = transform.parent;
        em = GetComponentInChildren<ParticleSystem>().emission;
        em.enabled = false;
        transform.GetChild(0).rotation = Quaternion.identity;
        timer = 0;
        progressFill.fillAmount = 0;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.name == "FeadingPlace")
        {
            // Emission is per distance moved, so particles only fall while the feeder moves over
            // the feeding place.
            em.rateOverDistance = 10;
            onPlace = true;
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.name == "FeadingPlace")
        {
            em.rateOverDistance = 0;
            onPlace = false;
        }
    }

    protected override void BeginDragMethod()
    {
        offsetVector = transform.position - dragPoint.position;
        Debug.Log("Rotirano za 160");
        transform.GetChild(0).Rotate(new Vector3(0, 0, 160));
        em.enabled = true;
        em.rateOverDistance = 0;
        onPlace = false;
    }
    protected override void DragMethod()
    {
        if (!onPlace) return;
        // The timer is never reset when a drag ends, so progress carries over between drags. For
        // example, feadingTime 4 and timer 1 give a fill of 0.25. Once the bar is full, FishesFed
        // is called on each further drag step over the place.
        if(timer >= feadingTime)
        {
            progressFill.fillAmount = 1;
            GameObject.Find("CleanUpLevelManager").GetComponent<CleanUpLevelManager>().FishesFed();
        }
        else
        {
            timer += Time.deltaTime;
            progressFill.fillAmount = (timer / feadingTime);
        }
    }

    protected override void EndDragMethod()
    {
        transform.GetChild(0).rotation = Quaternion.identity;
        Debug.Log("Rotirano na identity");
        em.enabled = false;
        onPlace = false;
    }
}
