/*
 * Draws the connecting lines of a drag and owns the floating number that shows the running total.
 * Line segments run from start to end as LineRenderer objects parented to the Boxer's game area;
 * the DrawLine overloads set one or both points and then share one builder. A start of
 * Vector3.zero means no start point, and then nothing is drawn. Temporary segments are destroyed
 * after their duration, while kept ones are returned to the caller. The displayer is created
 * hidden in Start, and boxer must be assigned before any line is drawn.
 */
using UnityEngine;

public class Pointer : MonoBehaviour {

    [HideInInspector]
	public Boxer boxer;
	public bool drawable;
    [HideInInspector]
	public Vector3 start;
    [HideInInspector]
	public Vector3 end;
	public GameObject linePref;
	public GameObject displayer;

	private Vector3 mousePos;

    [HideInInspector]
    public GameObject sumOfCollect;

	// Use this for initialization
	void Start () {
		start = Vector3.zero;
        sumOfCollect = GenerateNumberDisplayer();
        HideNumberDisplayer();
    }

	// Update is called once per frame
	void Update () {
		
	}

	public void  SetContinue() {
		start = end;
	}
		
	public GameObject DrawLine (Vector3 in_start, Vector3 in_end, bool isTemp, float duration = 0) {
		start = in_start;
		end = in_end;
		return DrawLine(isTemp, duration);
	}

	public GameObject DrawLine (Vector3 in_end, bool isTemp, float duration = 0) {
		end = in_end;
		return DrawLine(isTemp, duration);
	}

	public GameObject DrawLine (bool isTemp, float duration = 0) {
		if (start == Vector3.zero) {
			return null;
		}
		GameObject myLine = Instantiate(linePref, new Vector3(start.x,start.y,-3), Quaternion.identity, boxer.gameArea);
		GenerateLine(myLine);

		if (isTemp) {
			Destroy (myLine, duration);
		}
		return myLine;
	}
		
	private void GenerateLine(GameObject myLine) {
		LineRenderer lr = myLine.GetComponent<LineRenderer> ();

        // Lines copy the pointer sprite's sorting order on the UI layer and use z -3 for both
        // ends.
        lr.sortingOrder = GetComponent<SpriteRenderer>().sortingOrder;
        lr.sortingLayerName = "UI";

        lr.SetPosition (0, new Vector3(start.x,start.y,-3));
		lr.SetPosition (1, new Vector3(end.x,end.y,-3));
	}

    public GameObject GenerateNumberDisplayer()
    {
        GameObject scoreDisplayer = Instantiate(displayer, new Vector3(0, 0, -6), Quaternion.identity);
        scoreDisplayer.GetComponentInChildren<MeshRenderer>().sortingLayerName = "UI";
        scoreDisplayer.GetComponentInChildren<MeshRenderer>().sortingOrder = 50;
        TextMesh scoreText = scoreDisplayer.GetComponentInChildren<TextMesh>();
        scoreText.text = "0";
        return scoreDisplayer;
    }

    public void SetDisplayerPosition(Vector3 pos) {
        // Raised 0.35 above the given point, at z -9.
        sumOfCollect.transform.position = new Vector3(pos.x, pos.y + .35f, -9);
    }

    public void HideNumberDisplayer() {
        sumOfCollect.SetActive(false);
    }

    public void ShowNumberDisplayer() {
        sumOfCollect.SetActive(true);
    }

    public void SetCountOfSum(int value) {
        TextMesh t = sumOfCollect.GetComponentInChildren<TextMesh>();
        t.text = value.ToString();
    }
}
