/*
 * Runs the bubble grid: it lays out boxes and containers by row and column, follows an EasyTouch
 * drag that chains boxes into a path, and pops the chain when the drag ends. A drag start puts the
 * touched box into the path, Update keeps the pointer under the finger and draws a short-lived
 * trail, and each AddPointToPath call recomputes the total shown by the pointer's number
 * displayer. On drag end a path longer than one box is scored through GameActions, and its boxes
 * are destroyed and replaced from above; a shorter path is only released.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using HedgehogTeam.EasyTouch;

public class Boxer : MonoBehaviour {

    public int maxCol;
    public int maxRow;
    public Transform gameArea;
    public GameObject boxRef;
    public GameObject containerRef;
    public GameObject pointer;
    private Box startBox;
    private Box endBox;
    private Pointer pointerScript;

	/// <summary>
	/// Cell spacing in local units; the Y offsets are negative, so rows run downward.
	/// </summary>
	private float bXoffset = 1f;
	private float bYoffset = -0.99000007f;
	private float cXoffset = 1f;
	private float cYoffset = -1.02f;
	private float cYshift = 0.1f;


    [HideInInspector]
    public GameActions main;
    [HideInInspector]
    public bool isTouched;
    [HideInInspector]
    public List<Box> boxes;
    [HideInInspector]
    public List<BoxContainer> containers;
    private List<Box> path;
    private List<GameObject> lines;
    private int currentCalculatedNumber;
    public List<Sprite> colorList;
    public int ColorCount;


	private int minCollectCount = 1;

    /// <summary>
    /// Bonus boxes still allowed to appear; each one generated spends one.
    /// </summary>
    private int bonusCount;


    // Use this for initialization
    void Start() {
        path = new List<Box>();
        lines = new List<GameObject>();
        main = GetComponent<GameActions>();
        pointerScript = pointer.GetComponent<Pointer>();
        pointerScript.boxer = this;

    }

    void OnEnable()
    {
        EasyTouch.On_DragStart += OnTouchDown;
        EasyTouch.On_DragEnd += OnTouchUp;
        EasyTouch.On_Drag += OnTouchMove;
    }

    void OnDestroy()
    {
        EasyTouch.On_DragStart -= OnTouchDown;
        EasyTouch.On_DragEnd -= OnTouchUp;
        EasyTouch.On_Drag -= OnTouchMove;
    }

    // Update is called once per frame
    void Update() {

        // While touched, a line from the pointer's start to the finger is drawn and destroyed
        // after 0.03 seconds, so a fresh trail appears each frame.
        if (EasyTouch.current != null && path.Count > 0)
        {
            Vector3 mousePos = EasyTouch.current.position;
            Vector3 mp = Camera.main.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, -5));
            pointer.transform.position = new Vector3(mp.x, mp.y, -1);

            if (isTouched)
            {
                pointerScript.DrawLine(pointer.transform.position, true, .03f);
            }

        }
    }

    public void GenerateInitialBoxes(int _bonusCount) {
        bonusCount = _bonusCount;
        boxes = new List<Box>();
        // Row i sits at y = i * bYoffset and column j at x = j, so row 2, column 3 lands near (3,
        // -1.98).
        for (int i = 0; i < maxRow; i++)
        {
            for (int j = 0; j < maxCol; j++)
            {
                GenerateBox(new Vector3(j * bXoffset, i * bYoffset, -2));
            }
        }
    }

    private Box GenerateBox(Vector3 position)
    {
        GameObject go = Instantiate(boxRef);
        go.transform.SetParent(gameArea);
        go.transform.localPosition = position;
        go.name = "BOX_" + boxes.Count;

        // Integer Random.Range excludes its upper bound, so ColorCount must not exceed colorList's
        // size.
        int colorIndex = Random.Range(0, ColorCount);

        Box box = go.GetComponent<Box>();
        box.index = boxes.Count;
		box.SelectedColor = colorList[colorIndex];
		box.boxManager = this;

        bool isBonus = false;
        if (bonusCount > 0) {
            isBonus = RandomBonusCheck();
        }

		box.GenerateNumber(main.minNumber, main.maxNumber, isBonus, colorIndex);
        boxes.Add(box);
        return box;
    }
    
    private bool RandomBonusCheck() {
        // About a 1 in 100 chance per generated box.
        if (Random.Range(0, 100) == 5) {
            bonusCount--;
            return true;
        }
        return false;
    }

    public void SetLevelBonusCount(int _bonusCount) {
        bonusCount += _bonusCount;
    }

    public void GenerateBoxContainers() {
        containers = new List<BoxContainer>();
        for (int i = 0; i < maxRow; i++)
        {
            for (int j = 0; j < maxCol; j++)
            {
                GameObject go = Instantiate(containerRef);
                go.transform.SetParent(gameArea);
                go.transform.localPosition = new Vector3(j * cXoffset, i * cYoffset + cYshift, -1);
                BoxContainer container = go.GetComponent<BoxContainer>();
                container.col = j;
                container.row = i;
                // Each container's index is its own grid position, as a bubble's is at creation.
                container.index = i * maxCol + j;
                container.boxManager = this;
                containers.Add(container);
            }
        }
    }

    public void OnTouchDown(Gesture gesture) {
        // Toggled, not set; with paired start and end events it stays true for the length of a
        // drag.
        isTouched = !isTouched;


		if (gesture.pickedObject != null) {
            pointerScript.ShowNumberDisplayer();
			Debug.Log ("Touch down 1 :" + gesture.pickedObject.name);
            startBox = gesture.pickedObject.gameObject.GetComponent<Box>();
			if (startBox != null && !startBox.isMultiplier)
            {
				Vector3 boxPosition = startBox.GetCenterPosition();
                AddPointToPath(this.startBox);

                if (path.Count == 1) {
                    pointerScript.SetDisplayerPosition(boxPosition);
                }

				pointerScript.start = new Vector3 (boxPosition.x,boxPosition.y, -1);
				Debug.Log("Touch down 2");
            }

		} else {
			Debug.Log ("Touch down but gesture null!!!");
		}
    }

    public void OnTouchUp(Gesture gesture) {
        pointerScript.HideNumberDisplayer();

        isTouched = !isTouched;
        // minCollectCount is 1, so a single-box path is released without scoring or popping.
        if (path.Count > minCollectCount)
        {
            DrawLine(true);
            StartCoroutine(ClearBox(true));

        }
        else
        { 
            StartCoroutine(ClearBox(false));
        }
        // Resetting start and end to zero makes Pointer draw nothing until a new path sets a
        // start.
        ClearLines();
        pointerScript.drawable = false;
    }

    public void OnTouchMove(Gesture gesture) {
        
    }

    public void DrawLine(bool final) {
        // A non-final call moves the start to the last box so the next segment continues from it;
        // scoring happens only on a final call.
        pointerScript.end = path[path.Count-1].GetCenterPosition();
        GameObject lineObj = pointerScript.DrawLine(false);
        lines.Add(lineObj);


        if (final)
        {
            if (path.Count > minCollectCount) {
                main.SetScore(CalculateScore());
            }
            
        }
        else {
            pointerScript.start = pointerScript.end;
        }
    }

    /// <summary>
    /// Numbers below 10 are summed until a multiplier switches to multiplying; numbers of 10 or
    /// more before it add nothing. For 3, 4, a multiplier box numbered 10 or more, then 2, the
    /// result is (3 + 4) * 2 = 14.
    /// </summary>
    private int CalculateScore() {
        int sum = 0;
        bool isMultiply = false;
        foreach (Box box in path)
        {
            if (box.Number < 10 && !isMultiply)
            {
                sum += box.Number;
            } else if (box.isMultiplier) {
                isMultiply = true;
            }
            else if (isMultiply)
            {
                sum *= box.Number;
            }           
        }
        return sum;
    }



    private void ClearLines()
    {
        foreach (GameObject line in lines)
        {
            Destroy(line);
        }
        lines.Clear();
        pointerScript.start = Vector3.zero;
        pointerScript.end = Vector3.zero;
    }

    private IEnumerator ClearBox(bool destroy = true) { 
        // Per column, the row for the next replacement, starting one row above the grid and rising
        // one row per cleared box; indexing by col allows only six columns.
        float[] backupCols = new float[6] { -1f, -1f, -1f, -1f, -1f, -1f };
        // The path is handed over and emptied at once, so a drag begun while these bubbles pop
        // builds a path of its own.
        List<Box> clearedPath = new List<Box>(path);
        path.Clear();
        foreach (Box box in clearedPath)
        {
            if(!destroy) {
                box.HideCenterPoint();
                continue;
            }

            // Two cleared boxes in column 2 get replacements at y ≈ 0.99 and 1.98, stacked above
            // the top row.
            float indent = backupCols[box.col];

            GenerateBox(new Vector3(box.col * bXoffset,indent * bYoffset,-2));
            backupCols[box.col] = indent + -1f;
            AudioSource audio = box.GetComponent<AudioSource>();

            // A box numbered 10 plays the bonus sound instead of its own bubble sound.
            if (box.Number == 10) {
                //sound for explode balloon
                main.PlayBonusSound();
            } else {
                audio.PlayOneShot(box.bubbleSound, 1f);
            }

            // Waiting 0.02 seconds per box makes a chain pop one box after another.
            yield return new WaitForSeconds(.02f);
            Destroy(box.gameObject);
        }
    }

    public void AddPointToPath(Box box) {
        path.Add(box);
        ShowHideCenterPoints();
        currentCalculatedNumber = CalculateScore();
        pointerScript.SetCountOfSum(currentCalculatedNumber);

    }

    /// <summary>
    /// Only the first and last path boxes, plus any box numbered 10, keep their center point
    /// visible.
    /// </summary>
    private void ShowHideCenterPoints() {

        for (int i=0; i < path.Count; i++) {
            Box box = path[i];
            if (i != 0 && i < path.Count-1 && box.Number != 10) {
                box.HideCenterPoint();
                continue;
            }
            box.ShowCenterPoint();
        }
    }

    /// <summary>
    /// Checks in order: nothing while paused; an empty path takes any non-multiplier box; the box
    /// must be new to the path and touch the last box, diagonals included; one multiplier per path
    /// with only one box after it; and before a multiplier, a non-multiplier box must match the
    /// first box's color.
    /// </summary>
    public bool IsAcceptable(Box box)
    {
        if (main.gamePaused)
        {
            return false;
        }

        int firstMultiplierIdx = -1;
        bool hasUsedMultiplier = IsUsedMultiplier(box, out firstMultiplierIdx);

        if (path.Count < 1 && !box.isMultiplier) {
            return true;
        }

        if (path.Count < 1) {
            return false;
        }

        if(path.Count == 1 && path[0].col == box.col && path[0].row == box.row) {
            Debug.Log(" Not Accept 1.");
            return false;
        }

        if(IsUsedBox(box)) {
            Debug.Log(" Not Accept 2.");
            return false;
        }

        if(path.Count > 0) {
            if(Mathf.Abs(box.col-path[path.Count-1].col) > 1 || 
                Mathf.Abs(box.row-path[path.Count-1].row) > 1) 
                {
                    Debug.Log(" Not Accept 3.");
                    return false;
                }
        }

        if (box.isMultiplier && hasUsedMultiplier) {
            Debug.Log(" Not Accept 6.");
            return false;
        }

        // A multiplier at index 2 lets a path of 3 grow to 4, then blocks further boxes.
        if (hasUsedMultiplier && path.Count > firstMultiplierIdx + 1) {
            Debug.Log(" Not Accept 7.");
            return false;
        }

        if (path[0].SelectedColor != box.SelectedColor && !box.isMultiplier && !hasUsedMultiplier) {
            Debug.Log(" Not Accept 4.");
            return false;
        }

        if(Mathf.Abs(box.col-path[path.Count-1].col) != 1 && 
            Mathf.Abs(box.row-path[path.Count-1].row) != 1) {
                Debug.Log(" Not Accept 5.");
                return false;
            }

        return true;
    }

    public bool IsUsedBox(Box box) {
        foreach(Box b in path) {
            if (b.col == box.col && b.row == box.row) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Looks only at the path, not the box argument; reports the first multiplier's position in the
    /// path, or -1 and false.
    /// </summary>
    public bool IsUsedMultiplier(Box box, out int index) {

        index = -1;
        int position = 0;
        foreach(Box b in path) {
            if (b.isMultiplier) {
                index = position;
                return true;
            }
            position++;
        }

        return false;
    }

}
