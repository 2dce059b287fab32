/*
 * Turns the TouchScript tap, flick, press and release gestures on this GameObject into
 * WarriorScript calls on the player held by PlayerManager. Input is ignored while GameManager
 * reports a pause. Start subscribes to all four gesture components, so each must be present. The
 * WarriorScript is fetched lazily and cached in ws for all handlers.
 */
using UnityEngine;

public class GameGestureController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		GetComponent<TouchScript.Gestures.TapGesture>().StateChanged += tapHandler;

        GetComponent<TouchScript.Gestures.FlickGesture>().StateChanged += flickHandler;

        GetComponent<TouchScript.Gestures.PressGesture>().StateChanged += pressHandler;

        GetComponent<TouchScript.Gestures.ReleaseGesture>().StateChanged += releaseHandler;
	}
	
	#region Private methods
	
	public bool isLeftGestureController = true; // Hold Left (move) , Release -> Idle

	public float doubleTapDetectDelay = 0.3f;
	private float _lastTapTime;
	
	WarriorScript ws;
	/// <summary>
	/// Returns true when ws is already set or a player exists, caching that player's WarriorScript
	/// for later calls; returns false while there is no player.
	/// </summary>
	private bool checkPlayerIsActive() {
		if(ws != null) {
			return true;
		}else{
			if(PlayerManager.use.mPlayer != null){
				ws = PlayerManager.use.mPlayer.GetComponent<WarriorScript>();
				return true;
			}
		}
		
		return false;
	}
	
	private void tapHandler(object sender, TouchScript.Events.GestureStateChangeEventArgs e)
	{		
		if (e.State == TouchScript.Gestures.Gesture.GestureState.Recognized)
		{
			if(GameManager.instance.isGamePaused) {
				return; // ignore when GAME IS PAUSED
			}
			
			//set current tap time for detection of double tap in frames
			if (Time.time < _lastTapTime + doubleTapDetectDelay && checkPlayerIsActive())
			{	
				// A second recognized tap within doubleTapDetectDelay of the previous one dashes:
				// taps at 1.0 s and 1.2 s give 1.2 < 1.3, so a dash fires.
				ws.OnPlayerDashPress();
			}	
			
			
			// Recorded on every recognized tap, whether or not it dashed, so three quick taps dash
			// on the second and the third; paused taps return earlier and are not recorded.
			_lastTapTime = Time.time;
		}
	}

    private void pressHandler(object sender, TouchScript.Events.GestureStateChangeEventArgs gestureStateChangeEventArgs)
    {
        // Press reacts only when recognized, not when the gesture resets after the finger lifts;
        // release reacts to any state change. Left and right controllers drive separate directions.
        if (gestureStateChangeEventArgs.State == TouchScript.Gestures.Gesture.GestureState.Recognized && checkPlayerIsActive() && !GameManager.instance.isGamePaused)
        {
            if (isLeftGestureController)
            {
                ws.OnPlayerControlDirL(true);
            }
            else
            {
                ws.OnPlayerControlDirR(true);
            }
        }
    }

    private void releaseHandler(object sender, TouchScript.Events.GestureStateChangeEventArgs gestureStateChangeEventArgs)
    {
        if (checkPlayerIsActive() && !GameManager.instance.isGamePaused)
        {
            if (isLeftGestureController)
            {
                ws.OnPlayerControlDirL(false);
            }
            else
            {
                ws.OnPlayerControlDirR(false);
            }
        }
    }
	
	private void flickHandler(object sender, TouchScript.Events.GestureStateChangeEventArgs e)
	{
		if (e.State == TouchScript.Gestures.Gesture.GestureState.Recognized)
		{
			if(GameManager.instance.isGamePaused) {
				return; // ignore when GAME IS PAUSED
			}
			
			if(checkPlayerIsActive()) {
				// Both branches need Direction Up; the sign of the flick's screen y picks a jump
				// (positive) or a dive attack (negative), and a y of zero does nothing.
				if((sender as TouchScript.Gestures.FlickGesture).ScreenFlickVector.y > 0 && (sender as TouchScript.Gestures.FlickGesture).Direction == TouchScript.Gestures.FlickGesture.GestureDirection.Up) {
					ws.OnPlayerJumpPress();
				}else if((sender as TouchScript.Gestures.FlickGesture).ScreenFlickVector.y < 0  && (sender as TouchScript.Gestures.FlickGesture).Direction == TouchScript.Gestures.FlickGesture.GestureDirection.Up) {
                    ws.OnPlayerDiveAttack();
				}
			}
		}
	}
	#endregion
}
