/*
 * Scissors drag tool that cuts nets. Staying on a target net for cuttingTime seconds plays the
 * cutting animation and a looping sound, then reports NetCut to CleanUpLevelManager and disables
 * that net's collider. Leaving the net early cancels the cut, and a drag shows highlight children
 * on nets not yet cut.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Scissors : DragableObject
{
    public Transform dragPoint;
    public List<GameObject> targets = new List<GameObject>();
	public ParticleSystem particles;
	public bool isDragging;
	
	public float cuttingTime = 2;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (targets.Contains(other.gameObject))
        {
            GetComponent<Animator>().Play("Cutting");
            // Started by name so that StopCoroutine("CutTheNet") in OnTriggerExit2D can cancel it.
            // That call stops every running CutTheNet, so a new contact waits the full cuttingTime
            // again.
            StartCoroutine("CutTheNet", other.gameObject);
            SoundManager.Instance.scissors.loop = true;
            SoundManager.Instance.Play_Scissors();
            // The net's highlight goes off as soon as cutting starts.
            other.transform.GetChild(1).gameObject.SetActive(false);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (targets.Contains(other.gameObject))
        {
            GetComponent<Animator>().Play("ScissorsIdle");
            StopCoroutine("CutTheNet");
            SoundManager.Instance.scissors.loop = false;
            SoundManager.Instance.scissors.Stop();
            Debug.Log("Cutting Stopped");
        }
    }

    IEnumerator CutTheNet(GameObject net)
    {
        Debug.Log("Cutting net");
        yield return new WaitForSeconds(cuttingTime);
        GetComponent<Animator>().Play("ScissorsIdle");
        GameObject.Find("CleanUpLevelManager").GetComponent<CleanUpLevelManager>().NetCut();
        SoundManager.Instance.scissors.loop = false;
        SoundManager.Instance.scissors.Stop();
        // A cut net takes no more cutting and is not highlighted again.
        net.GetComponent<Collider2D>().enabled = false;
    }

    protected override void BeginDragMethod()
    {
        isDragging = true;
        offsetVector = transform.position - dragPoint.position;

        for (int i = 0; i < targets.Count; i++)
        {
            if (targets[i].GetComponent<Collider2D>().enabled)
            {
                targets[i].transform.GetChild(1).gameObject.SetActive(true);
            }
        }
    }
	protected override void EndDragMethod()
    {
        // isDragging tracks only the drag, not whether a cut is in progress.
        isDragging = false;
        SoundManager.Instance.scissors.loop = false;
        SoundManager.Instance.scissors.Stop();

        for (int i = 0; i < targets.Count; i++)
        {
            if (targets[i].GetComponent<Collider2D>().enabled)
            {
                targets[i].transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }

	public void EmitParticles(){
		particles.Emit(30);
	}

}
