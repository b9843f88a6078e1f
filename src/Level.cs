using UnityEngine;

/// <summary>
/// Per-level settings held as inspector data: the number range, target, time limit and bonus range.
/// </summary>
public class Level : MonoBehaviour {

    public int levelId;
    public int minNumber;
    public int maxNumber;
    public int targetNumber;
    public int maxTime;
    public int minBonusCount;
    public int maxBonusCount;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
