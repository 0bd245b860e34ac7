/*
 * A dialogue speaker asset: localized name and portrait sprite.
 */
using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "NewSpeaker", menuName = "Dialogue/Speaker")]
public class Speaker : ScriptableObject
{
    public LocalizedString speakerLocalizedString;
    public Sprite SpeakerSprite;
}
