/// <summary>
/// Callbacks a PinSetter sends as its rack changes state.
/// </summary>
public interface PinsListener {
	void NotifyPinsCreated ();
	void NotifyPinsLowered (int pinsLoweredCount);
	void NotifyPinsRaised ();
	void NotifyPinsSettled (int pinsStandingCount);
}
