/*
 * Drives a clickable mermaid: Start hides the animated first child, disables the Button and shows
 * one random line from textPool. ShowMermaid activates the child after a delay and enables the
 * Button a second later. HideMermaid plays the departure clip, disables input, then deactivates
 * the child. Both methods share one stored coroutine handle, so a new call cancels a pending show.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MermaidHolder : MonoBehaviour {
	public Text text;
	public string[] textPool;

	GameObject animHolder;
	Animator anim;
	Coroutine showCoroutine;

	void Start () {
		GetComponent<Button> ().enabled = false;
		GetComponent<Collider2D> ().enabled = true;
		GetComponent<Image>().enabled = true;

		animHolder = transform.GetChild (0).gameObject;
		anim = animHolder.GetComponent<Animator> ();
		animHolder.SetActive (false);

		// Integer Random.Range excludes its upper bound, so this picks from 0 to Length-1; an
		// empty pool makes the index fail.
		text.text = textPool[Random.Range(0, textPool.Length)];
	}

	public void ShowMermaid(float delay) {
		if (showCoroutine != null)
			StopCoroutine (showCoroutine);
		showCoroutine = StartCoroutine(ShowMermaidCoroutine(delay));
	}

	IEnumerator ShowMermaidCoroutine(float delay) {
		GetComponent<Collider2D> ().enabled = true;
		GetComponent<Image>().enabled = true;
		yield return new WaitForSeconds (delay);
		animHolder.SetActive (true);
		yield return new WaitForSeconds (1.0f);
		// Clicks are accepted only one second after the child appears.
		GetComponent<Button> ().enabled = true;
	}

	public void HideMermaid() {
		// A pending show would bring her back after she is hidden.
		if (showCoroutine != null)
			StopCoroutine (showCoroutine);
		StartCoroutine (this.HideMermaidCoroutine ());
	}
	
	IEnumerator HideMermaidCoroutine () {
		GetComponent<Button> ().enabled = false;
		GetComponent<Image>().enabled = false;
		anim.Play("MermaidDepart",0,0);

		yield return new WaitForEndOfFrame();
		// The collider is switched off one frame after the Button and Image.
		GetComponent<Collider2D> ().enabled = false;
		yield return new WaitForSeconds (1.0f);
		animHolder.SetActive(false);
	}
}
