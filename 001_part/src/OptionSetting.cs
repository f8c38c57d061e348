using System;

[Serializable]
public class OptionSetting
{
	public void Init()
	{
	}
}
