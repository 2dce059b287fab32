/*
 * Shows dialogues driven by the Dialoguer system in a UI box. On start it opens the container,
 * fades in an overlay and slides in an avatar. On each text phase it fills in the text and one
 * button per choice. The continue handlers advance the dialogue and hide the box once it has
 * ended, and on end the overlay and avatar animate out. Handlers are attached in Start and
 * detached in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DialogueManager : MonoBehaviour
{
    public bool isTestMode;
    public GameObject dialogueContainer;
    public Text dialogText;
    public Button dialogContinueButton;
    public GameObject[] choicesButtons;
    public GameObject imgAvatar;
    public Image dialogOverlayGradient;

    /// <summary>
    /// Set by the start and end handlers; the continue handlers read it just after advancing to see
    /// whether the dialogue finished.
    /// </summary>
    private bool isShowing;
    private string text;
    private string[] choices;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        registerEvents();    
    }

    public void PlayDialogSequence(DialoguerDialogues dialog, DialoguerCallback callback) {
        // Only starts the dialogue; the Dialoguer events then drive all of the UI.
        Dialoguer.StartDialogue(dialog, callback);
    }

    void OnDestroy()
    {
        // Detaches the handlers so a dialogue started after this box is gone no longer reaches it.
        Dialoguer.events.onStarted -= onDialogueStarted;
        Dialoguer.events.onEnded -= onDialogueEnded;
        Dialoguer.events.onTextPhase -= onDialogueTextPhase;
    }

    void registerEvents()
    {
        //fire up the events!
        Dialoguer.events.onStarted += onDialogueStarted;
        Dialoguer.events.onEnded += onDialogueEnded;
        Dialoguer.events.onTextPhase += onDialogueTextPhase;
    }

    private void onDialogueStarted()
    {
        isShowing = true;
        dialogueContainer.SetActive(true);
        // Clears buttons left over from an earlier dialogue.
        hideChoiceButtons();

        if (!dialogOverlayGradient.gameObject.activeSelf)
        {
            dialogOverlayGradient.gameObject.SetActive(true);
        }

        dialogOverlayGradient.DOFade(1, 0.3f).SetEase(Ease.InExpo);

        if (!imgAvatar.activeSelf)
        {
            imgAvatar.SetActive(true);
        }

        // Slides the avatar to local x 155 over 0.3 s; the end handler moves it back to -160 and
        // then hides it.
        imgAvatar.transform.DOLocalMoveX(155, 0.3f).SetEase(Ease.InExpo);
    }

    private void onDialogueEnded()
    {
        isShowing = false;

        dialogOverlayGradient.DOFade(0, 0.3f).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                dialogOverlayGradient.gameObject.SetActive(false);
            });

        imgAvatar.transform.DOLocalMoveX(-160, 0.3f).SetEase(Ease.OutExpo).OnComplete(() =>
        {
            imgAvatar.SetActive(false);
        });
    }

    private void onDialogueTextPhase(DialoguerTextData data)
    {
        text = data.text;
        choices = data.choices;

        // Every new line shakes the box: 0.3 s duration, 0.5 strength, vibrato 10 and randomness
        // 30.
        dialogueContainer.transform.DOShakeScale(0.3f, 0.5f, 10, 30f);

        if (choices != null && choices.Length > 0)
        {
            // choicesButtons needs at least as many entries as there are choices, since each
            // choice indexes a button.
            for (int i = 0; i < choices.Length; i++)
            {
                choicesButtons[i].SetActive(true);
                choicesButtons[i].GetComponentInChildren<Text>().text = choices[i];
            }
        }

        dialogText.text = text;
    }

    public void OnContinueDialogue()
    {
        hideChoiceButtons();
        // If the dialogue ended during this call, the box shakes and then hides.
        Dialoguer.ContinueDialogue();    

        if (!isShowing)
        {
            dialogueContainer.transform.DOShakeScale(0.3f, 0.5f, 10, 30f).OnComplete(() =>
                {
                    dialogueContainer.SetActive(false);
                });
        }
    }

    public void OnContinueDialogue(int choiceIndex)
    {
        hideChoiceButtons();
        Dialoguer.ContinueDialogue(choiceIndex);

        // A choice may end the dialogue too; then the container is hidden the same way.
        if (!isShowing)
        {
            dialogueContainer.transform.DOShakeScale(0.3f, 0.5f, 10, 30f).OnComplete(() =>
                {
                    dialogueContainer.SetActive(false);
                });
        }
    }

    private void hideChoiceButtons()
    {
        for (int i = 0; i < choicesButtons.Length; i++)
        {
            choicesButtons[i].SetActive(false);
        }
    }
}
