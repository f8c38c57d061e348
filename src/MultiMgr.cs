/// <summary>
/// Shared instance created once through the static field Instance.
/// </summary>
public class MultiMgr
{
	public static MultiMgr Instance = new MultiMgr();

	public void leaveRoom()
	{
	}
}
