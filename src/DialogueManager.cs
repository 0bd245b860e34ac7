using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Localization.Components;

/// <summary>
/// Runs one dialogue at a time. currentIndex always points to the line after the one on screen.
/// </summary>
public class DialogueManager : Singleton<DialogueManager>
{
    public DialogueDatabase database;

    [Header("dialogue")]
    [SerializeField] private GameObject dialogueObject;
    [SerializeField] private LocalizeStringEvent DialogueLineStringEvent;
    [SerializeField] private LocalizeStringEvent SpeakerStringEvent;
    [SerializeField] private TextMeshProUGUI SpeakerNameText;
    [SerializeField] private TextMeshProUGUI DialogueLineText;
    [SerializeField] private Image SpeakerImage;

    [Header("Answer")]
    [SerializeField] private Transform AnswersParent;
    [SerializeField] private GameObject AnswerPrefab;

    private int currentIndex;
    private Dialogue currentDialogue; //Dialogo actual
    private DialogueAnswer currentAnswer; //Respuesta actual
    private bool inDialogue; //Estado de dialogo
    private bool isAnswering; //Estado de respuesta

    protected override void Awake()
    {
        base.Awake();
    }
    private void Update()
    {
        // Jump only advances while no answer buttons wait. Answer buttons advance through their
        // own click.
        if (inDialogue && Input.GetButtonDown("Jump") && !isAnswering)//Controlar dialogo
        {
            ReadNext();
        }
    }
    public void StartDialogue(Dialogue dialogue)
    {
        dialogueObject.SetActive(true);
        inDialogue = true;
        currentIndex = 0;
        currentDialogue = dialogue;

        SpeakerNameText.text = "";
        DialogueLineText.text = "";
        // An object tagged Player with a PlayerController must exist here, and again when the
        // dialogue ends.
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().SetState(PlayerControllerState.Dialogue);

        ReadNext();
    }
    public void EndDialogue()
    {
        inDialogue = false;
        dialogueObject.SetActive(false);
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().SetState(PlayerControllerState.Walk);

    }
    /// <summary>
    /// Fires the event of the line just left, not the one about to show. At index 0 no line has
    /// been shown yet, so nothing fires.
    /// </summary>
    private void RaiseDialogueEvent()
    {
        if(currentIndex != 0)
        {
            DialogueLine line = currentDialogue.GetDialogueLine(currentIndex -1);
            if( line.dialogueEvent != null)
            {
                line.dialogueEvent.Raise();
            }
        }
    }
    public void ReadNext() //Lectura de dialogo.
    {
        if(isAnswering == true)
        {
            return;
        }
        // The dialogue closes before the last line's event fires. An event that starts a new
        // dialogue is then not shut right after.
        if(currentIndex >= currentDialogue.GetLenght())//Si se termina la lectura del dialogo, termina el dialogo.
        {
            EndDialogue();
            RaiseDialogueEvent();
            return;
        }
        RaiseDialogueEvent();
        DialogueLine line = currentDialogue.GetDialogueLine(currentIndex); //Toma la linea de dialogo actual.

        SpeakerStringEvent.StringReference = line.speaker.speakerLocalizedString;
        DialogueLineStringEvent.StringReference = line.dialogueLocalizedString; //Actualiza el string localizado actual.

        line.dialogueLocalizedString.RefreshString(); //Refresca el string, control de lanzamiento del evento cambio de lenguaje.
        line.speaker.speakerLocalizedString.RefreshString(); //Refresca el string, control de lanzamiento del evento cambio de lenguaje.

        // Stops the previous typing coroutine, so two coroutines never grow maxVisibleCharacters
        // at once.
        StopAllCoroutines();
        // The shown text comes from DialogueLineStringEvent. This string only sets how many
        // letters get revealed.
        StartCoroutine(TypeDialogue(line.dialogueLocalizedString.GetLocalizedString())); //Rutina del dialogo.
        if (line.speaker.SpeakerSprite == null) //Muestra la imagen
        {
            SpeakerImage.enabled = false; 
        }
        else
        {
            SpeakerImage.enabled = true;
            SpeakerImage.sprite = line.speaker.SpeakerSprite;
        }

        // A line with no answers makes no buttons and leaves isAnswering false, so Jump keeps
        // working.
        ClearAnswersButtons();

        for (int i = 0;i < line.answers.Length; i++)//Toma las lineas de respuesta.
            {
            CreateAnswerButton(line, i);
            }
        // RaiseDialogueEvent reads currentIndex - 1 as the line on screen, so this must stay the
        // last step.
        currentIndex++;
    }
    private void CreateAnswerButton(DialogueLine line, int i)
    {
        // Set for each button, so any line with answers blocks Jump until a click.
        isAnswering = true;
        GameObject answerObject = Instantiate(AnswerPrefab, AnswersParent);//Creador de botones para el dialogo.
        DialogueAnswer answer = line.answers[i];
        answerObject.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = line.answers[i].dialogueLocalizedString.GetLocalizedString(); //Actualiza linea de respuesta localizada.

        EventTrigger eventTrigger = answerObject.AddComponent<EventTrigger>();//Disparador de linea.
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerClick; //Deteccion de click de mouse.
        // Listeners run in the order they are added. isAnswering must be false before ReadNext, or
        // ReadNext returns at once.
        entry.callback.AddListener((data) => { answer.RaiseEvent(); });//Invoca la ruta de evento si existe desde la respuesta.
        entry.callback.AddListener((data) => { isAnswering = false; });//Cambia el estado de la respuesta.
        if(answer.AnswerDialogue != null)//Cambia la ruta de dialogo si existe.
        {
            entry.callback.AddListener((data) => { currentDialogue = answer.AnswerDialogue; });//Cambia el dialogo actual.
            // Index 0 skips the event of the line that offered this answer and shows the new
            // dialogue's first line.
            entry.callback.AddListener((data) => { currentIndex = 0; });//Reinicia la linea del dialogo.
        }
     
        entry.callback.AddListener((data) => { ReadNext(); });//Invoca la lectura de la siguiente linea de dialogo.
        eventTrigger.triggers.Add(entry);



    }
    private void ClearAnswersButtons()
    {
        // Destroy takes effect at frame end, so childCount holds steady and every child gets
        // removed.
        for (int i = 0; i < AnswersParent.childCount; i++)
        {
            Destroy(AnswersParent.GetChild(i).gameObject);//Destruye todas las respuestas.
        }
    }
    private IEnumerator TypeDialogue(string dialogueString)//Lectura de dialogo.
    {
        DialogueLineText.maxVisibleCharacters = 0;
        foreach (char letter in dialogueString)
        {
            DialogueLineText.maxVisibleCharacters++;
            // Each letter waits at least one frame. At 60 fps, a 100-letter line takes about 1.7
            // s, not 1 s.
            yield return new WaitForSeconds(0.01f);//Visualizacion de lectura.
        }
    }
}
