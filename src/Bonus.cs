/*
 * Inspector-set data for one bonus kind, plus a runtime bonusCount.
 */
using UnityEngine;

public class Bonus : MonoBehaviour
{
    public int bonusId;
    public string bonusType;
    public int minCount;
    public int maxCount;
    public int ballIndex;
    [HideInInspector] public int bonusCount;
}
