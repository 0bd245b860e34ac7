using UnityEngine;
using UnityEngine.Localization;

[System.Serializable]
public class DialogueAnswer
{
    public LocalizedString dialogueLocalizedString; // Linea de respuesta en pantalla para el jugador.
    public GameEvent answerEvent; //Evento al dar respuesta.
    public Dialogue AnswerDialogue; //Cambio de dialogo.

    /// <summary>
    /// A null event is skipped, so an answer can just switch dialogue or continue.
    /// </summary>
    public void RaiseEvent() //Invocar del evento si existe uno en ScriptableObject.
    {
        if(answerEvent != null)
        {
            answerEvent.Raise();
        }
    }
}
