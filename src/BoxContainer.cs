/*
 * A fixed grid cell that takes whichever BOX-tagged collider enters it as its box and stamps its
 * own col and row onto it.
 */
using UnityEngine;

public class BoxContainer : MonoBehaviour
{
    public int col;
    public int row;
    public int index;

    public Box box;
    public Boxer boxManager;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "BOX")
        {
            box = other.GetComponent<Box>();
            box.col = col;
            box.row = row;
        }
    }
}
