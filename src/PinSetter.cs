/*
 * Runs the pin rack for a bowling lane: it creates, lowers, raises and clears Pin objects found in
 * the scene, and reports each change to registered PinsListener objects. After Activate, Update
 * polls the standing-pin count every frame. When the count has not changed for more than 3
 * seconds, the rack counts as settled, the state becomes Animating and listeners receive the
 * standing count. LowerPins returns the state to Waiting. A start-of-game pass set up by InitPins
 * suppresses listener notifications and lowers a fresh rack instead of reporting.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PinSetter : MonoBehaviour {
	/// <summary>
	/// Activate sets Settling, CheckPins sets Animating once the count settles, and LowerPins sets
	/// Waiting; InitPins lowers at once only when the state is Waiting.
	/// </summary>
	public enum GameState {
		Waiting,
		Settling,
		Animating
	}

	public Button asteriodStrikeButton;
	public GameObject pinSet;
	public Text pinsStandingCountDisplay;

	/// <summary>
	/// Gates the per-frame CheckPins polling; cleared as soon as the count is judged settled, so
	/// settlement is reported once per Activate.
	/// </summary>
	private bool isActivated;
	/// <summary>
	/// Set by InitPins and cleared at the end of LowerPins; while set, listeners are not told about
	/// created, raised or lowered pins, and a settle leads to LowerPins instead of
	/// NotifyPinsSettled.
	/// </summary>
	private bool isGameStarting;

	/// <summary>
	/// Time.time of the most recent change in the standing count, measured against the 3 second
	/// settle window.
	/// </summary>
	private float lastCountChangedTime;

	private GameObject pinSetInstance;
	private GameState state;

	private Color colorFadedGreen = new Color(0.0f, 1.0f, 0.0f, 0.5f);
	private Color colorFadedRed = new Color(1.0f, 0.0f, 0.0f, 0.5f);
	private Color colorFadedWhite = new Color(1.0f, 1.0f, 1.0f, 0.5f);

	/// <summary>
	/// True after CreatePins, false after RaisePins; decides whether LowerPins resets standing pins
	/// or lowers the ones kept from the first roll.
	/// </summary>
	private bool isFirstRoll = true;

	private List<PinsListener> pinListeners = new List<PinsListener>();

	/// <summary>
	/// Last observed standing count, starting at 10; this is the value passed to NotifyPinsSettled.
	/// </summary>
	private int pinsStandingCount = 10;

	void Start () {
	}

	void Update () {
		if (isActivated) {
			CheckPins();
		}
	}

	public void Activate () {
		state = GameState.Settling;
		isActivated = true;
		lastCountChangedTime = Time.time;
		pinsStandingCountDisplay.color = colorFadedRed;
	}

	/// <summary>
	/// Example: the count drops from 10 to 7 at t=5 and then holds; every later frame takes the
	/// else branch, and the first frame after t=8 ends polling and reports settlement.
	/// </summary>
	void CheckPins () {
		int currPinsStandingCount = GetPinsStandingCount();
		if (currPinsStandingCount != pinsStandingCount) {
			lastCountChangedTime = Time.time;
			pinsStandingCount = currPinsStandingCount;

			pinsStandingCountDisplay.text = GetPinsStandingCount().ToString();
		} else if (Time.time - lastCountChangedTime > 3.0f) {
			isActivated = false;
			state = GameState.Animating;
			PinsHaveSettled();
		}
	}

	/// <summary>
	/// Any previous rack is removed before the prefab is placed at z=1829; every Pin in the scene
	/// is then scaled to 0.1.
	/// </summary>
	public void CreatePins () {
		isFirstRoll = true;

		DestroyPins();

		this.pinSetInstance = Object.Instantiate(
			pinSet,
			new Vector3(0, 0, 1829.0f),
			Quaternion.identity
		);
		foreach (Pin pin in GameObject.FindObjectsOfType<Pin>()) {
			pin.gameObject.transform.localScale = new Vector3(
				0.1f,
				0.1f,
				0.1f
			);
		}

		pinsStandingCountDisplay.color = colorFadedWhite;
		pinsStandingCountDisplay.text = "10";

		if (!isGameStarting) {
			foreach (PinsListener listener in pinListeners) {
				listener.NotifyPinsCreated();
			}
		}
	}

	public void DestabilizePins () {
		foreach (Pin pin in GameObject.FindObjectsOfType<Pin>()) {
			pin.Destabilize();
		}
	}

	/// <summary>
	/// Scheduled by RaisePins 4 seconds later, so only pins left on the lane, and not the raised
	/// ones, are removed.
	/// </summary>
	void DestroyFallenPins () {
		foreach (Pin pin in GameObject.FindObjectsOfType<Pin>()) {
			if (!pin.IsStanding()) {
				Destroy(pin.gameObject);
			}
		}
	}

	public void DestroyPins () {
		foreach (Pin pin in GameObject.FindObjectsOfType<Pin>()) {
			Destroy(pin.gameObject);
		}
		Destroy(this.pinSetInstance);
	}

	void DisablePinBeams () {
		foreach (PinBeam pinBeam in GameObject.FindObjectsOfType<PinBeam>()) {
			pinBeam.Enable(false);
		}
	}

	void EnableBeamsForStandingPins () {
		Pin[] pins = GameObject.FindObjectsOfType<Pin>();
		for (int i = 0; i < pins.Length; i++) {
			if (pins[i] && pins[i].IsStanding()) {
				pins[i].GetComponentInChildren<PinBeam>().Enable(true);
			} else {
				pins[i].GetComponentInChildren<PinBeam>().Enable(false);
			}
		}
	}

	public GameState GetGameState () {
		return state;
	}

	int GetPinsStandingCount () {
		int count = 0;
		foreach (Pin pin in GameObject.FindObjectsOfType<Pin>()) {
			if (pin.IsStanding()) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Zeroing the timestamp makes an active CheckPins settle on its next unchanged frame; if the
	/// state is not Waiting, the reset runs later through PinsHaveSettled.
	/// </summary>
	public void InitPins () {
		isGameStarting = true;

		lastCountChangedTime = 0.0f;
		
		if (state == GameState.Waiting) {
			LowerPins();
		}
	}

	public bool IsActivated () {
		return isActivated;
	}

	public void LowerPins () {
		// disable all the pin beams so they don't
		// intefere with lowering non-hit pins
		DisablePinBeams();

		// At game start the rack is rebuilt from scratch, so the reset branch below applies to
		// every pin.
		if (isGameStarting) {
			DestroyPins();
			CreatePins();

			this.isFirstRoll = true;
		}

		// On a first roll the count starts at 10 and pins are not counted one by one; otherwise it
		// counts each standing pin lowered back, e.g. 3 kept pins give 3.
		int pinsLoweredCount = isFirstRoll ? 10 : 0;
		foreach (Pin pin in GameObject.FindObjectsOfType<Pin>()) {
			if (pin != null && pin.IsStanding()) {
				if (this.isFirstRoll) {
					// pin needs to be reset
					pin.Stabilize(false);
					pin.InitSize();
				} else {
					// pin needs to be lowered (i.e. maintains state)
					pin.Lower();
					pinsLoweredCount++;
				}
			}
		}

		state = GameState.Waiting;

		// The start-of-game pass consumes the flag here instead of notifying, so the first real
		// lowering is the first one reported.
		if (isGameStarting) {
			isGameStarting = false;
		} else {
			foreach (PinsListener listener in pinListeners) {
				listener.NotifyPinsLowered(pinsLoweredCount);
			}
		}

		// The display shows the lowered count, which is 10 for a fresh rack.
		this.pinsStandingCountDisplay.text = pinsLoweredCount.ToString();

		this.asteriodStrikeButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// Hides the strike button, shows the final count in green, then either finishes the
	/// start-of-game pass or hands the count to listeners.
	/// </summary>
	void PinsHaveSettled () {
		this.asteriodStrikeButton.gameObject.SetActive(false);

		pinsStandingCountDisplay.color = colorFadedGreen;
		pinsStandingCountDisplay.text = GetPinsStandingCount().ToString();

		if (isGameStarting) {
			LowerPins();
		} else {
			foreach (PinsListener listener in pinListeners) {
				listener.NotifyPinsSettled(pinsStandingCount);
			}
		}
	}

	/// <summary>
	/// Each standing pin gets its beam turned on before it is raised; fallen pins are not raised.
	/// </summary>
	public void RaisePins () {
		this.isFirstRoll = false;

		this.asteriodStrikeButton.gameObject.SetActive(false);

		foreach (Pin pin in GameObject.FindObjectsOfType<Pin>()) {
			if (pin && pin.IsStanding()) {
				PinBeam pinBeam = pin.gameObject.GetComponentInChildren<PinBeam>();
				pinBeam.Enable(true);

				pin.Raise();
			}
		}

		if (!isGameStarting) {
			foreach (PinsListener listener in pinListeners) {
				listener.NotifyPinsRaised();
			}
		}

		// The string name must match the method name exactly, because Invoke finds the method by
		// name at runtime.
		Invoke("DestroyFallenPins", 4.0f);
	}

	/// <summary>
	/// Listeners are appended without a duplicate check, so one registered twice is notified twice.
	/// </summary>
	public void RegisterPinsSettledListener (PinsListener listener) {
		pinListeners.Add(listener);
	}

	public void StabilizePins () {
		foreach (Pin pin in GameObject.FindObjectsOfType<Pin>()) {
			pin.Stabilize(true);
		}
	}
}
