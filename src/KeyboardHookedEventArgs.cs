/// <summary>
/// Handler signature for keyboard hook notifications.
/// </summary>
public delegate void KeyboardHookedEventHandler(object sender, KeyboardHookedEventArgs e);
