using UnityEngine;

public class CarType : MonoBehaviour
{
	public Animation CarAni;
	public GameObject Skid_L;
	public GameObject Skid_R;
	public Transform CarClass;
	public Transform[] boosts;
	public Transform[] Tires;

	/// <summary>
	/// Gold cars take a colour texture "carId_colorIndex".
	/// </summary>
	public void carColorTexture(int carId, int idx)
	{
		Texture tex = Resources.Load("Textures/Car/" + carId + "_" + idx, typeof(Texture)) as Texture;
		GetComponentInChildren<Renderer>().material.mainTexture = tex;
	}

	/// <summary>
	/// Other cars take the sponsor's livery "carId_sponsorId".
	/// </summary>
	public void CarSponTextureInitialize(string carName, string sponId)
	{
		Texture tex = Resources.Load("Textures/Car/" + carName + "_" + sponId, typeof(Texture)) as Texture;
		GetComponentInChildren<Renderer>().material.mainTexture = tex;
	}
}
