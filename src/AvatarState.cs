/// <summary>
/// The state of an avatar card, as SelectItem shows it.
/// </summary>
public enum AvatarState {
	Lock,
	CanSelect,
	Selected
}
