/// <summary>
/// Handler of MsgButtonWindow's yes / no buttons.
/// </summary>
public delegate void ButtonHandler();
