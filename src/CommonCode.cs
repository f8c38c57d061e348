/*
 * Puts the front sponsor id, 5000, under ClientCommon.CommonCode.SponID.
 */
namespace ClientCommon
{
	public class CommonCode
	{
		public enum SponID
		{
			SPONSOR_ID_FRONT = 5000
		}
	}
}
