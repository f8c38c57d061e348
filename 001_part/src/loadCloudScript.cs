using UnityEngine;

/// <summary>
/// The cloud-load popup. Opening it loads the cloud save; GV.gCloudCode is left empty when there
/// was none, which WindowCtrl.OnLoadScript reports as a failure.
/// </summary>
public class loadCloudScript : MonoBehaviour
{
	public void setLoad()
	{
		GV.gCloudCode = null;
		MonoSingleton<AccountManager>.instance.loadCloud(delegate(bool b)
		{
			if (b)
			{
				GV.gCloudCode = myAccount.instance.account.mInfo.creationTime.ToString();
			}
		});
	}
}
