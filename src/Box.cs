/*
 * A grid tile that shows a number sprite. GenerateNumber picks its value and sprites. When a
 * collider tagged POINTER enters while boxManager.isTouched and boxManager accepts the tile, the
 * tile is added to the path and the line is redrawn.
 */
using UnityEngine;

public class Box : MonoBehaviour
{
    public int col;
    public int row;
    public int index;

    public int Number;
    public Boxer boxManager;

    public bool isMultiplier;

    public AudioClip bubbleSound;

    public Transform centerPoint;
    public Transform numberTransform;

    [HideInInspector] public Sprite SelectedNumber;
    public Sprite SelectedColor;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void GenerateNumber(int min, int max, bool useBonus, int colorIndex)
    {
        var path = "Sprites/Numbers/";

        // Random.Range on ints excludes max. The sprite path uses colorIndex+1 and Number-1, so
        // colorIndex 0 and Number 3 load "Sprites/Numbers/1_2". The bonus branch fixes Number at
        // 10 and swaps the box sprite.
        if (!useBonus)
        {
            Number = Random.Range(min, max);
            isMultiplier = false;
            path += (colorIndex + 1) + "_" + (Number - 1); //Sprites/Numbers/1_0
        }
        else
        {
            Number = 10;
            isMultiplier = true;
            path += "x_x"; //Sprites/Numbers/x_x
            SelectedColor = Resources.Load<Sprite>("Sprites/Boxes/Xbox");
        }

        SelectedNumber = Resources.Load<Sprite>(path);

        var numberRenderer = numberTransform.GetComponent<SpriteRenderer>();
        numberRenderer.sprite = SelectedNumber;
        GetComponent<SpriteRenderer>().sprite = SelectedColor;
    }

    public void ShowCenterPoint()
    {
        centerPoint.gameObject.SetActive(true);
    }

    public void HideCenterPoint()
    {
        centerPoint.gameObject.SetActive(false);
    }

    public Vector3 GetCenterPosition()
    {
        return centerPoint.position;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "POINTER" && boxManager.isTouched)
            if (boxManager.IsAcceptable(this))
            {
                boxManager.AddPointToPath(this);
                boxManager.DrawLine(false);
            }
    }
}
