/*
 * Holds a text element for showing a points value.
 */
using UnityEngine;
using TMPro;

public class BattleCellActionUI : MonoBehaviour
{
    public TextMeshProUGUI pointsText;
}
