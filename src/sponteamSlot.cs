/*
 * Fills a sponsor slot for index idx. The id idx + 5001 names the object and sprite, and the text
 * key is 7499 + id, e.g. idx 0 gives 5001 and key 12500.
 */
using UnityEngine;

public class sponteamSlot : MonoBehaviour
{
	public void setSponSlot(int idx)
	{
		int id = idx + 5000 + 1;
		base.transform.name = id.ToString();
		base.transform.Find("icon_1").GetComponent<UISprite>().spriteName = id.ToString();
		base.transform.Find("Ability_Dollar").GetComponentInChildren<UILabel>().text = string.Format("+{0}%", sponStorage.Get(id).Performance_1);
		MonoSingleton<GameManager>.instance.ChangeUILocalization(base.transform.Find("Label"), 7499 + id);
	}
}
