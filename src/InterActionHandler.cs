/// <summary>
/// Handler of WindowMgr.InteractionStart / InteractionEnd.
/// </summary>
public delegate void InterActionHandler();
