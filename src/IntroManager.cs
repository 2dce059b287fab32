/*
 * Plays the opening story as timed captions on a label, then fades to black and loads the town
 * scene. Start shows the first caption. introSeqProcessor then waits, fades the caption out, shows
 * the next entry and calls introSequenceHandler. The handler either starts another processor or,
 * once dialogCounter reaches the end, starts the exit fade. A tap calls
 * introSequenceSkipNextSequence, which cancels the pending timer and jumps straight to the next
 * caption.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IntroManager : MonoBehaviour {

	public UILabel lblDialog;
	public UISprite sDialogImage;
	public UISprite sFadeToBlack;

	private TweenAlpha lblDialogTransition, imageDialogTransition, tweenFadeOutTransition;
	/// <summary>
	/// An entry containing "&lt;SPRITE&gt;" names a picture instead of text, and it is shown
	/// together with the caption after it.
	/// </summary>
	private string[] dialogSequences = new string[] {"Svenia(n), Consisting of Seven kingdoms. A glorious continent, full of prosperity, abundance and resources."
		,"The exceeding growth of this continent is without a cause..."
		,"FRIGARD, the center of the continent, lies the biggest shard of Ymir's crystalized heart, it is said that where-ever the heart falls, prosperity and growth will be bestowed."
		,"[FFFFFF]It was all well and good, [FF0000]until..","<SPRITE>map2"
		,"[FFFFFF]The invasion of the Fallen Warlords, it is said that, they came out from the dark rift, some say they came from the heavens, as punishment from the gods, none really know where they came from, or how they got to be, it is said that no army can stand toe-to-toe against 1 of them, more so a man."
		,"One of the Fallen Warlords have begun his assault, his name is Gulptor. Every step he makes brings about destruction and carnage, all hope is lost."
		,"The Kingdom has fallen into the hands of Gulptor. The people prayed and prayed to their god(s). hoping that their call will be heard."
		,"When all hope seemed lost, there arrived a mysterious group of drifters believed to be the so called \"Heroes of Vargari\" a tell tale legend that was created by the desparation the people."
	};

	/// <summary>
	/// Index of the next entry to show, one past the caption currently on screen.
	/// </summary>
	private int dialogCounter;
	public float dialogInterval = 8.0f;
	public float skipClickInterval = 3.0f;
	private bool hasSkippedSeq;

	void Start(){
		// Runs before the tweens are fetched; this works because the coroutine it starts waits
		// dialogInterval before touching them.
		startIntroSeq ();
		lblDialogTransition = lblDialog.GetComponent<TweenAlpha> ();
		imageDialogTransition = sDialogImage.GetComponent<TweenAlpha> ();
		tweenFadeOutTransition = sFadeToBlack.GetComponent<TweenAlpha> ();
	}

	private void startIntroSeq(){
		lblDialog.text = dialogSequences [dialogCounter];
		dialogCounter++;
		lblDialog.gameObject.SetActive (true);
		introSequenceHandler ();
	}

	private void introSequenceHandler(){
		if (dialogCounter < dialogSequences.Length) {
			StartCoroutine (introSeqProcessor ());
		} else {
			if(lblDialog.alpha > 0f){
				lblDialogTransition.PlayReverse ();
			}
			StartCoroutine (onFadeToExit ());
		}
	}

	private IEnumerator onFadeToExit(){
		yield return new WaitForSeconds (lblDialogTransition.duration);
		if (!sFadeToBlack.gameObject.activeSelf) {
			sFadeToBlack.gameObject.SetActive (true);
		}
		// Waits the label tween's duration plus 0.2 s after showing the black overlay, then
		// changes scene.
		yield return new WaitForSeconds (lblDialogTransition.duration + 0.2f);
		Application.LoadLevel (SevenConstants.MAP_TOWN);
	}

	public void introSequenceSkipNextSequence(){
		if (!hasSkippedSeq) {
			hasSkippedSeq = true;
			// Once the last caption is showing, a tap only starts the cooldown, and the running
			// processor still ends the intro.
			if (dialogCounter < dialogSequences.Length) {
				StopAllCoroutines ();
				if (isDialogChangeImage ()) {
					if(!sDialogImage.gameObject.activeSelf){
						sDialogImage.gameObject.SetActive(true);
					}
					// Substring(8) strips the eight-character marker, so "<SPRITE>map2" sets the
					// sprite "map2".
					sDialogImage.spriteName = dialogSequences [dialogCounter].Substring (8);
					imageDialogTransition.ResetToBeginning ();
					imageDialogTransition.PlayForward ();
					dialogCounter++;
					lblDialogTransition.ResetToBeginning ();
					lblDialogTransition.PlayForward ();
					lblDialog.text = dialogSequences [dialogCounter];
					StartCoroutine (introSeqProcessor ());
				} else {
					lblDialogTransition.ResetToBeginning ();
					lblDialogTransition.PlayForward ();
					lblDialog.text = dialogSequences [dialogCounter];
					StartCoroutine (introSeqProcessor ());
				}
				// Counts the caption just shown; after a picture this is the second step, e.g.
				// marker 4, caption 5, counter 6.
				dialogCounter++;
			}
			// Blocks further skips until skipClickInterval seconds pass.
			StartCoroutine (skipSequenceInterval ());
		}
	}

	private IEnumerator skipSequenceInterval(){
		yield return new WaitForSeconds (skipClickInterval);
		hasSkippedSeq = false;
	}

	private IEnumerator introSeqProcessor(){
		yield return new WaitForSeconds (dialogInterval);
		lblDialogTransition.PlayReverse ();
		yield return new WaitForSeconds (1.0f);
		if (dialogCounter < dialogSequences.Length) {
			if (isDialogChangeImage ()) {
				if(!sDialogImage.gameObject.activeSelf){
					sDialogImage.gameObject.SetActive(true);
				}
				sDialogImage.spriteName = dialogSequences [dialogCounter].Substring (8);
				imageDialogTransition.ResetToBeginning ();
				imageDialogTransition.PlayForward ();
				dialogCounter++;
				lblDialog.text = dialogSequences [dialogCounter];
				dialogCounter++;
				lblDialogTransition.PlayForward ();
			} else {
				lblDialog.text = dialogSequences [dialogCounter];
				dialogCounter++;
				lblDialogTransition.PlayForward ();
			}
		}
		introSequenceHandler ();
	}

	/// <summary>
	/// The bounds check comes first, so asking past the last entry returns false instead of
	/// throwing.
	/// </summary>
	private bool isDialogChangeImage(){
		if (dialogCounter < dialogSequences.Length) {
			if (dialogSequences [dialogCounter].Contains ("<SPRITE>")) {
				return true;
			}
		}
		return false;
	}
}
