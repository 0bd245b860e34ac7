/*
 * A shared flag asset; Activate can only set it true.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewBoolState", menuName = "States/BoolState")]
public class BoolState : ScriptableObject
{
    public bool Bool;

    public void Activate()
    {
        Bool = true;
    }
}
