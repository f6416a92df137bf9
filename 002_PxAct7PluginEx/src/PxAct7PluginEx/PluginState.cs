namespace PxAct7PluginEx
{
  /// <summary>
  /// Set by ISLOGIN: Ready once the Contact History view shows a contact.
  /// </summary>
  public enum PluginState
  {
    NotReady,
    Ready
  }
}
