/// <summary>
/// Three toggles, numbered 0 to 2 in the order declared.
/// </summary>
public enum TOGGLE {
    POWER, RECOVERY, ATOMIC
}
