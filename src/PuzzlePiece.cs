/*
 * Puzzle piece that snaps into the slot collider sharing its GameObject name. On a match it
 * animates, disables both colliders and itself, and reports the placement to CleanUpLevelManager.
 */
using UnityEngine;

public class PuzzlePiece : DragableObject
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.name == transform.name)
        {
            // Sorting order 2 while dragged keeps the piece above the others; 1 once it is placed.
            GetComponent<Canvas>().sortingOrder = 1;
            transform.SetParent(other.transform);
            transform.localPosition = Vector2.zero;
            GetComponent<Animator>().enabled = true;
            GetComponent<Animator>().Play("PuzzlePieceInPlace", 0, 0);
            other.enabled = false;
            GetComponent<Collider2D>().enabled = false;
            GameObject.Find("CleanUpLevelManager").GetComponent<CleanUpLevelManager>().PuzzlePiece();
            this.enabled = false;
        }
    }

    protected override void BeginDragMethod()
    {
        GetComponent<Canvas>().sortingOrder = 2;
    }
}
