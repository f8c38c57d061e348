using UnityEngine;

/// <summary>
/// The cloud-load popup. Opening it looks for a cloud save; GV.gCloudCode is left empty when there
/// was none, which WindowCtrl.OnLoadScript reports as a failure.
/// </summary>
public class loadCloudScript : MonoBehaviour
{
	public void setLoad()
	{
		GV.gCloudCode = null;
		MonoSingleton<AccountManager>.instance.checkCloud(delegate(string code)
		{
			GV.gCloudCode = code;
		});
	}
}
