/*
 * Serializable option holder; Init turns sound on, since bool fields start false.
 */
using System;

[Serializable]
public class OptionSetting
{
	public bool bSound;

	public void Init()
	{
		bSound = true;
	}
}
