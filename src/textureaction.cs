using UnityEngine;

public class textureaction : MonoBehaviour
{
	/// <summary>
	/// The head wears the sponsor's livery for its pit slot, e.g. "5003_Crew_01"; the driver's
	/// slot name is "5100".
	/// </summary>
	public void CrewHeadTextureInit(string spId, string slotName, bool b)
	{
		Texture tex = Resources.Load("Textures/Crew/" + spId + "_" + slotName, typeof(Texture)) as Texture;
		transform.GetChild(0).Find("Head").GetComponent<Renderer>().material.mainTexture = tex;
	}

	public void CrewBodyTextureInit(string crewId, string spId, bool b)
	{
		Texture tex = Resources.Load("Textures/Crew/" + crewId + "_" + spId, typeof(Texture)) as Texture;
		transform.GetChild(0).Find("Body").GetComponent<Renderer>().material.mainTexture = tex;
	}

	/// <summary>
	/// The podium crew loop their model's own clip.
	/// </summary>
	public void setAnimation()
	{
		Animation anim = transform.GetChild(0).GetComponent<Animation>();
		anim.wrapMode = WrapMode.Loop;
		anim.Play();
	}
}
