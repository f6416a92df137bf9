namespace LanteRo
{
	/// <summary>
	/// Declared by frmLanteRo, which sets it to null.
	/// </summary>
	public class ConnectionWatcher
	{
	}
}
